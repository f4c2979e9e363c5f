using System;
using sys = System;
using com.evrerio.trax.shared.io;
using com.evrerio.me.shared.io;
namespace com.evrerio.me.shared.events
{
/// <summary> * a signal does not really have data, just purpose.
/// * right now, signals are mainly used so that the receiving end can
/// * calculate the time difference of the sender.
/// </summary>
public class SignalAction : Action
{
    /// <summary>
    /// Type code 1 marks a signal; ActionList.contains and getFirstAction match on this value, so
    /// it must stay distinct from the other action codes.
    /// </summary>
    override public sbyte ActionType
    {
        /* (non-Javadoc)
        * @see com.evrerio.me.shared.events.Action#getActionType()
        */
        get
        {
            return com.evrerio.me.shared.constants.PBConstants.ACTION_SIGNAL;
        }
        
    }
    virtual public sbyte Urgency
    {
        /// <summary> * @return the urgency
        /// </summary>
        get
        {
            return urgency;
        }
        
        /// <summary> * @param urgency the urgency to set
        /// </summary>
        set
        {
            urgency = value;
        }
        
    }
    
    private sbyte urgency;
    
    /// <summary> * Creates a signal with the given urgency.
    /// </summary>
    /// <param name="urgency">the urgency to set
    /// </param>
    public SignalAction(sbyte urgency)
    {
        // A signal carries no payload besides this urgency value.
        this.urgency = urgency;
    }
    
    /// <summary> * Dummy constructor for PBSerialisor
    /// </summary>
    public SignalAction()
    {
    }
    
    /// <summary>  (non-Javadoc)
    /// * @see com.evrerio.me.shared.events.Action#perform()
    /// *
    /// </summary>
    public virtual void  perform()
    {
        throw new sys.SystemException("not implemented");
    }
    
    /// <summary>  (non-Javadoc)
    /// * @see
    /// com.evrerio.me.shared.events.Action#deserialize(com.evrerio.me.shared.io
    /// * .PBSerialisor)
    /// *
    /// </summary>
    public override void  deserialize(PBSerialisor s)
    {
        // The read order must mirror serialize: signal fields first, then the trailing block is
        // skipped.
        s.readSignalAction(this);
        s.Serialisor.skipShortLenBytesOfNewerVersion();
    }
    
    /// <summary>  (non-Javadoc)
    /// * @see
    /// com.evrerio.me.shared.events.Action#serialize(com.evrerio.me.shared.io.
    /// * PBSerialisor)
    /// *
    /// </summary>
    public override void  serialize(PBSerialisor s)
    {
        // The zero-length trailer written here is what deserialize skips after reading the fields.
        s.writeSignalAction(this);
        s.Serialisor.writeZeroShortLenBytesForNewerVersion();
    }
    
    /// <summary>  (non-Javadoc)
    /// * @see
    /// com.evrerio.trax.shared.io.PBSerialisable#v1SkipAware(com.evrerio.trax
    /// * .shared.io.PBSerialisor)
    /// *
    /// </summary>
    public override void  v1SkipAware()
    {
        // no special treatment for that yet
    }
    
    /* (non-Javadoc)
    * @see java.lang.Object#hashCode()
    */
    public override int GetHashCode()
    {
        int prime = 31;
        int result = 1;
        // With urgency 2 this gives 31 * 1 + 2 = 33.
        result = prime * result + urgency;
        return result;
    }
    
    /* (non-Javadoc)
    * @see java.lang.Object#equals(java.lang.Object)
    */
    public  override bool Equals(System.Object obj)
    {
        if (this == obj)
            return true;
        // Equality also requires base.Equals to hold before urgency is compared.
        if (obj == null || !base.Equals(obj))
            return false;
        // Exact runtime type match, so a subclass instance never equals a plain SignalAction.
        if (GetType() != obj.GetType())
            return false;
        SignalAction other = (SignalAction) obj;
        if (urgency != other.urgency)
            return false;
        return true;
    }

    /* (non-Javadoc)
    * @see java.lang.Object#toString()
    */
    public override System.String ToString()
    {
        return "SignalAction (urgency=" + urgency + ")";
    }
}
}

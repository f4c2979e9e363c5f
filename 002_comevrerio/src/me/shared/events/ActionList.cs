using System;
using sys = System;
using com.evrerio.trax.shared.io;
using com.evrerio.me.shared.io;
using com.evrerio.trax.shared.util;
namespace com.evrerio.me.shared.events
{
/// <summary> * Contains a list of actions in an array.</summary>
public class ActionList : Action
{
    /// <summary>
    /// Type code 3 identifies a list of actions, distinct from the signal's code 1.
    /// </summary>
    override public sbyte ActionType
    {
        /* (non-Javadoc)
        * @see com.evrerio.me.shared.events.Action#getActionType()
        */
        get
        {
            return com.evrerio.me.shared.constants.PBConstants.ACTION_LIST;
        }
        
    }
    /// <summary>  the actual actions this action list contains
    /// *
    /// </summary>
    virtual public Action[] Actions
    {
        get
        {
            return actions;
        }
        
        set
        {
            actions = value;
        }
        
    }
    
    /// <summary>
    /// May be null; contains, getFirstAction and ToString all treat null as an empty list.
    /// </summary>
    private Action[] actions;
    
    public ActionList()
    {
    }
    
    /// <summary> * Creates an action list initialised with the given actions.
    /// </summary>
    /// <param name="actions">the actions to include.
    /// </param>
    public ActionList(Action[] actions)
    {
        this.actions = actions;
    }
    
    /* (non-Javadoc)
    * @see
    * com.evrerio.me.shared.events.Action#deserialize(com.evrerio.trax.shared.
    * io.Serialisor)
    */
    public  override void  deserialize(PBSerialisor s)
    {
        // Reads the set, then skips the trailer that serialize writes as zero length; the two must
        // stay in this order.
        s.readActionSet(this);
        s.Serialisor.skipShortLenBytesOfNewerVersion();
    }
    
    /* (non-Javadoc)
    * @see
    * com.evrerio.me.shared.events.Action#serialize(com.evrerio.trax.shared.io
    * .Serialisor)
    */
    public override void serialize(PBSerialisor s)
    {
        s.writeActionSet(this);
        s.Serialisor.writeZeroShortLenBytesForNewerVersion();
    }
    
    public override void v1SkipAware()
    {
        // no special treatment for that yet
    }
    
    /// <summary> * find out if this Action set contains a particular type of
    /// * action.
    /// *
    /// </summary>
    /// <param name="questionableActionType">to query, i.e. Action.TYPE_SWITCH_TO_FULLMESH
    /// </param>
    /// <returns>true if this Action set contains at least one action of this
    /// type.
    /// 
    /// </returns>
    public virtual bool contains(sbyte questionableActionType)
    {
        if (actions == null)
        {
            return false;
        }
        // Stops at the first match, so the cost depends on where the type first appears.
        for (int i = 0; i < actions.Length; i++)
        {
            if (actions[i].ActionType == questionableActionType)
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary> * if there is (at least) an Action of the type parameter in this
    /// ActionList,
    /// * return it. if not, return null. if there is more than one
    /// Action
    /// * of the queried type, consequently the first one is returned.
    /// *
    /// </summary>
    /// <param name="questionedActionType">the type of Action that is queried
    /// </param>
    /// <returns> null if the queried type is not contained. the first of the
    /// type, if it is.
    /// 
    /// </returns>
    public virtual Action getFirstAction(sbyte questionedActionType)
    {
        if (actions == null)
        {
            return null;
        }
        // Array order decides which action wins when several share a type.
        for (int i = 0; i < actions.Length; i++)
        {
            if (actions[i].ActionType == questionedActionType)
            {
                return actions[i];
            }
        }
        
        return null;
    }
    
    /* (non-Javadoc)
    * @see java.lang.Object#hashCode()
    */
    public override int GetHashCode()
    {
        int prime = 31;
        int result = 1;
        // The hash depends on every element in order, so reordering the actions changes it.
        result = prime * result + ArraysHelper.hashCode(actions);
        return result;
    }
    
    /* (non-Javadoc)
    * @see java.lang.Object#equals(java.lang.Object)
    */
    public  override bool Equals(System.Object obj)
    {
        if (this == obj)
            return true;
        if (obj == null)
            return false;
        if (!base.Equals(obj))
            return false;
        if (GetType() != obj.GetType())
            return false;
        ActionList other = (ActionList) obj;
        // Compared element by element, so two lists holding the same actions in a different order
        // are not equal.
        if (!ArraysHelper.equals(actions, other.actions))
            return false;
        return true;
    }

    /* (non-Javadoc)
    * @see java.lang.Object#toString()
    */
    public override System.String ToString()
    {
        // A null list prints only this header; otherwise each action goes on its own indented
        // line.
        System.String result = "ACTIONS:";
        if (actions == null)
        {
            return result;
        }
        for (int i = 0; i < actions.Length; i++)
        {
            result += "\n    " + actions[i];
        }
        
        return result;
    }
}
}

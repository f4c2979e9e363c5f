/*
 * Carries a dashboard transaction id and a meta-channel transaction id as a delivery
 * synchronization whose DeliveryType is fixed at 0. The Serialisor's dedicated methods read and
 * write the two ids. serialize then calls writeZeroIntLenBytesForNewerVersion, and deserialize
 * then calls skipIntLenBytesOfNewerVersion, so the two directions stay symmetric.
 */
using System;
using sys = System;
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.content
{
public class GeneralContentDeliverySynchronization : DeliverySynchronization
{
    override public sbyte DeliveryType
    {
        get
        {
            // Constant for every instance; neither id affects it.
            return 0;
        }
        
    }
    virtual public int DashboardTransactionId
    {
        get
        {
            return dashboardTransactionId;
        }
        
        set
        {
            dashboardTransactionId = value;
        }
        
    }
    virtual public int MetaChannelTransactionId
    {
        get
        {
            return metaChannelTransactionId;
        }
        
        set
        {
            metaChannelTransactionId = value;
        }
        
    }
    
    private int dashboardTransactionId;
    private int metaChannelTransactionId;
    
    /// <summary>
    /// Leaves both ids at 0 until they are set or deserialised.
    /// </summary>
    public GeneralContentDeliverySynchronization()
    {
    }
    
    public GeneralContentDeliverySynchronization(int dashboardTransactionId, int metaChannelTransactionId)
    {
        this.dashboardTransactionId = dashboardTransactionId;
        this.metaChannelTransactionId = metaChannelTransactionId;
    }
    
    public override void  deserialize(Serialisor s)
    {
        s.readGeneralContentDeliverySynchronization(this);
        // The skip must follow the field read, mirroring the write order in serialize.
        s.skipIntLenBytesOfNewerVersion();
    }
    
    public override void  serialize(Serialisor s)
    {
        s.writeGeneralContentDeliverySynchronization(this);
        s.writeZeroIntLenBytesForNewerVersion();
    }
    
    public override void  v1SkipAware()
    {
    }
    
    public override System.String ToString()
    {
        return "dashboardTransactionId= " + dashboardTransactionId + ", metaChannelTransactionId=" + metaChannelTransactionId;
    }
}
}

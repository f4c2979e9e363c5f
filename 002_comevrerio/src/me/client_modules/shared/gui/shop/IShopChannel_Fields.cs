namespace com.evrerio.me.client_modules.shared.gui.shop
{
    /// <summary>represents one (sub)channel in a channel list contained by a ShopContainer used for preview, subscription and unsubscription
    /// 
    /// </summary>
    public struct IShopChannel_Fields
    {
        /// <summary>indicates that this channel is up to date and not in transition state</summary>
        public static readonly sbyte CHANNEL_UP_TO_DATE = 0;
        /// <summary>indicates that at this moment this channel is being updated</summary>
        public static readonly sbyte CHANNEL_UPDATING = 1;
        /// <summary>indicates that at this moment this channel is being added</summary>
        public static readonly sbyte CHANNEL_BEING_ADDED = 2;
    }
}

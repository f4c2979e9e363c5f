/*
 * Delegate types for selecting a menu item and for touching an indexed bar.
 */
namespace RensaRix.UI
{
    public delegate void MENU_TRIGGERED_HANDLER(ViewableMenuItem item);
    public delegate void BAR_TOUCHED_EVENT(int index);
}

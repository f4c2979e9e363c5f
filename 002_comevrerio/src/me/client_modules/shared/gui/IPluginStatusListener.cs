/*
 * Receives a new IPluginStatus when a status update is reported to registered listeners.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	public interface IPluginStatusListener
	{
		void receiveStatusUpdate(IPluginStatus newStatus);
	}
}

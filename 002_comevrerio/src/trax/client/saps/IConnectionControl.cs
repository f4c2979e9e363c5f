/*
 * Connection control: set the notification client, start connecting with parameters, and stop.
 */
namespace com.evrerio.trax.client.saps
{
	public interface IConnectionControl
	{
		INotificationClient NotificationClient{set;}

		void startConnecting(ConnectionParameters p);
		void stopConnection();
	}
}

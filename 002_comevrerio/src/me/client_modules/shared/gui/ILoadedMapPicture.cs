/*
 * Loaded map picture that also gives user and event positions as int arrays.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	public interface ILoadedMapPicture : ILoadedPicture
	{
		int[] getUserPosition();
		int[] getEventPosition();
	}
}

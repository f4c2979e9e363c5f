/*
 * Told when a loaded picture has changed, receiving that picture.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	public interface IPictureChangedListener
	{
		void pictureChanged(ILoadedPicture picture);
	}
}

/*
 * Picture identified by a URL whose load state can be polled through the finished and failed flags
 * or followed by registered change listeners.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui
{
	
	public interface ILoadedPicture
	{
		String Url{get;}

		Object picture();

		void addPictureChangedListener(IPictureChangedListener listener);
		void removePictureChangedListener(IPictureChangedListener listener);

		bool hasFinishedLoading();
		bool hasLoadingFailed();
	}

}

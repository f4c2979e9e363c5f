/*
 * Supplies pictures by URL and map pictures sized in pixels for an event, with settable
 * placeholder pictures for loading, failed loads and failed service loads.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui
{
	public interface IPictureController

	{
		/// <summary>
		/// The picture meaning "loading"
		/// </summary>
		Object LoadingPicture {get;set;}
		Object LoadingFailedPicture {get;set;}
		Object ServiceLoadingFailedPicture {get;set;}
		Object LoadingMapPicture {set;}

		ILoadedPicture getPicture(String url);

		ILoadedMapPicture getMapPicture(IPushEvent eventToShow, int pixelWidth, int pixelHeight, IPictureChangedListener listener);
	}
}

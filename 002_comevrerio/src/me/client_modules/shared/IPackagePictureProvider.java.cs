using System;

namespace com.evrerio.me.client_modules.shared
{
	
	/// <summary>Interface which defines a factory for images used in ME. By implementing this
	/// interface all client specific images can be loaded in a uniform by other client
	/// modules.  This interface allows to use also preloaded images provided by the ME.
	/// </summary>
	
	public interface IPackagePictureProvider
	{
		
		/// <summary> Returns the picture to display while loading an image.
		/// 
		/// </summary>
		/// <returns> a loading picture of the underlying image type
		/// </returns>
		System.Object LoadingPicture
		{
			// Each getter returns an image object of the provider's own platform type.
			get;
			
		}
		
		/// <summary> Returns the picture to display while loading a map picture.
		/// 
		/// </summary>
		/// <returns> a loading picture of the underyling image type
		/// </returns>
		System.Object LoadingMapPicture
		{
			get;
			
		}
		
		/// <summary> Returns the picture to display while loading a servicelist icon
		/// 
		/// </summary>
		/// <returns> a loading picture of the underyling image type
		/// </returns>
		System.Object ServiceIconLoadingPicture
		{
			get;
			
		}
		
		/// <summary> Returns the picture to display when loading a image from an URL has failed </summary>
		System.Object LoadingFailedPicture
		{
			get;
			
		}
		
		/// <summary> Retrieves the image from the specified url. The underlying implementation should cache all
		/// loaded images
		/// 
		/// </summary>
		/// <param name="url">The image url
		/// </param>
		object getPicture(string url);
	}
}

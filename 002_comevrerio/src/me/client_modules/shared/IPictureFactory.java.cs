using System;


namespace com.evrerio.me.client_modules.shared
{
	
	/// <summary>Interface which defines a factory for images used in ME. By implementing this
	/// interface all client specific images can be loaded in a uniform by other client
	/// modules.  This interface allows to use also preloaded images provided by the ME.
	/// </summary>
	
	public interface IPictureFactory
	{
		
		/// <summary>Returns the picture to display while loading a new image. (eg. a loading svg) </summary>
		
		System.Object EmptyPic
		{
			// The placeholder image shown until loadPicture returns.
			get;
			
		}
		
		/// <summary>Undecodes the given compressed image into its raw image data. Picture data is the image type
		/// depending type (eg. an MIDP Image object)
		/// </summary>
		/// <param name="compressedImageData">The raw image data
		/// 
		/// </param>
		System.Object loadPicture(sbyte[] compressedImageData);
		
		/// <summary>Serialises the given image type depending object into its raw compressed data. Picture raw
		/// data depends on the loader
		/// </summary>
		/// <param name="pictureData">The picture to compress
		/// 
		/// </param>
		sbyte[] compressPicture(System.Object pictureData);
		
		/// <summary>Returns true if this factory can handle the given image type </summary>
		bool canDecodeImageType(sbyte imageType);
	}
}

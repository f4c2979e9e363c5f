/*
 * Turns image bytes into System.Drawing bitmaps and back, encoding outgoing pictures as PNG, and
 * supplies a shared 1x1 placeholder image. Pictures travel as sbyte arrays, converted to and from
 * byte arrays through SupportClass.
 */
using System;
using System.IO;
using IPictureFactory = com.evrerio.me.client_modules.shared.IPictureFactory;
using System.Drawing.Imaging;
namespace com.evrerio.me.client_modules.dotnet
{
	
	public class DotNetPictureFactory:IPictureFactory
	{
		virtual public Object EmptyPic
		{
			get
			{
				if (emptyImage == null)
				{
					// Created on first use and reused on every later call, so all callers get the
					// same placeholder instance.
					emptyImage = new System.Drawing.Bitmap(1, 1, PixelFormat.Format32bppRgb);
				}
				return emptyImage;
			}
			
		}
		private System.Drawing.Image emptyImage;
		
		
		public virtual Object loadPicture(sbyte[] imageData)
		{
			if (imageData == null)
				return null;
			byte[] bytes = SupportClass.ToByteArray(imageData);
			Stream st = new MemoryStream(bytes, 0, bytes.Length, false, true);
			System.Drawing.Image img = null;
			try
			{
				System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(st);
				// Copying into a new Bitmap detaches the result from the stream, which a Bitmap
				// built from a stream needs kept open; this lets the decoded bitmap and the stream
				// be released right away.
				img = new System.Drawing.Bitmap(decoded);
				decoded.Dispose();
				st.Close();
			}
			catch (System.IO.IOException ioe)
			{
				SupportClass.WriteStackTrace(ioe);
			}
			return img;
		}
		
		public virtual sbyte[] compressPicture(Object pictureData)
		{
			System.IO.MemoryStream os = new System.IO.MemoryStream();
			try
			{
				System.Drawing.Bitmap bi = (System.Drawing.Bitmap) pictureData;
				bi.Save(os, System.Drawing.Imaging.ImageFormat.Png);
				os.Flush();
				sbyte[] imageData = SupportClass.ToSByteArray(os.ToArray());
				os.Close();
				return imageData;
			}
			catch (System.IO.IOException)
			{
			}
			return null;
		}
		
		public virtual bool canDecodeImageType(sbyte imageType)
		{
			// Reports every image type as decodable.
			return true;
		}
	}
}

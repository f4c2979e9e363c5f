using System;

namespace com.evrerio.trax.client.io
{
	public interface IHttpRequestor
	{
		/// <summary>
		/// The response arrives as an array of strings.
		/// </summary>
		String[] httpRequestGET(String url);
		String[] httpRequestPOST(String url, String postData);


		//	not returning nulls in if connection fails, but a String "err", index zero! 
	//	returning an empty String as the last element at index length -1 indicates that the http response has already been closed at remote side
		//	(workaround for sun s60's secure connection entropy generator failures - should rather be fixed by removing the crappy non-fitting
	//	sun class from s60's jvm implementation!



		/// <summary>
		/// for use by http web-service sourced BIO
		/// 
		/// the String containing the response MUST be UTF-8 encoded!
		/// </summary>
		sbyte[] httpRequestRaw(String urlString);
	}
}

using System;

namespace com.evrerio.trax.shared.ids
{
	/// <summary>
	/// A user id on the server is the application id, a separator and the app's own user id.
	/// </summary>
	public class UserId
	{
		public const char SEPARATOR = '@';
		
		public static System.String composeUserId(System.String appId, System.String userId)
		{
			return appId + SEPARATOR + userId;
		}
		
		/// <summary>
		/// Strips "appId@" off; an id without that prefix is returned as it is.
		/// </summary>
		public static System.String decomposeUserId(System.String appId, System.String composed)
		{
			System.String prefix = appId + SEPARATOR;
			if (composed != null && composed.StartsWith(prefix))
				return composed.Substring(prefix.Length);
			return composed;
		}
	}
}

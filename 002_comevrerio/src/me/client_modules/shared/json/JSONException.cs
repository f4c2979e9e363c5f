using System;

namespace com.evrerio.me.client_modules.shared.json
{
	/// <summary>The JSONException is thrown by the JSON classes when things are amiss.</summary>
	public class JSONException:System.Exception
	{
		/// <summary>Constructs a JSONException with an explanatory message.</summary>
		public JSONException(System.String message):base(message)
		{
		}
		
		/// <summary>Constructs a JSONException wrapping an I/O failure, which is kept as the cause.</summary>
		public JSONException(System.IO.IOException cause):base(cause.Message, cause)
		{
		}
	}
}

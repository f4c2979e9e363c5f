using System;

namespace com.evrerio.me.client_modules.shared.json
{
	/// <summary>
	/// Ensures that object will be rendered as is
	/// </summary>
	public interface JSONString
	{
		/// <summary>
		/// This method should be implemented to return the JSON string
		/// that is used as is.
		/// </summary>
		String toJSONString();
	}
}

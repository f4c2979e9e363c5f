/*
 * Opens connections by URL and creates HTTP requestors.
 */
using System;

namespace com.evrerio.trax.client.io
{
	using Connection = com.evrerio.trax.shared.io.openConnection.Connection;

	public interface IConnectionFactory
	{
		Connection open(String url);

		IHttpRequestor createHttpRequestor();
	}
}

namespace com.evrerio.trax.client.saps
{
	/// <summary>* Created on 06.09.2006
	/// </summary>
	public class ConnectionParameters
	{
		/// <summary>
		/// The password that the server is assumed to know.
		/// </summary>
		public virtual string Password
		{
			get
			{
				return this.pwd;
			}
		}
		private string pwd;

		/// <param name="pwd"> the password that the server is assumed to know </param>

		public ConnectionParameters(string pwd)
		{
			this.pwd = pwd;
		}
	}
}

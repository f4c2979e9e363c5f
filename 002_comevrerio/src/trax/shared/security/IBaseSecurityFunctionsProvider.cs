namespace com.evrerio.trax.shared.security
{
	
	/// <summary>
	/// The signature and hex functions the client needs for authentication.
	/// </summary>
	public interface IBaseSecurityFunctionsProvider
	{
		/// <summary> sha1(utf8(username : password : bytes of the hex nonce)).
		/// </summary>
		sbyte[] makeSignature(string username, string password, string nonce);
		
		/// <summary> Two lower-case hex digits per byte.
		/// </summary>
		string byteArrToHexStr(sbyte[] bytes);
		
		/// <summary> The bytes of a hex string; an empty array if its length is odd.
		/// </summary>
		sbyte[] hexStrToByteArr(string hex);
	}
}

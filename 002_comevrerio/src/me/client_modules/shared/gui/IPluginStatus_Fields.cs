namespace com.evrerio.me.client_modules.shared.gui
{
	/// <summary> Interface describing several methods which are usable by the different
	/// implementations and extensions of this technology, to get information
	/// about the data usage status or simply optimize the data usage. So every
	/// provider can (if such implementations are provided) tune the behavior to
	/// the context.
	/// 
	/// </summary>
	/// <version>  $Id$
	/// </version>
	public struct IPluginStatus_Fields
	{
		/// <summary> Possible status of the plugin is NOT_BUSY.</summary>
		public static readonly sbyte NOT_BUSY = 0;
		
		/// <summary> Possible status of the plugin is FIRST_START_BUSY.</summary>
		public static readonly sbyte FIRST_START_BUSY = 1;
		
		/// <summary> Possible status of the plugin is INITIATION_BUSY.</summary>
		public static readonly sbyte INITIATION_BUSY = 2;
		
		/// <summary> Possible status of the plugin is INITIATION_FAILED.</summary>
		public static readonly sbyte INITIATION_FAILED = 3;
		
		
		/// <summary>
		/// Error codes qualify INITIATION_FAILED. NO_ERROR means no cause applies.
		/// </summary>
		public static readonly sbyte ERROR_CODE_NO_ERROR = 0;
		
		/// <summary> To be used in combination with {@link #INITIATION_FAILED} if the
		/// position source could not be obtained.
		/// </summary>
		public static readonly sbyte ERROR_CODE_POSSIBLY_NO_POSITION_SOURCE = 1;
		/// <summary>
		/// The codes are distinct bits (1, 2, 4), so several causes fit in one byte. Example: 1 | 4
		/// = 5 means no position source and no TraX connection.
		/// </summary>
		public static readonly sbyte ERROR_CODE_POSSIBLY_NO_HTTP_CONNECTION_AVAILABLE = 2;
		public static readonly sbyte ERROR_CODE_POSSIBLY_NO_TRAX_CONNECTION_AVAILABLE = 4;
	}
}

/*
 * Exception carrying a byte error code and an explanation, with the message built as code, colon,
 * explanation; for example, code 5 with "busy" gives "5: busy".
 */
using System;
using Serializable = System.SerializableAttribute;
using Constants = com.evrerio.trax.shared.constants.Constants;
namespace com.evrerio.trax.shared.saps
{
	[@Serializable]
	public class RejectedAPICallException:System.SystemException
	{
		
		private const long serialVersionUID = 1L;
		
		virtual public sbyte Code
		{
			get
			{
				return this.code;
			}
			
		}
		virtual public System.String Explain
		{
			get
			{
				return this.explain;
			}
			
		}
		
		private sbyte code;
		private System.String explain;
		
		public RejectedAPICallException(sbyte code, System.String explain):base(code + ": " + explain)
		{
			this.code = code;
			this.explain = explain;
		}
		
		/// <summary>
		/// The explanation is looked up with Constants.getErrorString, once for the message and
		/// once for the field.
		/// </summary>
		public RejectedAPICallException(sbyte stdcode):base(stdcode + ": " + Constants.getErrorString(stdcode))
		{
			this.code = stdcode;
			this.explain = Constants.getErrorString(stdcode);
		}
		
		public override System.String ToString()
		{
			// Appends code and explanation to the base text, which already holds both in its
			// message.
			return base.ToString() + ", code=" + code + ", explain=" + explain;
		}
	}
}

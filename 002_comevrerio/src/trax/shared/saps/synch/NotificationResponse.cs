/*
 * A synchronous response with type code 7 that wraps an array of single-target notification
 * responses. It serialises that array with an int-length trailer.
 */
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps.synch;
namespace com.evrerio.trax.shared.saps.synch
{
		
	public class NotificationResponse:SynchronousResponse, AppIdStripper
	{
		private SingleTargetNotificationResponse[] res;
		
		public virtual SingleTargetNotificationResponse[] Responses
		{
			get
			{
				return res;
			}
			
			set
			{
				res = value;
			}
			
		}
		public virtual sbyte ResponseType
		{
			get
			{
				return 7;
			}
		}
		
		public NotificationResponse()
		{
		}
		
		public NotificationResponse(SingleTargetNotificationResponse[] res)
		{
			this.res = res;
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readNotificationResponse(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeNotificationResponse(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		/// <summary>
		/// Does nothing, so target ids in the wrapped responses are left as they are.
		/// </summary>
		public virtual void  stripOffAppId(System.String appId)
		{
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Joins each entry's text with ", ". A null array gives an empty string, and a null
			// entry throws.
			int n = (res == null?0:res.Length);
			for (int i = 0; i < n; i++)
			{
				if (sb.Length > 0)
				{
					sb.Append(", ");
				}
				sb.Append(res[i].ToString());
			}
			return sb.ToString();
		}
	}
}

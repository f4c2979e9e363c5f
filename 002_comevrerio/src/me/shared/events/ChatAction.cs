using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	/// <summary>
	/// Action that opens a chat with the person behind an event; its type code on the wire is 4.
	/// The target is named by its feed id and its access token with resolver.
	/// </summary>
	public class ChatAction : Action
	{
		/// <summary>
		/// "" by default, because the token is written without a presence flag.
		/// </summary>
		private string accessTokenOfTargetWithResolver = "";
		private long feedIdOfTarget;

		public override sbyte ActionType
		{
			get { return com.evrerio.me.shared.constants.PBConstants.ACTION_CHAT; }
		}

		public virtual string AccessTokenOfTargetWithResolver
		{
			get { return accessTokenOfTargetWithResolver; }
			set { accessTokenOfTargetWithResolver = value; }
		}

		public virtual long FeedIdOfTarget
		{
			get { return feedIdOfTarget; }
			set { feedIdOfTarget = value; }
		}

		public ChatAction()
		{
		}

		public override void deserialize(PBSerialisor s)
		{
			s.readChatAction(this);
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public override void serialize(PBSerialisor s)
		{
			s.writeChatAction(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			result = prime * result + ((accessTokenOfTargetWithResolver == null) ? 0 : accessTokenOfTargetWithResolver.GetHashCode());
			result = prime * result + feedIdOfTarget.GetHashCode();
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (!base.Equals(obj))
				return false;
			if (obj == null || GetType() != obj.GetType())
				return false;
			ChatAction other = (ChatAction) obj;
			return feedIdOfTarget == other.feedIdOfTarget && object.Equals(accessTokenOfTargetWithResolver, other.accessTokenOfTargetWithResolver);
		}

		public override string ToString()
		{
			return "ChatAction (feedIdOfTarget=" + feedIdOfTarget + ", accessToken=" + accessTokenOfTargetWithResolver + ")";
		}
	}
}

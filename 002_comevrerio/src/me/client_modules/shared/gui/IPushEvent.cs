/*
 * Read-only view of one pushed event as the GUI shows it. It covers identity, distance and its
 * text, receive and execute actions, headline, description, icon, layout, content blocks, chat
 * history, map position and subscription ID. It also carries flags for read, pinned, persistent,
 * blocked chat, easter egg, outdated and connected.
 */
using System;
using System.Collections;

namespace com.evrerio.me.client_modules.shared.gui
{
	using AContentSnippet = com.evrerio.me.shared.events.AContentSnippet;
	using Action = com.evrerio.me.shared.events.Action;
	using ContentBlockList = com.evrerio.me.shared.events.ContentBlockList;

	using Coord = com.evrerio.trax.shared.shape.Coord;

	public interface IPushEvent
	{
		String ID {get;}
		float CurrentDistance {get;}
		String DistanceText {get;}
		Action OnReceiveAction {get;}
		Action OnExecuteAction{get;}
		String Headline {get;}
		String Description {get;}
		String IconUrl {get;}
		sbyte Layout {get;}
		ContentBlockList ContentBlocks {get;}
		ArrayList PreviousChatMessages {get;} // of IChatMessage
		bool Persistent {get;}
		com.evrerio.trax.shared.shape.Coord MapPosition {get;}

		long getSubscriptionId();

		bool getRead();
		bool getPinned();

		DateTime getReceptionDate();

		bool showDistanceLine();

		AContentSnippet getContentSnippet();

		bool isChatBlocked();

		bool isEasterEgg();

		bool isOutdated();

		bool isConnected();
	}

}

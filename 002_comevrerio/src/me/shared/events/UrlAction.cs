/*
 * Shared abstract base of the web, store and e-mail actions; it adds no members beyond Action.
 */
namespace com.evrerio.me.shared.events
{
	public abstract class UrlAction : Action {

		protected UrlAction() {}

	}
}

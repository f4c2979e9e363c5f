/*
 * Declares PDUSender as an interface with no members to implement.
 */
namespace com.evrerio.trax.shared.io.openConnection
{
	public interface PDUSender
	{
	}
}

/*
 * Receives a new position as a Coord; set on IPluginController through PositionUpdateListener.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	using Coord = com.evrerio.trax.shared.shape.Coord;

	public interface IPositionUpdateListener
	{
		void handlePositionUpdate(Coord nuPosition);
	}
}

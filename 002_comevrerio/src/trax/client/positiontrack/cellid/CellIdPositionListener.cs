/*
 * Position listener that is also told when cell-ID coding was unsuccessful.
 */
namespace com.evrerio.trax.client.positiontrack.cellid
{
	public interface CellIdPositionListener: PositionListener
	{
		void cellIdCodingUnSuccessful();
	}

}

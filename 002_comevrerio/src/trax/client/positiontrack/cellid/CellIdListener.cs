/*
 * Receives new cell information as LAC, CID, mnc and mcc values.
 */
namespace com.evrerio.trax.client.positiontrack.cellid
{
	public interface CellIdListener
	{
		void newCellInfo(int LAC, int CID, int mnc, int mcc);
	}

}

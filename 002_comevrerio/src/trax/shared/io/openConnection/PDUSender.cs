namespace com.evrerio.trax.shared.io.openConnection
{
	public interface PDUSender
	{
		void  sendPDU(sbyte[] pdu);
	}
}

/*
 * Holds four cell identifiers, cid, lac, mcc and mnc, set once in the constructor. Equals and
 * GetHashCode both use all four values, so entries can serve as hash keys.
 */
namespace com.evrerio.trax.client.positiontrack.cellid
{
	public class CellIdEntry
	{
		public virtual int Cid
		{
			get
			{
				return cid;
			}
			
		}
		public virtual int Lac
		{
			get
			{
				return lac;
			}
			
		}
		public virtual int Mcc
		{
			get
			{
				return mcc;
			}
			
		}
		public virtual int Mnc
		{
			get
			{
				return mnc;
			}
			
		}
		
		private int cid;
		private int lac;
		private int mcc;
		private int mnc;
		
		public CellIdEntry(int cid, int lac, int mcc, int mnc)
		{
			this.cid = cid;
			this.lac = lac;
			this.mcc = mcc;
			this.mnc = mnc;
		}

        /// <summary>
        /// Folds the values in the order cid, lac, mnc, mcc. For example, cid 1, lac 2, mnc 3 and
        /// mcc 4 give 1, then 33, then 1026, then 31810.
        /// </summary>
        public override int GetHashCode()
        {
            int result = cid;
            result = 31 * result + lac;
            result = 31 * result + mnc;
            result = 31 * result + mcc;

            return result;
        }

        public override bool Equals(object other)
		{
			CellIdEntry ce = other as CellIdEntry;
			if (ce == null)
			{
				return false;
			}
			
			return (ce.cid == cid && ce.lac == lac && ce.mcc == mcc && ce.mnc == mnc);
		}
		
	}
}

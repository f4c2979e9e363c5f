using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.shape;
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace com.evrerio.trax.client.positiontrack.cellid
{
    /// <summary>
    /// An LRU cache of up to about 100 cell lookups, with the newest entry at head. Run persists
    /// it, so it can serve as a save task.
    /// </summary>
    public class CellIdCache : IThreadRunnable
    {
	    private const string cacheStorageKey = "com.evrerio.trax.client.positiontrack.cellid.CellIdCache";

	    /// <summary> use ThreadSafe, because clients of CellIdCache should never be bothered with synchronisation (and when CellIDCache itself 
	    /// has a higher throughput then its usevers thread safety costs much more then it is worth).<p>
	    /// If this CellIdCache is not used by multiple users, you could replace the wrapped Map by a given instance.
        /// 
        /// </summary>      
        private Hashtable entries = Hashtable.Synchronized(new Hashtable());

	    private CellIdInfo head;

	    private CellIdInfo tail;

	    private IStorageHandler storageHandler;
		
	    public CellIdCache(IStorageHandler storageHandler)
	    {
		    this.storageHandler = storageHandler;
		    this.loadContent();
	    }

	    /// <summary> add the combination of cid, lac, mcc, mnc and the answer from the db -> coord.</summary>
	    /// <param name="cid">
	    /// </param>
	    /// <param name="lac">
	    /// </param>
	    /// <param name="mcc">
	    /// </param>
	    /// <param name="mnc">
	    /// </param>
	    /// <param name="coord">
	    /// </param>
	    public virtual void  add(int cid, int lac, int mcc, int mnc, Circle coord)
	    {
		    lock (this)
		    {
			    // Timestamps are in milliseconds since 1970, which is what Valid and the stored
			    // format use.
			    add(cid, lac, mcc, mnc, new CellIdInfo(coord, (DateTime.Now.Ticks - 621355968000000000) / 10000));
		    }
	    }
		
	    private void  add(int cid, int lac, int mcc, int mnc, CellIdInfo cii)
	    {
		    CellIdEntry cie = new CellIdEntry(cid, lac, mcc, mnc);
		    cii.CellIdEntry = cie;
            // A re-added key is unlinked first, so it moves to head instead of appearing twice in
            // the list.
            CellIdInfo oldcii = (CellIdInfo)entries[cie];
		    if (oldcii != null)
		    {
			    remove(cie, oldcii);
		    }
		    // Evicts the oldest entry once more than 100 are held, so the cache reaches at most
		    // 101 entries.
		    if (entries.Count > 100)
		    {
			    remove(tail.CellIdEntry, tail);
		    }
		    entries[cie] = cii;
		    if (head == null)
		    {
			    head = cii;
			    tail = cii;
			    /* avoid circular references while executing the garbage collection */
			    cii.before = null;
			    cii.after = null;
		    }
		    else
		    {
			    cii.after = head;
			    head = cii;
			    cii.after.before = cii;
		    }
	    }

	    /// <summary> value must be CellIdInfo</summary>
	    private void  remove(CellIdEntry cie, CellIdInfo cii)
	    {
		    entries.Remove(cie);
		    if (cii.before == null)
		    {
			    head = cii.after;
			    if (cii.after != null)
			    {
				    /* avoid circular references while executing the garbage collection */
				    cii.after.before = null;
			    }
		    }
		    else
		    {
			    cii.before.after = cii.after;
			    if (cii.after != null)
			    {
				    cii.after.before = cii.before;
			    }
			    else
			    {
				    tail = cii.before;
			    }
		    }
	    }

	    /// <summary> mark the combination of cid, lac, mcc, mnc as unknown.</summary>
	    /// <param name="cid">
	    /// </param>
	    /// <param name="lac">
	    /// </param>
	    /// <param name="mcc">
	    /// </param>
	    /// <param name="mnc">
	    /// </param>
	    public virtual void  markAsUnknown(int cid, int lac, int mcc, int mnc)
	    {
		    lock (this)
		    {
			    // A null coordinate records a failed lookup, so the same cell is not asked for
			    // again while the entry stays valid.
			    add(cid, lac, mcc, mnc, new CellIdInfo(null, (DateTime.Now.Ticks - 621355968000000000) / 10000));
		    }
	    }

	    /// <summary> 
	    /// read value in the cache, null returned if not contained or entry too old
	    /// </summary>
	    /// <param name="cid">
	    /// </param>
	    /// <param name="lac">
	    /// </param>
	    /// <param name="mcc">
	    /// </param>
	    /// <param name="mnc">
	    /// </param>
	    /// <returns> 
	    /// </returns>
	    public virtual CellIdInfo get_Renamed(int cid, int lac, int mcc, int mnc)
	    {
		    lock (this)
		    {
                CellIdInfo cii = (CellIdInfo)entries[new CellIdEntry(cid, lac, mcc, mnc)];
			    if (cii != null && cii.Valid) return cii;
			    return null;
		    }
	    }

        /// <summary>
        /// This walks tail backwards and puts it back at the end, so the list stays as it was.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            int size = entries.Count;
            CellIdInfo last = tail;
            sb.Append(size + " entries in total:\n");
            for (int i = 0; i < size; i++)
            {
                printCellIdInfo(sb);
                sb.Append("\n\n");
                if (tail.before != null)
                {
                    tail = tail.before;
                }
            }
            tail = last;
            return sb.ToString();
        }


        private void printCellIdInfo(StringBuilder sb)
	    {
            sb.Append("CID: " + tail.CellIdEntry.Cid);
            sb.Append(", LAC: " + tail.CellIdEntry.Lac);
            sb.Append(", MCC: " + tail.CellIdEntry.Mcc);
            sb.Append(", MNC: " + tail.CellIdEntry.Mnc);
            sb.Append(", coords: " + tail.Coord);
            sb.Append(", timestamp: " + new DateTime(tail.TimeStamp * 10000 + 621355968000000000).ToString("r"));
	    }

	    /// <summary>
	    /// Record layout: four ints, a presence flag, then lat, lon and radius when present, and
	    /// finally the timestamp. readCellIdInfo must read them in the same order.
	    /// </summary>
	    private void  writeCellIdInfo(BinaryWriter daos)
	    {
		    Util.writeInt(daos, tail.CellIdEntry.Cid);
		    Util.writeInt(daos, tail.CellIdEntry.Lac);
		    Util.writeInt(daos, tail.CellIdEntry.Mcc);
		    Util.writeInt(daos, tail.CellIdEntry.Mnc);
		    Circle c = tail.Coord;
		    if (c != null)
		    {
			    Util.writeBoolean(daos, true);
			    Util.writeDouble(daos, tail.Coord.Center.Lat);
			    Util.writeDouble(daos, tail.Coord.Center.Lon);
			    Util.writeInt(daos, tail.Coord.Radius);
		    }
		    else
		    {
			    Util.writeBoolean(daos, false);
		    }
		    Util.writeLong(daos, tail.TimeStamp);
	    }

	    private void  readCellIdInfo(BinaryReader dais)
	    {
		    /* read cie */
		    int cid = Util.readInt(dais);
		    int lac = Util.readInt(dais);
		    int mcc = Util.readInt(dais);
		    int mnc = Util.readInt(dais);
		    /* read cii */
		    Circle coord = null;
		    {
			    if (Util.readBoolean(dais))
			    {
				    coord = new Circle(new Coord(Util.readDouble(dais), Util.readDouble(dais), 0.0f), Util.readInt(dais));
			    }
		    }

            // Entries that are no longer valid are dropped while loading.
            CellIdInfo cii = new CellIdInfo(coord, Util.readLong(dais));
		    if (cii.Valid)
		    {
			    /* add it */
			    add(cid, lac, mcc, mnc, cii);
		    }
	    }

	    public virtual void  Run()
	    {
		    lock (this)
		    {
			    try
			    {
				    storageHandler.store(CellIdCache.cacheStorageKey, store());
			    }
			    catch (Exception e)
			    {
				    if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
				    {
					    TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CellIdCache] Exception during serialization of CellIdCache " + e, e);
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Writes from oldest to newest, so reloading through add leaves the newest entry at head
	    /// again. Like ToString, it moves tail while writing and puts it back after.
	    /// </summary>
	    private sbyte[] store()
	    {
		    MemoryStream baos = new MemoryStream();
		    BinaryWriter daos = new BinaryWriter(baos);
            int size = entries.Count;
		    CellIdInfo last = tail;
		    daos.Write(size);
		    for (int i = 0; i < size; i++)
		    {
			    writeCellIdInfo(daos);
			    if (tail.before != null)
			    {
				    tail = tail.before;
			    }
		    }
		    tail = last;
		    return SupportClass.ToSByteArray(baos.ToArray());
	    }

	    private void  load(sbyte[] restoredCellData)
	    {
		    // A missing store entry leaves the cache empty.
		    if (restoredCellData == null)
		    {
			    /* or else method will break in try block */
			    return;
		    }
		    MemoryStream bais = new MemoryStream(SupportClass.ToByteArray(restoredCellData));
		    BinaryReader dais = new BinaryReader(bais);
		    int size = dais.ReadInt32();
		    for (int i = 0; i < size; i++)
		    {
			    readCellIdInfo(dais);
		    }
	    }
        
	    /// <summary>
	    /// Any read or format error is logged and the entries read so far are kept.
	    /// </summary>
	    private void  loadContent()
	    {
		    try
		    {
			    load(storageHandler.read(cacheStorageKey));
		    }
		    catch (Exception e)
		    {
			    if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
			    {
				    TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CellIdCache] Exception during deserialization of CellIdCache " + e, e);
			    }
		    }
	    }
    }
}

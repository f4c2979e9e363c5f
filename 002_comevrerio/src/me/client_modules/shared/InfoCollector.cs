/*
 * Keeps a rolling history of the last four accepted position updates and builds a multi-line
 * diagnostic report. The report combines that history with a PushPluginController's status, user
 * name, sleep mode and latest position, plus the static server names and timestamps stored here.
 * The history is guarded by the list's SyncRoot, and report building is additionally serialized on
 * the type object.
 */
using System;
using System.Collections;
using System.Text;

using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.me.client_modules.shared
{
	public class InfoCollector
	{
		public static String LOOKUP_SERVER = null;
		public static String MIDDLEWARE_SERVER = null;
		/// <summary>
		/// This and LAST_CONNECTION_TIME are passed to new DateTime(long), so they must hold ticks;
		/// left at 0, they print as 1 January of year 1.
		/// </summary>
		public static long CORE_START_TIME;
		public static long LAST_CONNECTION_TIME;
		/// <summary>
		/// This is the upper bound on the history size; the list's initial capacity of 10 is only a
		/// preallocation.
		/// </summary>
		private const int POSITION_HISTORY_LENGTH = 4;
		private static ArrayList lastPositions = ArrayList.Synchronized(new ArrayList(10));
		
		public static void positionAccepted(PositionUpdate pu)
		{
	        // The Synchronized wrapper makes only single calls atomic, so the count check, the
	        // removal and the add are locked together. When the list already holds 4 items, the
	        // oldest at index 0 is dropped first; after 5 calls, updates 2 to 5 remain.
	        lock (lastPositions.SyncRoot) {
	            if (lastPositions.Count >= POSITION_HISTORY_LENGTH) {
	                lastPositions.RemoveAt(0);
	            }
	            // The list stores the result of clonePositionUpdate rather than the caller's
	            // object.
	            lastPositions.Add(pu.clonePositionUpdate());
			}
		}
		
		public static String getSystemInfo(PushPluginController ppc)
		{
			// Locking on the type object serializes concurrent report builds. positionAccepted
			// does not take this lock, so the nested SyncRoot lock below is what keeps the history
			// stable while it is read.
			lock (typeof(InfoCollector)) {
	            var status = ppc.CurrentStatus;
	            	
				StringBuilder info = new StringBuilder();
				info.Append("Info:\n");
				info.Append("~~~~~~~\n");
				info.Append("- version (core/gui): " + 59 + "/" + DefaultOptions.BUILD_NUMBER_GUI + "\n");
		        info.Append("- userName: "+ ppc.UserName + "\n");
				info.Append("- lookup server: " + LOOKUP_SERVER + "\n");
				info.Append("- middleware server: " + MIDDLEWARE_SERVER + "\n");
				info.Append("- connected: " + status.getConnected() + "\n");
				info.Append("- position available: " + status.getPositionAvailable() + "\n");
				info.Append("- is activated: " + status.isActivated() + "\n");
				info.Append("- in sleep-mode: " + ppc.InSleepMode + "\n");
				info.Append("- is update available: " + status.isUpdateAvailable() + "\n");
	
				Coord c = ppc.LatestPosition;
	            info.Append("- position:\n");
				info.Append("    lat:" + c.Lat + "\n");
				info.Append("    lon:" + c.Lon + "\n");
				// The "r" format yields the fixed-width RFC1123 pattern. DateTime(long) throws if
				// the stored tick count is outside the DateTime range.
				info.Append("- core started at: " + new DateTime(CORE_START_TIME).ToString("r") + "\n");
				info.Append("- last connection time: " + new DateTime(LAST_CONNECTION_TIME).ToString("r") + "\n");
				info.Append("- last accepted position updates: \n");
	            lock (lastPositions.SyncRoot) {
		            for (int i = 0; i < lastPositions.Count; i++) {
		                PositionUpdate tmp = (PositionUpdate)lastPositions[i];
		                info.Append("* ");
		                info.Append(positioningMethodToString(tmp));
		                // The day in "r" output is always two digits, so this fixed offset and
		                // length always cut the same character positions from each timestamp.
		                info.Append(tmp.Time.ToString("r").Substring(10, 9));
		                info.Append(", ");
		                info.Append(getAccuracy(tmp));
		                info.Append("m\n");
		            }
	            }
				info.Append("- memory: 0 of 0 bytes available");
				return info.ToString();
			}
		}
	
		/// <summary>
		/// Returns the confidence radius in meters, or -1 when the update carries no such field;
		/// the report then shows "-1m".
		/// </summary>
		private static int getAccuracy(PositionUpdate pu)
		{
			IntField f = PositionUpdateFieldManager.getConfidenceMeters(pu);
			if (f != null) return f.Value;
			else return -1;
		}
	
		/// <summary>
		/// Only method codes 0 and 2 get a label; every other code prints "(??) ".
		/// </summary>
		private static String positioningMethodToString(PositionUpdate pu)
		{
			if (pu.PositioningMethod == 0) return "(GPS) ";
			if (pu.PositioningMethod == 2) return "(CellID) ";
			return "(??) ";
		}
	}
}

using System;
using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.shape;
using System.Globalization;

namespace com.evrerio.trax.client.positiontrack.cellid
{
	using Circle = com.evrerio.trax.shared.shape.Circle;
	using Coord = com.evrerio.trax.shared.shape.Coord;
	using WGS84 = com.evrerio.trax.shared.coordref.WGS84;
	using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;
	using PositionUpdateFieldManager = com.evrerio.trax.shared.positiontrack.PositionUpdateFieldManager;
	using TraXLog = com.evrerio.trax.shared.io.logging.TraXLog;

	/// <summary>
	///  Translate a cellid into a position, by calling a location service.
	/// 
	/// Results are cached, so every cell id is looked up once; cells the server does not know
	/// are marked as unknown in the cache.
	/// 
	/// All lookups are done sequentially, there is at most one geocoding running at the same time.
	/// </summary>
	public class CellIdCoder
	{
		private CellIdCache cache;
		/// <summary>
		/// Set before a lookup starts and cleared on every exit path of codeWithEvrerio, so a
		/// second caller while a lookup is in flight gets null instead of a parallel request.
		/// </summary>
		private bool geocodeRunning = false;
		private CellIdCodingListener cellIdCodingListener;
		private IHttpRequestor req;
		private string blankTokenServletURL;

		public virtual CellIdCache Cache
		{
			get
			{
				return cache;
			}
		}

		public virtual IHttpRequestor HttpRequestor
		{
			set
			{
				this.req = value;
			}
		}

		/// <summary>
		/// The cache is built from the storage handler here, so every coder owns its own cache
		/// instance.
		/// </summary>
		public CellIdCoder(IStorageHandler storageHandler, CellIdCodingListener cellIdCodingListener, IHttpRequestor req, System.String blankTokenServletURL)
		{
			this.cellIdCodingListener = cellIdCodingListener;
			this.blankTokenServletURL = blankTokenServletURL;
			this.req = req;
			cache = new CellIdCache(storageHandler);
		}

		// To be locale independent, we use this to parse double values
		private double parseDouble(System.String line)
		{
			// Everything after the first '=' is parsed, so "lat=47.5" yields 47.5; a line with no
			// '=' makes IndexOf return -1 and the whole line is parsed.
			int i = line.IndexOf("=") + 1;
			int e = line.Length;
			// A fixed en-US culture keeps '.' as the decimal separator whatever the device locale
			// is.
			return Double.Parse(line.Substring(i, (e) - (i)), new CultureInfo("en-US"));
		}

		// To be locale independent, we use this to parse int values
		private int parseInt(System.String line)
		{
			int i = line.IndexOf("=") + 1;
			int e = line.Length;
			return Int32.Parse(line.Substring(i, (e) - (i)), new CultureInfo("en-US"));
		}

		/// <summary>
		/// Returns null on every failure and resets geocodeRunning itself, so the caller must not
		/// reset it.
		/// </summary>
		private Circle codeWithEvrerio(int CID, int LAC, int MCC, int MNC, System.String IMEI, sbyte networkType, int RSS)
		{
			System.String url;
			// CDMA networks are addressed by sid, nid and bid
			if (networkType == 2 || networkType == 3)
			{
				// For network types 2 and 3 the MNC, LAC and CID values are sent as sid, nid and
				// bid, and mcc is sent as 0.
				url = blankTokenServletURL + "?method=get&sid=" + MNC + "&mcc=" + 0 + "&nid=" + LAC + "&bid=" + CID + "&deviceId=" + IMEI + "&towerType=" + networkType + "&rss=" + RSS + "&v=" + 2;
			}
			else
			{
				url = blankTokenServletURL + "?method=get&mnc=" + MNC + "&mcc=" + MCC + "&lac=" + LAC + "&cellId=" + CID + "&deviceId=" + IMEI + "&towerType=" + networkType + "&rss=" + RSS + "&v=" + 2;
			}
			try
			{
				// Without a requestor the lookup fails without marking the cell unknown, so it is
				// retried on the next call.
				if (req == null)
				{
					if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
					{
						TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CellIdCoder] No HttpRequestor set for cell lookup.");
					}
					geocodeRunning = false;
					return null;
				}
				System.String[] response = req.httpRequestGET(url);
				double lon = System.Double.NaN;
				double lat = System.Double.NaN;
				int confidence = 0;
				// The response is read as "key=value" lines. A later lon, lat or conf line
				// overwrites an earlier one.
				for (int i = 0; i < response.Length; i++)
				{
					if (response[i].StartsWith("lon"))
					{
						lon = parseDouble(response[i]);
					}
					else if (response[i].StartsWith("lat"))
					{
						lat = parseDouble(response[i]);
					}
					else if (response[i].StartsWith("conf"))
					{
						confidence = parseInt(response[i]);
					}
					else if (response[i].StartsWith("success=false"))
					{
						// Only an explicit "success=false" caches the cell as unknown; network
						// errors and missing coordinates leave it uncached so they can be retried.
						cache.markAsUnknown(CID, LAC, MCC, MNC);
						geocodeRunning = false;
						return null; // no success - location not available
					}
				}
				// NaN is the marker for a missing coordinate, because 0 is a valid latitude or
				// longitude.
				if (System.Double.IsNaN(lon) || System.Double.IsNaN(lat))
				{
					if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
					{
						TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CellIdCoder] cannot lookup CID=" + CID + ", LAC=" + LAC);
					}
					geocodeRunning = false;
					return null;
				}
				// The confidence value becomes the circle radius, which convert later reports as
				// confidence meters. A response without a conf line gives radius 0.
				Circle res = new Circle(new Coord(lat, lon, 0), confidence); // coordinate is always WGS84 in this method
				cache.add(CID, LAC, MCC, MNC, res);

				if (cellIdCodingListener != null)
				{
					cellIdCodingListener.successfullyLookedupLatLonFromServer();
				}
				geocodeRunning = false;
				return res;
			}
			catch (System.Exception e)
			{
				if (cellIdCodingListener != null)
				{
					cellIdCodingListener.problemEncounteredDuringLookup(e);
				}
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
				{
					TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CellIdCoder] Exception during cell-id lookup for  CID=" + CID + " and LAC=" + LAC, e);
				}
				geocodeRunning = false;
				return null;
			}
		}

		private PositionUpdate convert(Circle c)
		{
			PositionUpdate response = new PositionUpdate();
			response.CoordinateReferenceSystemId = WGS84.Instance.Id;
			response.Position = c.Center;
			// The timestamp is the conversion time, so a cached cell is reported as a fresh fix.
			response.Time = System.DateTime.Now;
			response.PositioningMethod = PositionUpdate.METHOD_LOCAL_CELL_ID;
			PositionUpdateFieldManager.setConfidenceMeters(response, c.Radius);
			return response; 
		}

		/// <summary> Try to get a geolocation from cache or from the network.
		/// 
		/// </summary>
		/// <param name="CID">the cell-Id
		/// </param>
		/// <param name="LAC">the Location Area Code
		/// </param>
		public virtual PositionUpdate geocodeCellId(int CID, int LAC, int MCC, int MNC, System.String IMEI, sbyte networkType, int RSS)
		{
			// A cache hit never reaches the network, and neither does a cell cached as unknown.
			CellIdInfo lookup = cache.get_Renamed(CID, LAC, MCC, MNC);
			if (lookup != null)
			{
				if (lookup.Unknown)
				{
					return null; // no location available
				}
				return convert(lookup.Coord);
			}
			// The flag is a plain bool with no lock, so it only detects overlap and does not
			// prevent it.
			if (!geocodeRunning)
			{
				if (cellIdCodingListener != null)
				{
					cellIdCodingListener.startingToLookupLatLonOnServer();
				}
				geocodeRunning = true;
				Circle result = codeWithEvrerio(CID, LAC, MCC, MNC, IMEI, networkType, RSS);
				// The listener hears of the failure here as well as inside codeWithEvrerio when an
				// exception occurred.
				if (result == null)
				{
					if (cellIdCodingListener != null)
					{
						cellIdCodingListener.problemEncounteredDuringLookupLatLonUnknownForGivenCellInfo();
					}
					return null;
				}
				return convert(result);
			}
			else
			{
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
				{
					TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CellIdCoder] Geocoding called from multiple threads -- shoudnt happen");
				}
				return null;
			}            
		}
	}
}

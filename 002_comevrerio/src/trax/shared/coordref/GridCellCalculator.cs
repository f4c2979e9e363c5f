using System;
using System.Collections;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.coordref
{
	/// <summary>
	///The GridCellCalculator calculates gridcells. These cells can be used in gridsimilarity 

	/// search.
	/// 
	/// </summary>
	public class GridCellCalculator
	{
		private static GridCellCalculator instance;
		
		/// <summary>
		///Gets the instance of the gridcellcalculator, and creates it when it hasn't been created.

		/// </summary>
		/// <returns> <see cref="GridCellCalculator"/> instance
		/// </returns>
		public static GridCellCalculator Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GridCellCalculator();
				}
				return instance;
			}
			
		}
		
		/// <summary>
		///Gets the grid cell ids covering the bounds, using Coord reference information to caluculate
		/// the grid identifier.
		/// </summary>
		/// <param name="bounds">
		/// <see cref="IRectangle"/> bounds
		/// </param>
		/// <param name="cellScale">
		/// </param>
		/// <param name="trg">list that receives the cell ids, with 16 bits for the latitude id 
		/// and 16 bits for the longitude id
		/// </param>
		public virtual void  getGridCellIds(IRectangle bounds, sbyte cellScale, ArrayList trg)
		{
			// X is used as latitude and Y as longitude, as in getBounds.
			short min_lat = getLatId(bounds.Xmin, cellScale);
			short min_lng = getLngId(bounds.Xmin, bounds.Ymin, cellScale);
			short max_lat = getLatId(bounds.Xmax, cellScale);
			short max_lng = getLngId(bounds.Xmax, bounds.Ymax, cellScale);
			// Each corner's ids are computed separately, and the longitude id depends on that
			// corner's latitude, so the ranges are ordered before looping. Ids are appended to trg
			// without clearing it or removing duplicates.
			short low_lat = min_lat > max_lat?max_lat:min_lat;
			short high_lat = min_lat > max_lat?min_lat:max_lat;
			short low_lng = min_lng > max_lng?max_lng:min_lng;
			short high_lng = min_lng > max_lng?min_lng:max_lng;
			
			for (short i = low_lat; i <= high_lat; ++i)
			{
				for (short j = low_lng; j <= high_lng; ++j)
				{
					trg.Add((System.Object) (toInt(i, j)));
				}
			}
		}
		
		/// <summary>
		/// </summary>
		/// <param name="bounds"><see cref="IRectangle"/> bounds
		/// </param>
		/// <param name="scales">
		/// </param>
		/// <param name="trg">list that receives the unique ids
		/// </param>
		public virtual void getUniqueIds(IRectangle bounds, sbyte[] scales, ArrayList trg)
		{
			double x2 = bounds.Xmax;
			double y2 = bounds.Ymax;
			double x1 = bounds.Xmin;
			double y1 = bounds.Ymin;

			for (int i = 0, l = scales.Length; i < l; ++i)
			{
				sbyte scale = scales[i];

				short min_lat = getLatId(x1, scale);
				short min_lng = getLngId(x1, y1, scale);
				short max_lat = getLatId(x2, scale);
				short max_lng = getLngId(x2, y2, scale);
				short low_lat = min_lat > max_lat?max_lat:min_lat;
				short high_lat = min_lat > max_lat?min_lat:max_lat;
				short low_lng = min_lng > max_lng?max_lng:min_lng;
				short high_lng = min_lng > max_lng?min_lng:max_lng;

				// Each id carries its scale, so ids from different scales in one list stay
				// distinct.
				for (short j = low_lat; j <= high_lat; ++j) {
					for (short k = low_lng; k <= high_lng; ++k) {
						int cellid = toInt(j, k);
						long uid = getLong(scale, cellid);
						trg.Add(uid);
					}
				}
			}
		}
		
		public virtual sbyte getScale(long uniqueId)
		{
			// The sbyte cast turns stored values 128 to 255 back into negative scales, so every
			// sbyte scale round-trips through getLong.
			return (sbyte)((uniqueId & 0xff00000000L) >> 32);
		}

		public virtual int getCellId(long uniqueId)
		{
			return (int)(uniqueId & 0xffffffff);
		}

		public virtual void getBounds(long uniqueId, IRectangle target)
		{
			sbyte scale = getScale(uniqueId);
			int cellid = getCellId(uniqueId);
			getBounds(cellid, scale, target);
		}

		private long getLong(sbyte scale, int cellId)
		{
			// Masking to 32 bits keeps a negative cell id from sign-extending into the scale byte.
			// The scale sits in bits 32 to 39, stored as 0 to 255.
			return  (cellId & 0xffffffff) | ((scale & 255L) << 32);
		}

		public virtual int[] getGridCellIds(double lat, double lng, sbyte cellScale)
		{
			// Nine slots match getCellCount(1), the 3 by 3 block around the point.
			int[] trg = new int[9];
			getGridCellIds(lat, lng, cellScale, trg, 1);
			return trg;
		}

		public virtual void getGridCellIds(double lat, double lng, sbyte cellScale, int[]
			 trg, int level)
		{
			// Only one shift is applied, so latitudes beyond ±270 stay out of range.
			if (lat > 90) 
			{
				lat = lat - 180;
			}
			else if (lat <= -90)
			{
				lat = lat + 180;
			}
			if (lng > 180) 
			{
				lng = lng - 360;
			}
			else if (lng <= -180)
			{
				lng = lng + 360;
			}
			
			double gridLength = getGridLengthKM(cellScale);
			
			short lat_id = getLatId(lat, gridLength);
			int i = 0;
			// Fills trg row by row from the southern row, so for level 1 the centre cell lands at
			// index 4. trg needs getCellCount(level) slots.
			for (int j = getWidthsInCells(level), l = 0; l < j; l++)
			{
				/// compute the lat parallel
				short mutationLat = (short) (lat_id + l - j / 2);
				/// the first longitude id of the row at that lat
				short lng_id = (short) (getLonId(lng, gridLength, mutationLat) - level);
				
				/// for the columns
				int gridsOnMutationLat = j;

				/// we'll make squarish gridweda, don't use difference in size
				for (int k = 0; k < gridsOnMutationLat; k++)
				{
					short mutationLng = (short) (lng_id + k);

					int coorid = toInt(mutationLat, mutationLng);
					trg[i++] = coorid;
				}
			}
		}

		public static int getWidthsInCells(int level)
		{
			// Level 0 gives 1 cell across, level 1 gives 3, level 2 gives 5.
			return 1 + 2 * level;
		}
		public static int getCellCount(int level)
		{
			int n = getWidthsInCells(level);
			return n * n;
		}

		/// <summary>
		///getGridCellId(Coord c, sbyte cellScale)
		/// </summary>
		/// <param name="c">
		/// </param>
		/// <param name="cellScale">
		/// 
		/// </param>
		public virtual int getGridCellId(Coord c, sbyte cellScale)
		{
			
			return getGridCellId(c.X, c.Y, cellScale);
		}

		public virtual void getBounds(int cellId, sbyte cellScale, IRectangle target) 
		{
			double gridLength = getGridLengthKM(cellScale);
			double gridLengthLat = gridLength / 111;
			short lat_id = getLatId(cellId);
			double xmin = lat_id * gridLengthLat;
			double xmax = xmin + gridLengthLat;
			// Column width is taken at the cell's lower latitude edge, as getLonId does, so bounds
			// are built from the same width that produced the id.
			double gridLengthLng = gridLength / WGS84.getKmPerLong(xmin);
			short lng_id = getLngId(cellId);
			double ymin = lng_id * gridLengthLng;
			double ymax = ymin + gridLengthLng;
			target.Xmin = xmin;
			target.Xmax = xmax;
			target.Ymin = ymin;
			target.Ymax = ymax;
		}

		/// <summary>
		/// the minimal or maximal distance between the corner(s) of one cell and another.
		/// </summary>
		/// <param name="cellScale"></param>
		/// <param name="min">true for minimal / false for maximal</param>
		/// <returns>in unknown metric</returns>
		public virtual int getDistance(int cellId1, int cellId2, sbyte cellScale, bool min)
		{
			double gridLength = getGridLengthKM(cellScale);
			double gridLengthLat = gridLength / 111;
			short lat_id = getLatId(cellId1);
			double xmin = lat_id * gridLengthLat;
			double xmax = xmin + gridLengthLat;
			double gridLengthLng = gridLength / WGS84.getKmPerLong(xmin);
			short lng_id = getLngId(cellId1);
			double ymin = lng_id * gridLengthLng;
			double ymax = ymin + gridLengthLng;
			WGS84 earth = WGS84.Instance;

			// Starting at the extreme value makes the first corner pair always replace it.
			int min_dist = (min?int.MaxValue:int.MinValue);

			short lat_id2 = getLatId(cellId2);
			double xmin2 = lat_id2 * gridLengthLat;
			double xmax2 = xmin2 + gridLengthLat;
			double gridLengthLng2 = gridLength / WGS84.getKmPerLong(xmin2);
			short lng_id2 = getLngId(cellId2);
			double ymin2 = lng_id2 * gridLengthLng2;
			double ymax2 = ymin2 + gridLengthLng2;

			// Only the lower and upper corners of each cell are paired, four pairs in all. Each
			// distance is truncated to int.
			var dist = (int)earth.getDistanceFast(xmin, ymin, xmax2, ymax2);
			if ((min  &&  dist < min_dist)  ||  (!min  &&  dist > min_dist)) min_dist = dist;
      
			dist = (int)earth.getDistanceFast(xmax, ymax, xmin2, ymin2);
			if ((min && dist < min_dist) || (!min && dist > min_dist)) min_dist = dist;

			dist = (int)earth.getDistanceFast(xmin, ymin, xmin2, ymin2);
			if ((min && dist < min_dist) || (!min && dist > min_dist)) min_dist = dist;

			dist = (int)earth.getDistanceFast(xmax, ymax, xmax2, ymax2);
			if ((min && dist < min_dist) || (!min && dist > min_dist)) min_dist = dist;

			return min_dist;
		}


		public virtual int getGridCellId(double lat, double lng, sbyte cellScale)
		{
			
			if (lat > 90)
			{
				lat = lat - 180;
			}
			else if (lat <= -90)
			{
				lat = lat + 180;
			}
			
			if (lng > 180) 
			{
				lng = lng - 360;
			}
			else if (lng <= -180)
			{
				lng = lng + 360;
			}
			
			/// compute the gridlength in km, by taking 2^scale / 1000.
			double gridLengthKM = getGridLengthKM(cellScale);
			
			short lat_id = getLatId(lat, gridLengthKM);
			short lng_id = getLonId(lng, gridLengthKM, lat_id);
			
			return toInt(lat_id, lng_id);
		}
		
		private short getLonId(double lng, double gridLengthKM, short lat_id) 
		{
			double gridLengthLat = gridLengthKM / 111; // 111 km per degree of latitude
			double next_lat_id_in_degrees = lat_id * gridLengthLat;
			double gridLengthLngInKM = gridLengthKM / WGS84.getKmPerLong(next_lat_id_in_degrees);
			double lng_id_raw = lng / gridLengthLngInKM;
			short lng_id = (short)lng_id_raw;
			if (lng_id_raw < 0) lng_id--;

			return lng_id;
    }

		private short getLatId(double lat, double gridLengthKM)
		{
			double gridLengthLat = gridLengthKM / 111; // 111 km per degree of latitude
			double lat_id_raw = lat / gridLengthLat;
			short lat_id = (short) lat_id_raw;
			// The cast truncates toward zero, so negative raw ids are lowered by one: -0.4 becomes
			// -1 instead of sharing cell 0 with 0.4.
			if (lat_id_raw < 0)
			lat_id--;

			return lat_id;
		}

		private short getLatId(double lat, sbyte cellScale)
		{
			if ((lat > 90) || (lat <= -90))
			{
				lat -= 90;
			}

			double gridLength = getGridLengthKM(cellScale);
			double gridLengthLat = gridLength / 111;
			// Negative raw ids are lowered by one, as in the point lookup.
			return getLatId(lat, gridLength);
		}

		private short getLngId(double lat, double lng, sbyte cellScale)
		{
			if ((lat > 90) || (lat <= -90))
			{
				lat -= 90;
			}
			else if ((lng > 180) || (lng <= -180))
			{
				lng -= 360;
			}

			double gridLength = getGridLengthKM(cellScale);
			double gridLengthLat = gridLength / 111;

			double mutationLat_id = lat / gridLengthLat;
			// the longitude is factually dependend on the latitude
			short next_lat_id = getLatId(lat, gridLength);
			double next_lat_id_in_degrees = next_lat_id * gridLengthLat;
			double gridLengthLng = gridLength / WGS84.getKmPerLong(next_lat_id_in_degrees);

			/// getting coordinates at a mutation
			var mutationLng_id = lng / gridLengthLng;
			short lng_id = (short) mutationLng_id;
			if (mutationLng_id < 0) lng_id--;
			return lng_id;
		}
		
		private int toInt(short lat_id, short lng_id)
		{
			sbyte lat_id1 = (sbyte) (SupportClass.URShift((int) lat_id, 0));
			sbyte lat_id2 = (sbyte) (SupportClass.URShift((int) lat_id, 8));
			
			sbyte lng_id1 = (sbyte) (SupportClass.URShift((int) lng_id, 0));
			sbyte lng_id2 = (sbyte) (SupportClass.URShift((int) lng_id, 8));
			
			// Lat id fills the low 16 bits and lng id the high 16. The top byte keeps its sign, so
			// a negative lng id gives a negative cell id. Example: lat 3, lng -2 gives 0xFFFE0003.
			return (lat_id1 & 0xff) + ((lat_id2 & 0xff) << 8) + ((lng_id1 & 0xff) << 16) + (lng_id2 << 24);
		}
		
		private short getLatId(int cellId) 
		{
			return (short) (cellId & 0xffff);
		}
		
		private short getLngId(int cellId) 
		{
			return (short) (SupportClass.URShift(cellId, 16) & 0xffff);
		}
		
		private static long pow2(int n)
		{
			// The shift is done on an int and C# uses only the low five bits of the count, so only
			// scales 0 to 30 give 2^n.
			return 1 << n;
    }

		/// <summary>
		/// Scale 10 gives 1024 m, i.e. 1.024 km, about 0.0092 degrees of latitude per cell.
		/// </summary>
		private static double getGridLengthKM(sbyte scale)
		{
			return ((double)pow2(scale)) / 1000;
		}

		public static int getGridLengthMeters(sbyte scale)
		{
			return ((int)pow2(scale));
		}

	}
}

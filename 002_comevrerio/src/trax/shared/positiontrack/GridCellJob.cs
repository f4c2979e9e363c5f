using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// Reports the position each time the device moves into another grid cell of the given scale
	/// (cells of 2^scale metres, see GridCellCalculator). The first fix always triggers.
	/// </summary>
	public class GridCellJob:PositionUpdateJob
	{
		virtual public sbyte Type
		{
			get
			{
				// Type code 5 marks this job kind.
				return 5;
			}
			
		}
		/// <summary>
		/// A new scale forgets the current cell, so the next fix triggers.
		/// </summary>
		virtual public sbyte Scale
		{
			get
			{
				return scale;
			}
			set
			{
				if (value != scale)
				{
					hasCell = false;
				}
				this.scale = value;
			}
		}
		virtual public GridCellCalculator Calc
		{
			get
			{
				return GridCellCalculator.Instance;
			}
			
		}
		/// <summary>
		/// Never triggers on time, so it reports the longest wait.
		/// </summary>
		virtual public long MinMillisToNextUpdate
		{
			get
			{
				return System.Int32.MaxValue;
			}
			
		}
		private sbyte scale;
		private int cellId;
		private bool hasCell;
		
		public GridCellJob()
		{
		}
		
		public override System.String ToString()
		{
			return "GridCellJob (type=" + Type + "), scale=" + scale;
		}
		
		/// <summary>
		/// Returns the lower (Xmin, Ymin) and upper (Xmax, Ymax) corner of the cell the fix moved
		/// into, or null while it stays in the same cell.
		/// </summary>
		public virtual Coord[] triggersUpdate(PositionUpdate update)
		{
			int id = Calc.getGridCellId(update.Position, scale);
			if (hasCell && id == cellId)
			{
				return null;
			}
			cellId = id;
			hasCell = true;
			Rectangle r = new Rectangle();
			Calc.getBounds(id, scale, r);
			return new Coord[]{new Coord(r.Xmin, r.Ymin), new Coord(r.Xmax, r.Ymax)};
		}
		
		PositionUpdate PositionChecker.triggersUpdate(PositionUpdate update)
		{
			if (triggersUpdate(update) == null)
			{
				return null;
			}
			PositionUpdate pu = update.clonePositionUpdate();
			pu.Cause = PositionUpdate.CAUSE_ZONE_ENTERED;
			return pu;
		}
		
		/// <summary>
		/// Metres from c to the nearest side of the current cell; 0 before the first fix or when c
		/// is already outside it.
		/// </summary>
		public virtual int getMinDistanceToNextUpdate(CoordinateReferenceSystem cr, Coord c)
		{
			if (!hasCell)
			{
				return 0;
			}
			Rectangle r = new Rectangle();
			Calc.getBounds(cellId, scale, r);
			double lat = System.Math.Min(c.X - r.Xmin, r.Xmax - c.X) * WGS84.KM_PER_LAT;
			double lng = System.Math.Min(c.Y - r.Ymin, r.Ymax - c.Y) * WGS84.getKmPerLong(c.X);
			double d = System.Math.Min(lat, lng) * 1000;
			return d > 0?(int) d:0;
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeGridCellJob(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readGridCellJob(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
	}
}

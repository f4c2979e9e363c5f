/*
 * A position update job of type 1 that defers every timing decision to a TimeChecker built from a
 * millisecond interval. Serialisation goes through Serialisor with a short-length trailer that
 * readers skip. The parameterless constructor leaves the checker null, so it must be supplied
 * through deserialisation or the TimeChecker setter before any delegating member or ToString is
 * used.
 */
using System;

namespace com.evrerio.trax.shared.positiontrack
{
	
	public class PeriodicJob:PositionUpdateJob, PositionChecker, NextUpdateEstimator, com.evrerio.trax.shared.io.Serialisable
	{
		virtual public sbyte Type
		{
			get
			{
				return 1;
			}
			
		}
		virtual public TimeChecker TimeChecker
		{
			get
			{
				return timeChecker;
			}
			set
			{
				this.timeChecker = value;
			}
		}
		/// <summary> returns the minimum time in millis that must pass between this and the next update.
		/// It only delegates to the internal time check object. 
		/// </summary>
		virtual public long MinMillisToNextUpdate
		{
			get
			{
				return timeChecker.MinMillisToNextUpdate;
			}
			
		}
		private TimeChecker timeChecker;
		

		/// <summary>
		/// For example, new PeriodicJob(5000) wraps a TimeChecker built from 5000 millis.
		/// </summary>
		public PeriodicJob(int millis):base()
		{
			timeChecker = new TimeChecker(millis);
		}

		/// <summary>
		/// timeChecker stays null here, and the delegating members throw NullReferenceException
		/// until it is set.
		/// </summary>
		public PeriodicJob():base()
		{
			
		}
		
		public override System.String ToString()
		{
			return "PeriodicJob (type=" + Type + "), millis=" + timeChecker.Millis;
		}
		
		public  virtual void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.writePeriodicJob(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public  virtual void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.readPeriodicJob(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public  virtual void  v1SkipAware()
		{
		}
		
		/// <summary>
		/// Whether an update fires, and what it returns, depends entirely on the TimeChecker.
		/// </summary>
		virtual public PositionUpdate triggersUpdate(PositionUpdate update)
		{
			return timeChecker.triggersUpdate(update);
		}
		
		/// <summary>
		/// Passes the reference system and coordinate through to the TimeChecker unchanged.
		/// </summary>
		virtual public int getMinDistanceToNextUpdate(com.evrerio.trax.shared.coordref.CoordinateReferenceSystem cr, com.evrerio.trax.shared.shape.Coord c)
		{
			return timeChecker.getMinDistanceToNextUpdate(cr, c);
		}
	}
}

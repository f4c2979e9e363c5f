/*
 * Extends the shared Serialisor with the binary wire format of the API messages: KNN, proximity,
 * range and range-trigger requests and responses, plus the synchronous status pair. Each
 * readAsynchronous/readSynchronous entry point reads a one-byte type code, builds the matching
 * message object and passes this serialisor to its deserialize. Codes not handled here go to the
 * base class, with the byte already consumed. The write methods emit the type code first through
 * inherited helpers and then the fields, while the read field methods start after it, so each read
 * must take fields in exactly the order its write produced them.
 */
namespace com.evrerio.trax.shared.api.io
{
	
	using Serialisor      = com.evrerio.trax.shared.io.Serialisor;
	using Util            = com.evrerio.trax.shared.io.Util;
	using KNNRequest      = com.evrerio.trax.shared.api.saps.asynch.KNNRequest;
	using KNNResponse     = com.evrerio.trax.shared.api.saps.asynch.KNNResponse;
	using ProximityObservation  = com.evrerio.trax.shared.api.saps.asynch.ProximityObservation;
	using ProximityObserved     = com.evrerio.trax.shared.api.saps.asynch.ProximityObserved;
	using ProximityRequest      = com.evrerio.trax.shared.api.saps.asynch.ProximityRequest;
	using ProximityResponse     = com.evrerio.trax.shared.api.saps.asynch.ProximityResponse;
	using RangeTriggerRequest   = com.evrerio.trax.shared.api.saps.asynch.RangeTriggerRequest;
	using RangeTriggerResponse  = com.evrerio.trax.shared.api.saps.asynch.RangeTriggerResponse;
	using RangeRequest      = com.evrerio.trax.shared.api.saps.synch.RangeRequest;
	using RangeRequestOptions  = com.evrerio.trax.shared.api.saps.synch.RangeRequestOptions;
	using RangeResponse     = com.evrerio.trax.shared.api.saps.synch.RangeResponse;
	using RangeResponseItem  = com.evrerio.trax.shared.api.saps.synch.RangeResponseItem;
	using SynchronousStatusRequest  = com.evrerio.trax.shared.api.saps.synch.SynchronousGeneralStatusRequest;
	using SynchronousStatusResponse  = com.evrerio.trax.shared.api.saps.synch.SynchronousGeneralStatusResponse;
	using PositionUpdate  = com.evrerio.trax.shared.positiontrack.PositionUpdate;
	using ZoneJob         = com.evrerio.trax.shared.positiontrack.ZoneJob;
	using AsynchronousRequest  = com.evrerio.trax.shared.saps.AsynchronousRequest;
	using AsynchronousResponse  = com.evrerio.trax.shared.saps.AsynchronousResponse;
	using SynchronousRequest  = com.evrerio.trax.shared.saps.SynchronousRequest;
	using SynchronousResponse  = com.evrerio.trax.shared.saps.SynchronousResponse;
	using Coord          = com.evrerio.trax.shared.shape.Coord;
	using GenericShape   = com.evrerio.trax.shared.shape.GenericShape;
	
	using BinaryReader = System.IO.BinaryReader;
	using BinaryWriter = System.IO.BinaryWriter;

	public class ApiSerialisor:Serialisor
	{
		
		/// <summary>
		/// Both streams go to the base, which exposes them as in_Renamed and out_Renamed; every
		/// method here reads from or writes to those two fields.
		/// </summary>
		protected internal ApiSerialisor(BinaryReader in_Renamed, BinaryWriter out_Renamed):base(in_Renamed, out_Renamed)
		{
		}

		override public AsynchronousRequest readAsynchronousRequest()
		{
			// The code is consumed before dispatch, matching the read field methods below, which
			// begin directly with the payload.
			sbyte type = Util.readByte(in_Renamed);
			AsynchronousRequest result = null;
			switch (type)
			{
				case 0:
					result = new ProximityRequest();
					break;
				
				case 6:
					result = new KNNRequest();
					break;
				
				case 13:
					result = new RangeTriggerRequest();
					break;
				
				default:
					// Any code other than 0, 6 or 13 is handed to the base together with the byte
					// already read, so the base decides from the passed value alone.
					return base.readAsynchronousRequest(type);
				
			}
			// Reached only for the three codes built above, because the default branch has already
			// returned.
			result.deserialize(this);
			return result;
		}

		override public AsynchronousResponse readAsynchronousResponse()
		{
			sbyte type = Util.readByte(in_Renamed);
			AsynchronousResponse result;
			switch (type)
			{
				
				// Codes 0 and 1 both decode to a ProximityResponse, and the payload is read the
				// same way for either.
				case 0: 
				case 1: 
					result = new ProximityResponse();
					break;
				
				case 6: 
					result = new KNNResponse();
					break;
				
				case 13: 
					result = new RangeTriggerResponse();
					break;
				
				default: 
					return base.readAsynchronousResponse(type);
				
			}
			result.deserialize(this);
			return result;
		}

		override public SynchronousRequest readSynchronousRequest()
		{
			sbyte type = Util.readByte(in_Renamed);
			SynchronousRequest result;
			switch (type)
			{
				
				// Only code 8 is decoded at this level; every other code goes to the base.
				case 8: 
					result = new RangeRequest();
					break;
				
				default: 
					return base.readSynchronousRequest(type);
				
			}
			result.deserialize(this);
			return result;
		}

		override public SynchronousResponse readSynchronousResponse()
		{
			sbyte type = Util.readByte(in_Renamed);
			SynchronousResponse result;
			switch (type)
			{
				
				case 8: 
					result = new RangeResponse();
					break;
				
				default: 
					return base.readSynchronousResponse(type);
				
			}
			result.deserialize(this);
			return result;
		}

		public virtual void  writeKNNRequest(KNNRequest req)
		{
			// The stream gets the asynchronous type code, the multi-target block, the MT string, K
			// and the tolerance; readKNNRequest reads the same sequence without the code.
			writeAsynchronousRequestType(req);
			writeMultiTarget(req);
			Util.writeByteLenString(out_Renamed, req.getMT());
			Util.writeInt(out_Renamed, req.K);
			Util.writeInt(out_Renamed, req.BorderlineTolerance);
		}

		public virtual void  readKNNRequest(KNNRequest req)
		{
			readMultiTarget(req);
			req.setMT(Util.readByteLenString(in_Renamed));
			req.K = Util.readInt(in_Renamed);
			req.BorderlineTolerance = Util.readInt(in_Renamed);
		}

		public virtual void  writeKNNResponse(KNNResponse res)
		{
			writeResponseType(res);
			// The four arrays are parallel, and each must hold at least ids.Length entries or the
			// indexing below throws IndexOutOfRangeException.
			System.String[] ids = res.getMTs();
			System.Int32[] distances = res.LastMeasuredDistances;
			System.Int32[] currentMin = res.CurrentMinDistances;
			System.Int32[] currentMax = res.CurrentMaxDistances;
			
			// The count goes out as a plain int; two ids give 2 followed by two records, each of
			// one string and three ints.
			int size = ids.Length;
			Util.writeInt(out_Renamed, size);
			for (int i = 0; i < size; i++)
			{
				Util.writeByteLenString(out_Renamed, ids[i]);
				Util.writeInt(out_Renamed, distances[i]);
				Util.writeInt(out_Renamed, currentMin[i]);
				Util.writeInt(out_Renamed, currentMax[i]);
			}
		}

		public virtual void  readKNNResponse(KNNResponse res)
		{
			// A count of zero leaves all four arrays empty, and a negative count is rejected
			// before any list is filled.
			int bla = readElementCount();
			System.Collections.ArrayList mts = new System.Collections.ArrayList();
			System.Collections.ArrayList lastMeasuredDistances = new System.Collections.ArrayList();
			System.Collections.ArrayList currentMinDistances = new System.Collections.ArrayList();
			System.Collections.ArrayList currentMaxDistances = new System.Collections.ArrayList();
			for (int i = 0; i < bla; i++)
			{
				mts.Add(Util.readByteLenString(in_Renamed));
				lastMeasuredDistances.Add(Util.readInt(in_Renamed));
				currentMinDistances.Add(Util.readInt(in_Renamed));
				currentMaxDistances.Add(Util.readInt(in_Renamed));
			}
			// ToArray with an element type builds typed arrays from the boxed values, which is
			// what makes the int[] casts hold.
			res.setMTs((System.String[]) mts.ToArray(typeof(System.String)));
			res.LastMeasuredDistances = (int[]) lastMeasuredDistances.ToArray(typeof(int));
			res.CurrentMinDistances = (int[]) currentMinDistances.ToArray(typeof(int));
			res.CurrentMaxDistances = (int[]) currentMaxDistances.ToArray(typeof(int));
		}

		/// <summary>
		/// Guards every list read in this class against a negative length; for example, -1 throws
		/// IOException "Invalid element count: -1".
		/// </summary>
		private int readElementCount()
		{
			int count = Util.readInt(in_Renamed);
			if (count < 0)
			{
				throw new System.IO.IOException("Invalid element count: " + count);
			}
			return count;
		}

		public virtual void  writeProximityObservation(ProximityObservation req)
		{
			// Written inside a ProximityRequest, so it carries no type code: MT1, MT2, three ints
			// for the distances and tolerance, then the trigger policy as one byte.
			Util.writeByteLenString(out_Renamed, req.getMT1());
			Util.writeByteLenString(out_Renamed, req.getMT2());
			Util.writeInt(out_Renamed, req.ProximityDistance);
			Util.writeInt(out_Renamed, req.SeparationDistance);
			Util.writeInt(out_Renamed, req.BorderlineTolerance);
			Util.writeByte(out_Renamed, req.TriggerPolicy);
		}

		public virtual void  readProximityObservation(ProximityObservation req)
		{
			req.setMT1(Util.readByteLenString(in_Renamed));
			req.setMT2(Util.readByteLenString(in_Renamed));
			req.ProximityDistance = Util.readInt(in_Renamed);
			req.SeparationDistance = Util.readInt(in_Renamed);
			req.BorderlineTolerance = Util.readInt(in_Renamed);
			req.TriggerPolicy = Util.readByte(in_Renamed);
		}

		public virtual void  readProximityRequest(ProximityRequest req)
		{
			int size = readElementCount();
			System.Collections.ArrayList observations = new System.Collections.ArrayList();
			for (int i = 0; i < size; i++)
			{
				// Each observation decodes itself through this serialisor, so the stream holds the
				// count followed by that many consecutive observation records.
				ProximityObservation observation = new ProximityObservation();
				observation.deserialize(this);
				observations.Add(observation);
			}
			req.Observations = (ProximityObservation[]) observations.ToArray(typeof(ProximityObservation));
		}

		public virtual void  writeProximityRequest(ProximityRequest req)
		{
			writeAsynchronousRequestType(req);
			ProximityObservation[] observations = req.Observations;
			int size = observations.Length;
			// The reader loops exactly this many times, so the count must equal the number of
			// records that follow.
			Util.writeInt(out_Renamed, size);
			for (int i = 0; i < size; i++)
			{
				observations[i].serialize(this);
			}
		}

		
		public virtual void  readProximityResponse(ProximityResponse req)
		{
			int size = readElementCount();
			System.Collections.ArrayList proxObs = new System.Collections.ArrayList();
			for (int i = 0; i < size; i++)
			{
				ProximityObserved po = new ProximityObserved();
				po.deserialize(this);
				proxObs.Add(po);
			}
			req.Responses = (ProximityObserved[]) proxObs.ToArray(typeof(ProximityObserved));
		}

		public virtual void  writeProximityResponse(ProximityResponse req)
		{
			writeResponseType(req);
			ProximityObserved[] proxObs = req.Responses;
			Util.writeInt(out_Renamed, proxObs.Length);
			for (int i = 0; i < proxObs.Length; i++)
			{
				proxObs[i].serialize(this);
			}
		}

		
		public virtual void  readProximityObserved(ProximityObserved req)
		{
			// The event byte comes first because it decides whether a distance follows.
			sbyte eventType = Util.readByte(in_Renamed);
			req.Event = eventType;
			req.setMT1(Util.readByteLenString(in_Renamed));
			req.setMT2(Util.readByteLenString(in_Renamed));

			// Event 2 carries no distance, giving a record of one byte and two strings; any other
			// event adds a four-byte int. For event 2, Distance keeps whatever value the object
			// already held.
			if (eventType != 2)
			{
				req.Distance = Util.readInt(in_Renamed);
			}
		}
		
		public virtual void  writeProximityObserved(ProximityObserved req)
		{
			sbyte eventType = req.Event;
			Util.writeByte(out_Renamed, eventType);
			Util.writeByteLenString(out_Renamed, req.getMT1());
			Util.writeByteLenString(out_Renamed, req.getMT2());
			// This must mirror the read side exactly, since writing a distance for event 2 would
			// shift every later field for the reader.
			if (eventType != 2)
			{
				Util.writeInt(out_Renamed, req.Distance);
			}
		}
		
		public virtual void  writeRangeRequest(RangeRequest req)
		{
			writeSynchronousRequestType(req);
			// Shape then options, the same order in which readRangeRequest decodes them.
			req.Shape.serialize(this);
			req.Options.serialize(this);
		}

		public virtual void  readRangeRequest(RangeRequest req)
		{
			GenericShape shape = new GenericShape();
			shape.deserialize(this);
			req.Shape = shape;
			RangeRequestOptions opts = new RangeRequestOptions();
			opts.deserialize(this);
			req.Options = opts;
		}

		
		public virtual void  readRangeRequestOptions(RangeRequestOptions options)
		{
			options.PositionType = Util.readByte(in_Renamed);
			options.SortFlag = Util.readByte(in_Renamed);
			// A sort position is always present in the stream, whatever the sort flag says.
			Coord pos = new Coord();
			pos.deserialize(this);
			options.SortPos = pos;
		}

		public virtual void  writeRangeRequestOptions(RangeRequestOptions options)
		{
			Util.writeByte(out_Renamed, options.PositionType);
			Util.writeByte(out_Renamed, options.SortFlag);
			// SortPos must be set before writing, because a null value throws
			// NullReferenceException here.
			options.SortPos.serialize(this);
		}

		public virtual void  writeRangeResponse(RangeResponse res)
		{
			writeResponseType(res);
			RangeResponseItem[] items = res.Items;
			int size = items.Length;
			// Item count as an int, then each item's own record with no type code.
			Util.writeInt(out_Renamed, size);
			for (int i = 0; i < size; i++)
			{
				items[i].serialize(this);
			}
		}

		public virtual void  readRangeResponse(RangeResponse res)
		{
			int count = readElementCount();
			System.Collections.ArrayList items = new System.Collections.ArrayList();
			for (int i = 0; i < count; i++)
			{
				RangeResponseItem item = new RangeResponseItem();
				item.deserialize(this);
				items.Add(item);
			}
			res.Items = (RangeResponseItem[]) items.ToArray(typeof(RangeResponseItem));
		}

		public virtual void  readRangeResponseItem(RangeResponseItem item)
		{
			item.setMT(Util.readByteLenString(in_Renamed));
			// The position type byte sits between the MT string and the position update.
			sbyte type = Util.readByte(in_Renamed);
			item.PositionType = type;
			PositionUpdate pos = new PositionUpdate();
			pos.deserialize(this);
			item.Position = pos;
		}

		public virtual void  writeRangeResponseItem(RangeResponseItem item)
		{
			Util.writeByteLenString(out_Renamed, item.getMT());
			Util.writeByte(out_Renamed, item.PositionType);
			item.Position.serialize(this);
		}

		public virtual void  writeRangeTriggerRequest(RangeTriggerRequest req)
		{
			// Only the job follows the type code; the read side must recover it through
			// readPositionUpdateJob.
			writeAsynchronousRequestType(req);
			req.Job.serialize(this);
		}

		public virtual void  readRangeTriggerRequest(RangeTriggerRequest req)
		{
			// The inherited reader returns a general job, and the cast throws InvalidCastException
			// if the stream held a job that is not a ZoneJob.
			req.Job = (ZoneJob) readPositionUpdateJob();
		}

		public virtual void  readRangeTriggerResponse(RangeTriggerResponse response)
		{
			// The position update precedes the MT string, mirroring writeRangeTriggerResponse.
			PositionUpdate pos = new PositionUpdate();
			pos.deserialize(this);
			response.PositionUpdate = pos;
			response.setMT(Util.readByteLenString(in_Renamed));
		}

		public virtual void  writeRangeTriggerResponse(RangeTriggerResponse response)
		{
			writeResponseType(response);
			response.PositionUpdate.serialize(this);
			Util.writeByteLenString(out_Renamed, response.getMT());
		}

		public virtual void  writeSynchronousStatusRequest(SynchronousStatusRequest request)
		{
			// The status request has no payload, so only its type code is written and
			// readSynchronousStatusRequest reads nothing.
			writeSynchronousRequestType(request);
		}

		public virtual void  readSynchronousStatusRequest(SynchronousStatusRequest request)
		{
		}

		/// <summary>
		/// Reads nothing, because the status response carries no fields in this format.
		/// </summary>
		public virtual void  readSynchronousStatusResponse(SynchronousStatusResponse response)
		{
		}

		public virtual void  writeSynchronousStatusResponse(SynchronousStatusResponse response)
		{
		}
	}
}

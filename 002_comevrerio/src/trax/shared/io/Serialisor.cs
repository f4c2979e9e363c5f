/*
 * Encodes and decodes the tracking protocol's requests, responses, positions, shapes, fields,
 * content deliveries and client analytics events as binary data, using one BinaryReader for input
 * and one BinaryWriter for output held in shared fields. Objects are given this serialisor through
 * serialize(this) or deserialize(this), and nested parts are handled by calling those methods on
 * child objects, so a message is written depth first through paired writeX and readX methods whose
 * byte order must match exactly. Polymorphic values start with a type byte that the writer emits
 * and a dispatcher such as readAsynchronousRequest, readPositionUpdateJob or readField consumes to
 * choose the concrete class, so the per-type readers start just after that byte. Lists are a count
 * followed by the elements, and optional parts are a boolean flag followed by the part only when
 * the flag is true.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using com.evrerio.trax.shared.analytics;
using com.evrerio.trax.shared.constants;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.saps.synch;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.io
{

	/// <seealso cref="Serialisable"/>
	/// <seealso cref="Field"/>
	/// <seealso cref="SAPS"/>
	public class Serialisor
	{
		/// <summary>
		/// Every writeX method writes through the out_Renamed field behind this property, so
		/// setting it redirects all later output; with a null writer only the read methods can be
		/// used.
		/// </summary>
		public virtual BinaryWriter Out
		{
			get
			{
				return this.out_Renamed;
			}

			set
			{
				this.out_Renamed = value;
			}

		}
		protected internal BinaryWriter out_Renamed;

		/// <summary>
		/// Every readX method reads through in_Renamed, so replacing the reader between calls
		/// continues decoding from the new stream; with a null reader the instance can only write.
		/// </summary>
		public virtual BinaryReader In
		{
			get
			{
				return this.in_Renamed;
			}

			set
			{
				this.in_Renamed = value;
			}

		}
		protected internal BinaryReader in_Renamed;

		/// <summary>
		/// Constructs a Serialisor given two streams (input and output).
		/// </summary>
		/// <param name="in_Renamed"> the BinaryReader where the messages will be deserialised.
		/// Can be <code>null</code>, which will lead only to write messages. </param>
		/// <param name="out_Renamed"> the BinaryWriter where the messages will be serialised.
		/// Can be <code>null</code>, which will lead only to read messages. </param>
		public Serialisor(BinaryReader in_Renamed, BinaryWriter out_Renamed)
		{
			// The fields are set through the virtual properties, so a subclass that overrides Out
			// or In already has its setters run during construction.
			Out = out_Renamed;
			In = in_Renamed;
		}


		/// <summary>
		/// Reads an <i>intLenBytes</i> from this serialisor. The bytes
		/// read are discarded. This is usefull in order to maintain
		/// the protocol oppen in case of problems reading descendant messages.
		/// </summary>
		public virtual void skipIntLenBytesOfNewerVersion()
		{
			// An intLenBytes block is an int length followed by that many bytes; discarding them
			// one at a time leaves the reader at the next item, e.g. a length of 3 consumes the
			// length and then three payload bytes.
			int length = Util.readInt(in_Renamed);
			for (int i = 0; i < length; i++)
			{
				Util.readByte(in_Renamed);
			}
		}

		/// <summary>
		/// Writes zero bytes with an <i>intLenBytes</i> construct.
		/// </summary>
		public virtual void writeZeroIntLenBytesForNewerVersion()
		{
			// A length of 0 with no payload, so a reader calling skipIntLenBytesOfNewerVersion
			// consumes only the length and stays aligned.
			Util.writeInt(out_Renamed, 0);
		}

		/// <summary>
		/// Reads an <i>byteLenBytes</i> from this serialisor. The bytes
		/// read are discarded. This is usefull in order to maintain
		/// the protocol oppen in case of problems reading descendant messages.
		/// </summary>
		public virtual void skipByteLenBytesOfNewerVersion()
		{
			// The length is a signed byte, so this form can skip 0 to 127 bytes; a negative length
			// makes the loop run zero times and nothing past the length byte is consumed.
			sbyte length = Util.readByte(in_Renamed);
			for (int i = 0; i < length; i++)
			{
				Util.readByte(in_Renamed);
			}
		}

		/// <summary>
		/// Writes zero bytes with an <i>byteLenBytes</i> construct.
		/// </summary>
		public virtual void writeZeroByteLenBytesForNewerVersion()
		{
			// Pairs with skipByteLenBytesOfNewerVersion: one zero length byte and no payload.
			Util.writeByte(out_Renamed, 0);
		}

		/// <summary>
		/// Reads a <i>shortLenBytes</i> from this serialisor. The bytes
		/// read are discarded. This is usefull in order to maintain
		/// the protocol oppen in case of problems reading descendant messages.
		/// </summary>
		public virtual void skipShortLenBytesOfNewerVersion()
		{
			// Same shape as the int form but with a signed short length, so up to 32767 bytes can
			// be skipped; a negative length skips nothing.
			short length = Util.readShort(in_Renamed);
			for (int i = 0; i < length; i++)
			{
				Util.readByte(in_Renamed);
			}
		}

		/// <summary>
		/// Writes zero bytes with an <i>shortLenBytes</i> construct.
		/// </summary>
		public virtual void writeZeroShortLenBytesForNewerVersion()
		{
			Util.writeShort(out_Renamed, 0); // Length is 0. Not even bytes.
		}

		/// <summary>
		/// Builds a write-only Serialisor over a MemoryStream with a null reader, so the source's
		/// serialize must only write; the buffered bytes are then returned converted to a signed
		/// byte array.
		/// </summary>
		public static sbyte[] serializableAsBytes(Serialisable source)
		{
			MemoryStream bar = new MemoryStream();
			BinaryWriter baros = new BinaryWriter(bar);
			Serialisor serialisor = new Serialisor(null, baros);
			source.serialize(serialisor);
			return SupportClass.ToSByteArray(bar.ToArray());
		}

		/// <summary>
		/// Writes the given PeriodicJob.
		/// </summary>
		public virtual void writePeriodicJob(PeriodicJob m)
		{
			// Job writers emit the job type byte before their payload; readPositionUpdateJob reads
			// that byte to choose the subclass, which is why readPeriodicJob and the other job
			// readers start at the payload.
			writeMonitorJobType(m);
			(m.TimeChecker).serialize(this);
		}

		/// <summary>
		/// A fresh TimeChecker is filled first and assigned only after it has been read, so if
		/// deserialize throws the job keeps its previous checker.
		/// </summary>
		public virtual void readPeriodicJob(PeriodicJob m)
		{
			TimeChecker timeChecker = new TimeChecker();
			timeChecker.deserialize(this);
			m.TimeChecker = timeChecker;
		}

		public virtual void writeTimeChecker(TimeChecker m)
		{
			// A TimeChecker is only its Millis value as one int; readTimeChecker reads it back the
			// same way.
			Util.writeInt(out_Renamed, m.Millis);
		}

		public virtual void readTimeChecker(TimeChecker m)
		{
			m.Millis = Util.readInt(in_Renamed);
		}

		public virtual void writeGridCellJob(GridCellJob m)
		{
			writeMonitorJobType(m);
			Util.writeByte(out_Renamed, m.Scale);
		}

		public virtual void readGridCellJob(GridCellJob m)
		{
			// After the type byte, a grid cell job carries only its scale byte.
			m.Scale = Util.readByte(in_Renamed);
		}

		public virtual void writeDistanceJob(DistanceJob m)
		{
			writeMonitorJobType(m);
			(m.DistanceChecker).serialize(this);
		}

		public virtual void readDistanceJob(DistanceJob m)
		{
			DistanceChecker distanceChecker = new DistanceChecker();
			distanceChecker.deserialize(this);
			m.DistanceChecker = distanceChecker;
		}

		public virtual void readDistanceChecker(DistanceChecker m)
		{
			m.Distance = Util.readInt(in_Renamed);
		}

		public virtual void writeDistanceChecker(DistanceChecker m)
		{
			Util.writeInt(out_Renamed, m.Distance);
		}

		/// <returns> the PositionUpdateJob read. </returns>
		/// <exception cref="SystemException"> if the Monitor Job was of an unknown type. </exception>
		public virtual PositionUpdateJob readPositionUpdateJob()
		{
			PositionUpdateJob m;
			// The type byte picks the job class: 1 gives PeriodicJob, 2 DistanceJob, 4 ZoneJob and
			// 5 GridCellJob; any other value, 3 included, throws before any payload is read,
			// leaving the reader just past the type byte.
			sbyte type = Util.readByte(in_Renamed);
			switch (type)
			{
				case 1:
					m = new PeriodicJob();
					break;
				case 2:
					m = new DistanceJob();
					break;
				case 5:
					m = new GridCellJob();
					break;
				case 4:
					m = new ZoneJob();
					break;
				default:
					throw new System.SystemException("Unrecognized type of Monitor Job: " + type);
			}
			// The new job reads its own payload here; the type byte has already been consumed and
			// is not read again.
			m.deserialize(this);
			return m;
		}

		public virtual void writeMonitorJobType(PositionUpdateJob m)
		{
			// The Type written here must be one of the values readPositionUpdateJob accepts, or
			// decoding on the other side throws.
			Util.writeByte(out_Renamed, m.Type);
		}

		public virtual void writeZoneJob(ZoneJob m)
		{
			writeMonitorJobType(m);
			(m.ZoneTrigger).serialize(this);
			// Mode and trigger policy bytes come after the whole trigger, so readZoneJob has to
			// finish reading the trigger before it reads them.
			Util.writeByte(out_Renamed, m.Mode);
			Util.writeByte(out_Renamed, m.TriggerPolicy);
		}

		public virtual void readZoneJob(ZoneJob m)
		{
			// The reader always builds a GenericZoneTrigger, so whatever trigger was written must
			// use the writeGenericZoneTrigger layout of two flagged shapes.
			GenericZoneTrigger t = new GenericZoneTrigger();
			t.deserialize(this);
			m.ZoneTrigger = t;
			m.Mode = Util.readByte(in_Renamed);
			m.TriggerPolicy = Util.readByte(in_Renamed);
		}

		public virtual void writeCoord(Coord c)
		{
			// X and Y are written as doubles and Z as a float, in that order; readCoord reads the
			// same three values in the same sequence.
			Util.writeDouble(out_Renamed, c.X);
			Util.writeDouble(out_Renamed, c.Y);
			Util.writeFloat(out_Renamed, c.Z);
		}

		public virtual void readCoord(Coord c)
		{
			c.X = Util.readDouble(in_Renamed);
			c.Y = Util.readDouble(in_Renamed);
			c.Z = Util.readFloat(in_Renamed);
		}

		public virtual void writePositionUpdate(PositionUpdate up)
		{
			// An invalid update is only the false flag; position, positioning method, reference
			// system, time and additional info are left out entirely.
			bool valid = up.Valid;
			Util.writeBoolean(out_Renamed, valid);
			if (valid)
			{
				(up.Position).serialize(this);
				Util.writeByte(out_Renamed, up.PositioningMethod);
				Util.writeByte(out_Renamed, up.CoordinateReferenceSystemId);
				// The time goes as seconds since 1970.
				Util.writeInt(out_Renamed, (int)((up.Time.Ticks - 621355968000000000L) / 10000000));
				// Additional info is optional: a true flag followed by the field list, or only a
				// false flag when it is null.
				FieldList aux = up.AdditionalInfo;
				if (aux != null)
				{
					Util.writeBoolean(out_Renamed, true);
					aux.serialize(this);
				}
				else
				{
					Util.writeBoolean(out_Renamed, false);
				}
			}
		}

		public virtual void readPositionUpdate(PositionUpdate up)
		{
			// When the flag is false nothing more is read and the update's other properties keep
			// whatever values they held; Valid is assigned last on both paths.
			bool valid = Util.readBoolean(in_Renamed);

			if (valid)
			{
				Coord c = new Coord();
				c.deserialize(this);
				up.Position = c;
				up.PositioningMethod = Util.readByte(in_Renamed);
				up.CoordinateReferenceSystemId = Util.readByte(in_Renamed);
				// Reverses the write: seconds times 10,000,000 plus the epoch tick count, e.g. 100
				// becomes epoch ticks plus 1,000,000,000. Casting to long before multiplying keeps
				// the product from overflowing int arithmetic.
				long ticks = (long)Util.readInt(in_Renamed) * 10000000 + 621355968000000000L;
				up.Time = new DateTime(ticks);
				bool aux = Util.readBoolean(in_Renamed);
				if (aux)
				{
					FieldList f = new FieldList();
					f.deserialize(this);
					up.AdditionalInfo = f;
				}
			}
			up.Valid = valid;
		}

		/// <summary>
		/// Reads from this serialisor an PositionUpdateRequest object.
		/// </summary>
		public virtual void readPositionUpdateRequest(PositionUpdateRequest req)
		{
			// Starts after the request type byte, which readAsynchronousRequest has already
			// consumed; the target string follows, then the job, whose own type byte
			// readPositionUpdateJob reads.
			readSingleTarget(req);
			PositionUpdateJob m = readPositionUpdateJob();
			req.Job = m;
		}

		/// <summary>
		/// Writes to this serialisor a PositionUpdateRequest object.
		/// </summary>
		public virtual void writePositionUpdateRequest(PositionUpdateRequest req)
		{
			// Order on the wire is request type, target, job; the job writes its own type byte
			// through writeMonitorJobType.
			writeAsynchronousRequestType(req);
			writeSingleTarget(req);
			req.Job.serialize(this);
		}

		/// <seealso cref="#writeSingleTarget(SingleTarget)"/>
		protected internal virtual void readSingleTarget(SingleTarget req)
		{
			// A single target is one byte-length string, the counterpart of writeSingleTarget.
			req.setMT(Util.readByteLenString(in_Renamed));
		}

		/// <seealso cref="#readSingleTarget(SingleTarget)"/>
		protected internal virtual void writeSingleTarget(SingleTarget req)
		{
			Util.writeByteLenString(out_Renamed, req.getMT());
		}

		private static void checkLength(int length)
		{
			// Guards every int-counted list reader: a negative count throws instead of quietly
			// producing an empty array, because the for loops would otherwise not run at all. A
			// count of 0 passes and yields an empty array.
			if (length < 0)
			{
				throw new System.SystemException("The length read is negative: " + length);
			}
		}

		/// <seealso cref="#writeMultiTarget(MultiTarget)"/>
		protected internal virtual void readMultiTarget(MultiTarget req)
		{
			// An int count, then each target as a byte-length string; the ArrayList collects them
			// and ToArray(typeof(String)) yields a typed string array, which is empty, not null,
			// for a count of 0.
			int length = Util.readInt(in_Renamed);
			checkLength(length);
			ArrayList mts = new ArrayList();
			for (int i = 0; i < length; i++)
			{
				mts.Add(Util.readByteLenString(in_Renamed));
			}
			req.setMTs((String[]) mts.ToArray(typeof(String)));
		}

		/// <seealso cref="#readMultiTarget(MultiTarget)"/>
		protected internal virtual void writeMultiTarget(MultiTarget req)
		{
			// There is no null branch here, unlike writeSerialisables, so getMTs must return an
			// array, possibly empty.
			String[] mts = req.getMTs();
			int length = mts.Length;
			Util.writeInt(out_Renamed, length);
			for (int i = 0; i < length; i++)
			{
				Util.writeByteLenString(out_Renamed, mts[i]);
			}
		}

		/// <summary>
		/// Writes the request type info. This allow to
		/// read the message in deserialising future instances of
		/// this request object.
		/// </summary>
		protected internal virtual void writeAsynchronousRequestType(AsynchronousRequest m)
		{
			// One type byte that readAsynchronousRequest reads to choose the request class before
			// the rest of the request is read.
			Util.writeByte(out_Renamed, m.RequestType);
		}

		// FIELDS

		/// <summary>
		/// Reads a <i>shortLen-Field</i> construct and
		/// stores it in a target object.
		/// </summary>
		public virtual void readFieldList(FieldList target)
		{
			// The count is a signed short, so a list holds at most 32767 fields; each entry goes
			// through readField(), which reads the field's type byte and creates the matching
			// field class.
			short length = Util.readShort(in_Renamed);
			if (length < 0)
			{
				throw new System.SystemException("The size of the fieldlist is negative: " + length);
			}
			Field[] fieldList = new Field[length];
			for (int i = 0; i < length; i++)
			{
				fieldList[i] = readField();
			}
			target.Fields = fieldList;
		}

		/// <summary>
		/// Writes a <i>shortLen-Field</i> construct from a source object.
		/// </summary>
		public virtual void writeFieldList(FieldList target)
		{
			Field[] fieldList = target.Fields;
			// Null slots are counted out first so the short count equals the number of fields
			// actually written; e.g. [A, null, B] writes a count of 2 followed by A and B, and the
			// reader gets a two-element array with no gaps.
			short l = 0;
			for (int i = 0; i < fieldList.Length; i++)
			{
				if (fieldList[i] != null)
				{
					l++;
				}
			}
			Util.writeShort(out_Renamed, l);
			for (int i = 0; i < fieldList.Length; i++)
			{
				if (fieldList[i] != null)
				{
					fieldList[i].serialize(this);
				}
			}
		}

		// SYNCHRONOUS REQUESTS

		/// <summary>
		/// Reads a PollingResponse from this serialisor.
		/// </summary>
		public virtual void readPollingResponse(PollingResponse req)
		{
			// An int count of position updates, each read by a newly created PositionUpdate, so an
			// invalid update still takes its slot in the array.
			int length = Util.readInt(in_Renamed);
			checkLength(length);
			ArrayList positionUpdates = new ArrayList();
			for (int i = 0; i < length; i++)
			{
				PositionUpdate positionUpdate = new PositionUpdate();
				positionUpdate.deserialize(this);
				positionUpdates.Add(positionUpdate);
			}
			req.PositionUpdates = (PositionUpdate[]) positionUpdates.ToArray(typeof(PositionUpdate));
		}

		/// <summary>
		/// Writes a PollingResponse through this serialisor.
		/// </summary>
		public virtual void writePollingResponse(PollingResponse req)
		{
			// The response type byte comes first for readSynchronousResponse; PositionUpdates must
			// be an array, since its Length is read without a null check.
			writeResponseType(req);
			PositionUpdate[] positionUpdates = req.PositionUpdates;
			int l = positionUpdates.Length;
			Util.writeInt(out_Renamed, l);
			for (int i = 0; i < l; i++)
			{
				positionUpdates[i].serialize(this);
			}
		}

		/// <seealso cref="#writePollingRequest(PollingRequest)"/>
		public virtual void readPollingRequest(PollingRequest req)
		{
			// After the type byte, a polling request body is only the multi-target list.
			readMultiTarget(req);
		}

		/// <seealso cref="#readPollingRequest(PollingRequest)"/>
		public virtual void writePollingRequest(PollingRequest req)
		{
			writeSynchronousRequestType(req);
			writeMultiTarget(req);
		}

		/// <summary>
		/// Writes the request type info. This allow to
		/// read the message in deserialising future instances of
		/// this request object.
		/// </summary>
		protected internal virtual void writeSynchronousRequestType(SynchronousRequest req)
		{
			Util.writeByte(out_Renamed, req.RequestType);
		}

		/// <returns> the request contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of request is unrecognized.
		/// </exception>
		public virtual AsynchronousRequest readAsynchronousRequest()
		{
			// Reads the type byte and delegates; the overload that takes the byte serves callers
			// that have already read it.
			return readAsynchronousRequest(Util.readByte(in_Renamed));
		}

		/// <returns> the request contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of request is unrecognized.
		/// </exception>
		protected internal virtual AsynchronousRequest readAsynchronousRequest(sbyte info)
		{
			AsynchronousRequest req = null;
			// Type bytes are unique only within one family: 4 is PositionUpdateRequest here but
			// PollingRequest in readSynchronousRequest and a response class in the response
			// readers, so the caller must already know which family comes next.
			switch (info)
			{
				case 4:
					req = new PositionUpdateRequest();
					break;
				case 15:
					req = new NamedStatusRequest();
					break;
				case 16:
					req = new UnnamedStatusRequest();
					break;
				default:
					throw new System.SystemException("Unrecognized type of AsynchronousRequest: " + info);
			}
			// The request reads its own body here; the readX methods in this class for these
			// request types all start right after the type byte.
			req.deserialize(this);
			return req;
		}

		/// <returns> the response contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of response is unrecognized.
		/// </exception>
		public virtual AsynchronousResponse readAsynchronousResponse()
		{
			return readAsynchronousResponse(Util.readByte(in_Renamed));
		}

		/// <returns> the response contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of response is unrecognized.
		/// </exception>
		protected internal virtual AsynchronousResponse readAsynchronousResponse(sbyte info)
		{
			AsynchronousResponse res;
			// Asynchronous responses recognise only 4 for PositionUpdateResponse and 15 for
			// StatusResponse; anything else throws with the unknown value in the message.
			switch (info)
			{
				case 4:
					res = new PositionUpdateResponse();
					break;
				case 15:
					res = new StatusResponse();
					break;
				default:
					throw new System.SystemException("Unrecognized type of Response: " + info);
			}
			res.deserialize(this);
			return res;
		}

		/// <returns> the request contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of request is unrecognized.
		/// </exception>
		public virtual SynchronousRequest readSynchronousRequest()
		{
			return readSynchronousRequest(Util.readByte(in_Renamed));
		}

		/// <returns> the request contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of request is unrecognized.
		/// </exception>
		protected internal virtual SynchronousRequest readSynchronousRequest(sbyte info)
		{
			SynchronousRequest req;
			// Synchronous requests recognise 4 for PollingRequest and 7 for NotificationRequest;
			// the type byte has already been consumed when the chosen request deserialises.
			switch (info)
			{
				case 4:
					req = new PollingRequest();
					break;
				case 7:
					req = new NotificationRequest();
					break;
				default:
					throw new System.SystemException("Unrecognized type of SynchronousRequest: " + info);
			}
			req.deserialize(this);
			return req;
		}

		/// <returns> the response contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of response is unrecognized.
		/// </exception>
		public virtual SynchronousResponse readSynchronousResponse()
		{
			return readSynchronousResponse(Util.readByte(in_Renamed));
		}

		/// <returns> the response contained in this serialiser. </returns>
		/// <exception cref="SystemException"> if the type of response is unrecognized.
		/// </exception>
		protected internal virtual SynchronousResponse readSynchronousResponse(sbyte info)
		{
			SynchronousResponse res;
			// Synchronous responses recognise 4 for PollingResponse and 7 for
			// NotificationResponse; any other byte throws before the body is touched.
			switch (info)
			{
				case 4:
					res = new PollingResponse();
					break;
				case 7:
					res = new NotificationResponse();
					break;
				default:
					throw new System.SystemException("Unrecognized type of Response: " + info);
			}
			res.deserialize(this);
			return res;
		}

		/// <summary>
		/// Writes the response type info. This allow to
		/// read the message in deserialising future instances of
		/// this request object.
		/// </summary>
		protected internal virtual void writeResponseType(Response m)
		{
			// The response type byte is read by readAsynchronousResponse or
			// readSynchronousResponse, which is why the response readers here start after it.
			Util.writeByte(out_Renamed, m.ResponseType);
		}

		public virtual void readPositionUpdateResponse(PositionUpdateResponse req)
		{
			// After the type byte the body is one PositionUpdate, which can be the lone false flag
			// when invalid.
			PositionUpdate positionUpdate = new PositionUpdate();
			positionUpdate.deserialize(this);
			req.PositionUpdate = positionUpdate;
		}

		public virtual void writePositionUpdateResponse(PositionUpdateResponse req)
		{
			writeResponseType(req);
			(req.PositionUpdate).serialize(this);
		}

		/// <summary>
		/// Reads the AsynchronousRequest details.
		/// </summary>
		/// <seealso cref="#writeAsynchronousRequestDetails(AsynchronousRequest)"/>
		public virtual void readAsynchronousRequestDetails(AsynchronousRequest req)
		{
			// HandleId precedes Id, both int-length strings, matching the order of
			// writeAsynchronousRequestDetails.
			req.HandleId = Util.readIntLenString(in_Renamed);
			req.Id = Util.readIntLenString(in_Renamed);
		}

		/// <summary>
		/// Writes the AsynchronousRequest details.
		/// </summary>
		/// <seealso cref="#readAsynchronousRequestDetails(AsynchronousRequest)"/>
		public virtual void writeAsynchronousRequestDetails(AsynchronousRequest req)
		{
			Util.writeIntLenString(out_Renamed, req.HandleId);
			Util.writeIntLenString(out_Renamed, req.Id);
		}

		public virtual void readSingleTargetNotificationRequest(SingleTargetNotificationRequest request)
		{
			// Only handler values 2 and 3 carry an intermediate message before Msg; the writer
			// tests the same two values, and changing one side alone would shift every later byte.
			sbyte nextHandler = Util.readByte(in_Renamed);
			request.NextHandler = nextHandler;
			if (nextHandler == 2 || nextHandler == 3)
			{
				request.IntermediateHandleMsg = Util.readBytes(in_Renamed);
			}
			request.Msg = Util.readBytes(in_Renamed);
		}

		public virtual void writeSingleTargetNotificationRequest(SingleTargetNotificationRequest request)
		{
			// The same 2-or-3 test as the reader decides whether the intermediate message is
			// written ahead of Msg.
			sbyte nextHandleResponse = request.NextHandler;
			Util.writeByte(out_Renamed, nextHandleResponse);
			if (nextHandleResponse == 2 || nextHandleResponse == 3)
			{
				Util.writeBytes(out_Renamed, request.IntermediateHandlerMsg);
			}
			Util.writeBytes(out_Renamed, request.Msg);
		}

		/// <seealso cref="#writeNotificationRequest(NotificationRequest)"/>
		public virtual void readNotificationRequest(NotificationRequest req)
		{
			// After the type byte: the target list, one notification body for all targets, then
			// the ack flag byte, in the same order as writeNotificationRequest.
			readMultiTarget(req);
			SingleTargetNotificationRequest n = new SingleTargetNotificationRequest();
			n.deserialize(this);
			req.Msg = n;
			req.AckFlag = Util.readByte(in_Renamed);
		}

		/// <seealso cref="#readNotificationRequest(NotificationRequest)"/>
		public virtual void writeNotificationRequest(NotificationRequest req)
		{
			writeSynchronousRequestType(req);
			writeMultiTarget(req);
			req.Msg.serialize(this);
			Util.writeByte(out_Renamed, req.AckFlag);
		}

		public virtual void readSingleTargetNotificationResponse(SingleTargetNotificationResponse request)
		{
			// Response bytes follow only when the status equals CLIENT_NOTIFICATION_DELIVERED; any
			// other status is just the one byte.
			request.DeliveryStatus = Util.readByte(in_Renamed);
			//If Delivered the advice is code plus response in the next frame
			if (request.DeliveryStatus == Constants.CLIENT_NOTIFICATION_DELIVERED)
			{
				request.ResponseMessage = Util.readBytes(in_Renamed);
			}
		}

		public virtual void writeSingleTargetNotificationResponse(SingleTargetNotificationResponse request)
		{
			Util.writeByte(out_Renamed, request.DeliveryStatus);
			//If Delivered the advice is code plus response in the next frame
			if (request.DeliveryStatus == Constants.CLIENT_NOTIFICATION_DELIVERED)
			{
				Util.writeBytes(out_Renamed, request.ResponseMessage);
			}
		}

		public virtual void readNotificationResponse(NotificationResponse res)
		{
			// When the flag is false, Responses is left as it was rather than set to an empty
			// array; when true, an int count and that many single-target responses follow.
			bool isResponseData = Util.readBoolean(in_Renamed);
			if (isResponseData)
			{
				int n = Util.readInt(in_Renamed);
				checkLength(n);
				ArrayList responses = new ArrayList();
				for (int i = 0; i < n; i++)
				{
					SingleTargetNotificationResponse response = new SingleTargetNotificationResponse();
					response.deserialize(this);
					responses.Add(response);
				}
				res.Responses = (SingleTargetNotificationResponse[]) responses.ToArray(typeof(SingleTargetNotificationResponse));
			}
		}

		public virtual void writeNotificationResponse(NotificationResponse res)
		{
			writeResponseType(res);
			// Only a null Responses is written as false; an empty array writes true followed by a
			// count of 0.
			bool isResponseData = !(res.Responses == null);
			Util.writeBoolean(out_Renamed, isResponseData);
			if (isResponseData)
			{
				SingleTargetNotificationResponse[] responses = res.Responses;
				int l = responses.Length;
				Util.writeInt(out_Renamed, l);
				for (int i = 0; i < l; i++)
				{
					responses[i].serialize(this);
				}
			}
		}

		public virtual void readStatusResponse(StatusResponse res)
		{
			// Targets come first, then an int count of event type bytes; the ArrayList holds boxed
			// sbytes, which ToArray(typeof(sbyte)) turns into an sbyte array.
			readMultiTarget(res);
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList eventTypes = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				eventTypes.Add(Util.readByte(in_Renamed));
			}
			res.Events = (sbyte[]) eventTypes.ToArray(typeof(sbyte));
		}

		public virtual void writeStatusResponse(StatusResponse res)
		{
			writeResponseType(res);
			writeMultiTarget(res);
			sbyte[] eventTypes = res.Events;
			int l = eventTypes.Length;
			Util.writeInt(out_Renamed, l);
			for (int i = 0; i < l; i++)
			{
				Util.writeByte(out_Renamed, eventTypes[i]);
			}
		}

		public virtual void readNamedStatusRequest(NamedStatusRequest request)
		{
			readMultiTarget(request);
			// After the targets, one boolean says whether the initial status should be reported.
			request.ReportInitialStatus = Util.readBoolean(in_Renamed);
		}

		public virtual void writeNamedStatusRequest(NamedStatusRequest request)
		{
			writeAsynchronousRequestType(request);
			writeMultiTarget(request);
			Util.writeBoolean(out_Renamed, request.ReportInitialStatus);
		}

		/// <seealso cref="#readUnnamedStatusRequest(UnnamedStatusRequest)"/>
		public virtual void writeUnnamedStatusRequest(UnnamedStatusRequest request)
		{
			// Only the type byte is written, which is why readUnnamedStatusRequest reads nothing.
			writeAsynchronousRequestType(request);
		}

		/// <seealso cref="#writeUnnamedStatusRequest(UnnamedStatusRequest)"/>
		public virtual void readUnnamedStatusRequest(UnnamedStatusRequest request)
		{
		}

		// Shape
		public virtual void readCircle(Circle circle)
		{
			// A circle is its centre Coord followed by the radius as an int.
			Coord c = new Coord();
			c.deserialize(this);
			circle.Center = c;
			circle.Radius = Util.readInt(in_Renamed);
		}

		public virtual void writeCircle(Circle circle)
		{
			(circle.Center).serialize(this);
			Util.writeInt(out_Renamed, circle.Radius);
		}

		public virtual void readPolygon(Polygon area)
		{
			// An int count of vertices, each a full Coord; a count of 0 yields an empty Coords
			// array.
			int length = Util.readInt(in_Renamed);
			checkLength(length);
			ArrayList vertices = new ArrayList();
			for (int i = 0; i < length; i++)
			{
				Coord Coord = new Coord();
				Coord.deserialize(this);
				vertices.Add(Coord);
			}
			area.Coords = (Coord[]) vertices.ToArray(typeof(Coord));
		}

		public virtual void writePolygon(Polygon area)
		{
			Coord[] vertices = area.Coords;
			int l = vertices.Length;
			Util.writeInt(out_Renamed, l);
			for (int i = 0; i < l; i++)
			{
				vertices[i].serialize(this);
			}
		}

		/// <summary>
		/// Six counted lists in fixed order: included then excluded circles, included then excluded
		/// polygons, included then excluded strings; readGenericShape reads the same order, and a
		/// null list is written as count 0, so it reads back as an empty array.
		/// </summary>
		public virtual void writeGenericShape(GenericShape shape)
		{
			writeSerialisables(shape.IncludedCircles); //intLenSerialisables
			writeSerialisables(shape.ExcludedCircles);
			writeSerialisables(shape.IncludedPolygons);
			writeSerialisables(shape.ExcludedPolygons);
			writeIntLenStrings(shape.IncludedStrings);
			writeIntLenStrings(shape.ExcludedStrings);
		}

		public virtual void readGenericShape(GenericShape shape)
		{
			// Readers create concrete Circle and Polygon objects, so the arrays written must hold
			// elements whose serialize follows writeCircle and writePolygon.
			shape.IncludedCircles = readCircles();
			shape.ExcludedCircles = readCircles();
			shape.IncludedPolygons = readPolygons();
			shape.ExcludedPolygons = readPolygons();
			shape.IncludedStrings = readIntLenStrings();
			shape.ExcludedStrings = readIntLenStrings();
		}

		public virtual void writeSerialisables(Serialisable[] sers)
		{
			// Null and empty both write a count of 0, so the reader cannot tell them apart; each
			// element writes itself, and there is no marker for a null element.
			if (sers == null)
			{
				Util.writeInt(out_Renamed, 0);
			}
			else
			{
				Util.writeInt(out_Renamed, sers.Length);
				for (int i = 0; i < sers.Length; i++)
				{
					sers[i].serialize(this);
				}
			}
		}

		/// <summary>
		/// Shares the int count and checkLength pattern of the other list readers, building a
		/// Circle for each entry.
		/// </summary>
		private Circle[] readCircles()
		{
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList includedCircles = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				Circle circle = new Circle();
				circle.deserialize(this);
				includedCircles.Add(circle);
			}
			return (Circle[]) includedCircles.ToArray(typeof(Circle));
		}

		private Polygon[] readPolygons()
		{
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList includedPolygons = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				Polygon polygon = new Polygon();
				polygon.deserialize(this);
				includedPolygons.Add(polygon);
			}
			return (Polygon[]) includedPolygons.ToArray(typeof(Polygon));
		}

		/// <summary>
		/// An int count, then each string with its own int length prefix.
		/// </summary>
		private String[] readIntLenStrings()
		{
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList includedStrings = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				includedStrings.Add(Util.readIntLenString(in_Renamed));
			}
			return (String[]) includedStrings.ToArray(typeof(String));
		}

		private void writeIntLenStrings(String[] sers)
		{
			if (sers == null)
			{
				Util.writeInt(out_Renamed, 0);
			}
			else
			{
				Util.writeInt(out_Renamed, sers.Length);
				for (int i = 0; i < sers.Length; i++)
				{
					Util.writeIntLenString(out_Renamed, sers[i]);
				}
			}
		}

		/// <summary>
		/// Shorts are boxed into the ArrayList and ToArray(typeof(short)) turns them into a short
		/// array; readShortArrayField uses this.
		/// </summary>
		private short[] readIntLenShorts()
		{
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList includedStrings = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				includedStrings.Add(Util.readShort(in_Renamed));
			}
			return (short[]) includedStrings.ToArray(typeof(short));
		}

		private void writeIntLenShorts(short[] sers)
		{
			if (sers == null)
			{
				Util.writeInt(out_Renamed, 0);
			}
			else
			{
				Util.writeInt(out_Renamed, sers.Length);
				for (int i = 0; i < sers.Length; i++)
				{
					Util.writeShort(out_Renamed, sers[i]);
				}
			}
		}

		/// <summary>
		/// Counterpart of writeIntLenDoubles: int count then doubles, with a null array on the
		/// writing side reading back as empty.
		/// </summary>
		public virtual double[] readIntLenDoubles()
		{
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList includedStrings = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				includedStrings.Add(Util.readDouble(in_Renamed));
			}
			return (double[]) includedStrings.ToArray(typeof(double));
		}

		public virtual void writeIntLenDoubles(double[] sers)
		{
			if (sers == null)
			{
				Util.writeInt(out_Renamed, 0);
			}
			else
			{
				Util.writeInt(out_Renamed, sers.Length);
				for (int i = 0; i < sers.Length; i++)
				{
					Util.writeDouble(out_Renamed, sers[i]);
				}
			}
		}

		public virtual float[] readByteLenFloats()
		{
			// The count is one signed byte and the array is sized straight from it.
			sbyte l = Util.readByte(in_Renamed);
			float[] includedStrings = new float[l];
			for (int i = 0; i < l; i++)
			{
				includedStrings[i] = Util.readFloat(in_Renamed);
			}
			return includedStrings;
		}

		public virtual void writeByteLenFloats(float[] sers)
		{
			if (sers == null)
			{
				Util.writeByte(out_Renamed, 0);
			}
			else
			{
				// The length is cast to sbyte, so arrays must stay within 127 elements for
				// readByteLenFloats to read back the same count.
				Util.writeByte(out_Renamed, (sbyte) sers.Length);
				for (int i = 0; i < sers.Length; i++)
				{
					Util.writeFloat(out_Renamed, sers[i]);
				}
			}
		}

		/// <summary>
		/// Serialises the given GenericZoneTrigger with this Serialisor.
		/// </summary>
		public virtual void writeGenericZoneTrigger(GenericZoneTrigger trigger)
		{
			// Inner shape then outer shape, each optional through writeGS.
			writeGS(trigger.InnerShape);
			writeGS(trigger.OuterShape);
		}

		private void writeGS(GenericShape g)
		{
			// A true flag followed by the shape, or a single false flag when the shape is null.
			if (g != null)
			{
				Util.writeBoolean(out_Renamed, true);
				g.serialize(this);
			}
			else
			{
				Util.writeBoolean(out_Renamed, false);
			}
		}

		/// <summary>
		/// Deserialises the given GenericZoneTrigger with this Serialisor.
		/// </summary>
		public virtual void readGenericZoneTrigger(GenericZoneTrigger trigger)
		{
			trigger.InnerShape = readGS();
			trigger.OuterShape = readGS();
		}

		private GenericShape readGS()
		{
			// A false flag yields null, so unlike the counted lists a missing shape round-trips as
			// null.
			bool notNull = Util.readBoolean(in_Renamed);
			if (!notNull)
			{
				return null;
			}
			else
			{
				GenericShape shape = new GenericShape();
				shape.deserialize(this);
				return shape;
			}
		}

		private int[] readShortLenInts()
		{
			// A signed short count followed by that many ints.
			short l = Util.readShort(in_Renamed);
			int[] ids = new int[l];
			for (int i = 0; i < l; i++)
			{
				ids[i] = Util.readInt(in_Renamed);
			}
			return ids;
		}

		private void writeShortLenInts(int[] ch)
		{
			// The length is cast to short, so arrays up to 32767 elements round-trip; there is no
			// null branch.
			int l = ch.Length;
			Util.writeShort(out_Renamed, (short) l);
			for (int i = 0; i < l; i++)
			{
				Util.writeInt(out_Renamed, ch[i]);
			}
		}

		/// <summary>
		/// Reads a ChannelTransactions from this Serialisor.
		/// </summary>
		public virtual ChannelTransaction[] readChannelTransactions()
		{
			// An int count then that many channel transactions, each holding only its ChannelId.
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList transactions = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				ChannelTransaction transaction = new ChannelTransaction();
				transaction.deserialize(this);
				transactions.Add(transaction);
			}
			return (ChannelTransaction[]) transactions.ToArray(typeof(ChannelTransaction));
		}

		/// <summary>
		/// Reads a ChannelItem from this Serialisor.
		/// </summary>
		public virtual void readChannelItem(ChannelItem item)
		{
			// The item id as an int, then the updated fields as a short-counted field list.
			item.Id = Util.readInt(in_Renamed);
			FieldList fieldList = new FieldList();
			fieldList.deserialize(this);
			item.UpdatedFields = fieldList;
		}

		/// <summary>
		/// Writes a ChannelItem through this Serialisor.
		/// </summary>
		public virtual void writeChannelItem(ChannelItem item)
		{
			Util.writeInt(out_Renamed, item.Id);
			(item.UpdatedFields).serialize(this);
		}

		/// <summary>
		/// Reads a ChannelItems from this Serialisor.
		/// </summary>
		public virtual ChannelItem[] readChannelItems()
		{
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList items = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				ChannelItem item = new ChannelItem();
				item.deserialize(this);
				items.Add(item);
			}
			return (ChannelItem[]) items.ToArray(typeof(ChannelItem));
		}

		/// <summary>
		/// Writes a ChannelTransaction through this Serialisor.
		/// </summary>
		public virtual void writeChannelTransaction(ChannelTransaction transaction)
		{
			// A channel transaction on the wire is only its ChannelId.
			Util.writeInt(out_Renamed, transaction.ChannelId);
		}

		/// <summary>
		/// Reads a ChannelTransaction from this Serialisor.
		/// </summary>
		public virtual void readChannelTransaction(ChannelTransaction transaction)
		{
			transaction.ChannelId = Util.readInt(in_Renamed);
		}

		/// <summary>
		/// Writes a ChannelItemTransaction through this Serialisor.
		/// </summary>
		public virtual void writeChannelItemTransaction(ChannelItemTransaction transaction)
		{
			// Delta is written as generic serialisables but read back through readChannelItems, so
			// each element must follow the writeChannelItem layout for the round trip to line up.
			Util.writeInt(out_Renamed, transaction.TransactionId);
			writeSerialisables(transaction.Delta);
		}

		/// <summary>
		/// Reads a ChannelItemTransaction from this Serialisor.
		/// </summary>
		public virtual void readChannelItemTransaction(ChannelItemTransaction transaction)
		{
			transaction.TransactionId = Util.readInt(in_Renamed);
			transaction.Delta = readChannelItems();
		}

		/// <summary>
		/// Reads a Field Header from this serialisor.
		/// </summary>
		public virtual void readField(Field header)
		{
			// Reads only the key: the type byte that writeField puts before it has already been
			// consumed by readField(), which used it to create this instance.
			header.Key = Util.readShort(in_Renamed);
		}

		/// <summary>
		/// Writes a Field Header through this serialisor.
		/// </summary>
		public virtual void writeField(Field header)
		{
			// The type byte comes before the key so readField() can choose the field class before
			// any field bytes are read.
			Util.writeByte(out_Renamed, header.FieldType);
			Util.writeShort(out_Renamed, header.Key);
		}

		/// <summary>
		/// Reads a Field from this serialisor.
		/// </summary>
		public virtual Field readField()
		{
			Field field = null;

			// The type byte chooses an empty field through Field.getCleanField, and that field
			// then reads the rest of its bytes here.
			sbyte type = Util.readByte(in_Renamed);

			field = Field.getCleanField(type);
			field.deserialize(this);

			return field;
		}

		/// <summary>
		/// Reads a IntField from this serialisor.
		/// </summary>
		public virtual void readIntField(IntField field)
		{
			field.Value = Util.readInt(in_Renamed);
		}

		/// <summary>
		/// Writes a IntField through this serialisor.
		/// </summary>
		public virtual void writeIntField(IntField field)
		{
			Util.writeInt(out_Renamed, field.Value);
		}

		/// <summary>
		/// Reads a ShortField from this serialisor.
		/// </summary>
		public virtual void readShortField(ShortField field)
		{
			field.Value = Util.readShort(in_Renamed);
		}

		/// <summary>
		/// Writes a ShortField through this serialisor.
		/// </summary>
		public virtual void writeShortField(ShortField field)
		{
			Util.writeShort(out_Renamed, field.Value);
		}

		/// <summary>
		/// Reads a ByteField from this serialisor.
		/// </summary>
		public virtual void readByteField(ByteField field)
		{
			field.Value = Util.readByte(in_Renamed);
		}

		/// <summary>
		/// Writes a ByteField through this serialisor.
		/// </summary>
		public virtual void writeByteField(ByteField field)
		{
			Util.writeByte(out_Renamed, field.Value);
		}

		/// <summary>
		/// Reads a BooleanField from this serialisor.
		/// </summary>
		public virtual void readBooleanField(BooleanField field)
		{
			field.Value = Util.readBoolean(in_Renamed);
		}

		/// <summary>
		/// Writes a BooleanField through this serialisor.
		/// </summary>
		public virtual void writeBooleanField(BooleanField field)
		{
			Util.writeBoolean(out_Renamed, field.Value);
		}

		/// <summary>
		/// Reads a DoubleField from this serialisor.
		/// </summary>
		public virtual void readDoubleField(DoubleField field)
		{
			field.Value = Util.readDouble(in_Renamed);
		}

		/// <summary>
		/// Writes a DoubleField through this serialisor.
		/// </summary>
		public virtual void writeDoubleField(DoubleField field)
		{
			Util.writeDouble(out_Renamed, field.Value);
		}

		/// <summary>
		/// Reads a DateField from this serialisor.
		/// </summary>
		public virtual void readDateField(DateField field)
		{
			// A date field is carried as its Time value in one long.
			field.Time = Util.readLong(in_Renamed);
		}

		/// <summary>
		/// Writes a DateField through this serialisor.
		/// </summary>
		public virtual void writeDateField(DateField field)
		{
			Util.writeLong(out_Renamed, field.Time);
		}

		/// <summary>
		/// Reads a LongField from this serialisor.
		/// </summary>
		public virtual void readLongField(LongField field)
		{
			field.Value = Util.readLong(in_Renamed);
		}

		/// <summary>
		/// Writes a LongField through this serialisor.
		/// </summary>
		public virtual void writeLongField(LongField field)
		{
			Util.writeLong(out_Renamed, field.Value);
		}

		/// <summary>
		/// Reads a FloatField from this serialisor.
		/// </summary>
		public virtual void readFloatField(FloatField field)
		{
			field.Value = Util.readFloat(in_Renamed);
		}

		/// <summary>
		/// Writes a FloatField through this serialisor.
		/// </summary>
		public virtual void writeFloatField(FloatField field)
		{
			Util.writeFloat(out_Renamed, field.Value);
		}

		/// <summary>
		/// Writes a NullField through this serialisor.
		/// </summary>
		public virtual void writeNullField(NullField field)
		{
		}

		/// <summary>
		/// Reads a NullField from this serialisor.
		/// </summary>
		public virtual void readNullField(NullField field)
		{
		}

		/// <summary>
		/// Writes a StringField through this serialisor.
		/// </summary>
		public virtual void writeStringField(StringField field)
		{
			// The string travels as its ByteValue bytes through writeBytes, not through a string
			// writer, and readStringField restores ByteValue.
			Util.writeBytes(out_Renamed, field.ByteValue);
		}

		/// <summary>
		/// Reads a StringField from this serialisor.
		/// </summary>
		public virtual void readStringField(StringField field)
		{
			field.ByteValue = Util.readBytes(in_Renamed);
		}

		/// <summary>
		/// Reads a ByteArrayField from this serialisor.
		/// </summary>
		public virtual void readByteArrayField(ByteArrayField array)
		{
			array.Value = Util.readBytes(in_Renamed);
		}

		/// <summary>
		/// Writes a ByteArrayField through this serialisor.
		/// </summary>
		public virtual void writeByteArrayField(ByteArrayField array)
		{
			Util.writeBytes(out_Renamed, array.Value);
		}

		/// <summary>
		/// Reads a ShortArrayField from this serialisor.
		/// </summary>
		public virtual void readShortArrayField(ShortArrayField array)
		{
			// Uses the int-counted short list, so a null value on the writing side reads back as
			// an empty array.
			array.Value = readIntLenShorts();
		}

		/// <summary>
		/// Writes a ShortArrayField through this serialisor.
		/// </summary>
		public virtual void writeShortArrayField(ShortArrayField array)
		{
			writeIntLenShorts(array.Value);
		}

		/// <summary>
		/// Reads a LinkedField from this serialisor.
		/// </summary>
		public virtual void readLinkedField(LinkedField item)
		{
			// The linked value is a complete field with its own type byte, read through
			// readField(), so nesting goes as deep as the data does.
			item.Value = readField();
		}

		/// <summary>
		/// Writes a LinkedField through this serialisor.
		/// </summary>
		public virtual void writeLinkedField(LinkedField item)
		{
			(item.Value).serialize(this);
		}

		// CONTENT

		public virtual void writeGeneralContentDeliverySynchronization(GeneralContentDeliverySynchronization request)
		{
			// DeliveryType is written first and consumed by readDeliverySynchronization to create
			// the instance, so readGeneralContentDeliverySynchronization starts at
			// MetaChannelTransactionId.
			Util.writeByte(out_Renamed, request.DeliveryType);
			Util.writeInt(out_Renamed, request.MetaChannelTransactionId);
			Util.writeInt(out_Renamed, request.DashboardTransactionId);
		}

		public virtual void readGeneralContentDeliverySynchronization(GeneralContentDeliverySynchronization request)
		{
			request.MetaChannelTransactionId = Util.readInt(in_Renamed);
			request.DashboardTransactionId = Util.readInt(in_Renamed);
		}

		public virtual void readChannelDeliverySynchronization(ChannelDeliverySynchronization syn)
		{
			// Normal channel synchronizations come before geographic ones, matching the two
			// writeSerialisables calls after the delivery type byte.
			syn.NormalChannels = readChannelSynchronizations();
			syn.GeographicChannels = readGeographicChannelSynchronizations();
		}

		public virtual void writeChannelDeliverySynchronization(ChannelDeliverySynchronization syn)
		{
			Util.writeByte(out_Renamed, syn.DeliveryType);
			writeSerialisables(syn.NormalChannels);
			writeSerialisables(syn.GeographicChannels);
		}

		public virtual ChannelSynchronization[] readChannelSynchronizations()
		{
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList s = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				ChannelSynchronization rs = new ChannelSynchronization();
				rs.deserialize(this);
				s.Add(rs);
			}
			return (ChannelSynchronization[]) s.ToArray(typeof(ChannelSynchronization));
		}

		public virtual GeographicChannelSynchronization[] readGeographicChannelSynchronizations()
		{
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList s = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				GeographicChannelSynchronization gr = new GeographicChannelSynchronization();
				gr.deserialize(this);
				s.Add(gr);
			}
			return (GeographicChannelSynchronization[]) s.ToArray(typeof(GeographicChannelSynchronization));
		}

		public virtual DeliverySynchronization readDeliverySynchronization()
		{
			// The delivery type byte selects an empty instance through
			// getCleanDeliverySynchronization, which then reads its body starting after that byte.
			DeliverySynchronization s = DeliverySynchronization.getCleanDeliverySynchronization(Util.readByte(in_Renamed));
			s.deserialize(this);
			return s;
		}

		public virtual void writeDashboardTransaction(DashboardTransaction transaction)
		{
			(transaction.Fields).serialize(this);
			// The field list is written before the transaction id, and readDashboardTransaction
			// reads them in the same order.
			Util.writeInt(out_Renamed, transaction.TransactionId);
		}

		public virtual void readDashboardTransaction(DashboardTransaction transaction)
		{
			FieldList field = new FieldList();
			field.deserialize(this);
			transaction.Fields = field;
			transaction.TransactionId = Util.readInt(in_Renamed);
		}

		public virtual void readGeographicChannelTransaction(GeographicChannelTransaction transaction)
		{
			// Cell ids are a short-counted int list, so at most 32767 of them.
			transaction.CellIds = readShortLenInts();
		}

		public virtual void writeGeographicChannelTransaction(GeographicChannelTransaction transaction)
		{
			writeShortLenInts(transaction.CellIds);
		}

		public virtual void writeChannelDelivery(ChannelDelivery delivery)
		{
			// Normal channel transactions then geographic ones, read back by
			// readChannelTransactions and readGeographicChannelTransactions in that order.
			writeSerialisables(delivery.NormalChannels);
			writeSerialisables(delivery.GeographicChannels);
		}

		public virtual void readChannelDelivery(ChannelDelivery delivery)
		{
			delivery.NormalChannels = readChannelTransactions();
			delivery.GeographicChannels = readGeographicChannelTransactions();
		}

		private GeographicChannelTransaction[] readGeographicChannelTransactions()
		{
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList gcts = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				GeographicChannelTransaction gct = new GeographicChannelTransaction();
				gct.deserialize(this);
				gcts.Add(gct);
			}
			return (GeographicChannelTransaction[]) gcts.ToArray(typeof(GeographicChannelTransaction));
		}

		public virtual void writeGeneralContentDelivery(GeneralContentDelivery res)
		{
			// Two optional parts, each a presence flag followed by the part: dashboard update
			// first, then meta channel update.
			DashboardTransaction dT = res.DashboardUpdate;
			if (dT != null)
			{
				Util.writeBoolean(out_Renamed, true);
				dT.serialize(this);
			}
			else
			{
				Util.writeBoolean(out_Renamed, false);
			}

			ChannelTransaction mCT = res.MetaChannelUpdate;
			if (mCT != null)
			{
				Util.writeBoolean(out_Renamed, true);
				mCT.serialize(this);
			}
			else
			{
				Util.writeBoolean(out_Renamed, false);
			}
		}

		public virtual void readGeneralContentDelivery(GeneralContentDelivery res)
		{
			// A false flag leaves the corresponding property unchanged rather than setting it to
			// null.
			bool aux = Util.readBoolean(in_Renamed);
			if (aux)
			{
				DashboardTransaction dT = new DashboardTransaction();
				dT.deserialize(this);
				res.DashboardUpdate = dT;
			}

			aux = Util.readBoolean(in_Renamed);
			if (aux)
			{
				ChannelTransaction mCT = new ChannelTransaction();
				mCT.deserialize(this);
				res.MetaChannelUpdate = mCT;
			}
		}

		public virtual void writeChannelSynchronization(ChannelSynchronization syn)
		{
			// ChannelId then TransactionId as two ints; readChannelSynchronization reads them in
			// the same order.
			Util.writeInt(out_Renamed, syn.ChannelId);
			writeTransactionable(syn);
		}

		public virtual void readChannelSynchronization(ChannelSynchronization syn)
		{
			syn.ChannelId = Util.readInt(in_Renamed);
			readTransactionable(syn);
		}

		public virtual void readGeographicChannelSynchronization(GeographicChannelSynchronization syn)
		{
			// ChannelId, then cell ids and transaction ids as two short-counted int lists.
			syn.ChannelId = Util.readInt(in_Renamed);
			syn.CellIds = readShortLenInts();
			syn.TransactionIds = readShortLenInts();
		}

		public virtual void writeGeographicChannelSynchronization(GeographicChannelSynchronization syn)
		{
			Util.writeInt(out_Renamed, syn.ChannelId);
			writeShortLenInts(syn.CellIds);
			writeShortLenInts(syn.TransactionIds);
		}

		public virtual string[] readByteLenStrings()
		{
			// The count is an int; only each string's own length prefix is byte-sized, as with
			// readShortLenStrings and its short prefixes.
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList includedStrings = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				includedStrings.Add(Util.readByteLenString(in_Renamed));
			}
			return (String[]) includedStrings.ToArray(typeof(String));
		}

		public virtual void writeByteLenStrings(String[] str)
		{
			// There is no null branch, so str must be an array.
			int l = str.Length;
			Util.writeInt(out_Renamed, l);
			for (int i = 0; i < l; i++)
			{
				Util.writeByteLenString(out_Renamed, str[i]);
			}
		}

		public virtual string[] readShortLenStrings()
		{
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList includedStrings = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				includedStrings.Add(Util.readShortLenString(in_Renamed));
			}
			return (String[]) includedStrings.ToArray(typeof(String));
		}

		public virtual void writeShortLenStrings(String[] str)
		{
			int l = str.Length;
			Util.writeInt(out_Renamed, l);
			for (int i = 0; i < l; i++)
			{
				Util.writeShortLenString(out_Renamed, str[i]);
			}
		}

		public virtual DashboardTransaction[] readDashboardTransactions()
		{
			// An int count then that many dashboard transactions, each a field list followed by
			// its transaction id.
			int l = Util.readInt(in_Renamed);
			checkLength(l);
			ArrayList dts = new ArrayList();
			for (int i = 0; i < l; i++)
			{
				DashboardTransaction dt = new DashboardTransaction();
				dt.deserialize(this);
				dts.Add(dt);
			}
			return (DashboardTransaction[]) dts.ToArray(typeof(DashboardTransaction));
		}

		public virtual void readItem(Item item)
		{
			item.setId(Util.readIntLenString(in_Renamed));
		}

		public virtual void writeItem(Item item)
		{
			Util.writeIntLenString(out_Renamed, item.getId());
		}

		public virtual void writePersonalService(PersonalService service)
		{
			// A personal service is its SubscriptionId as a long, then its TransactionId as an
			// int.
			Util.writeLong(out_Renamed, service.SubscriptionId);
			writeTransactionable(service);
		}

		public virtual void readPersonalService(PersonalService service)
		{
			service.SubscriptionId = Util.readLong(in_Renamed);
			readTransactionable(service);
		}

		private void readTransactionable(Transactionable service)
		{
			// Shared by channel synchronizations, personal services and personal service
			// synchronizations: the transaction id is always one int.
			service.TransactionId = Util.readInt(in_Renamed);
		}

		private void writeTransactionable(Transactionable service)
		{
			Util.writeInt(out_Renamed, service.TransactionId);
		}

		public virtual void readPersonalServices(PersonalServices services)
		{
			// An int count then that many services; a count of 0 sets an empty Services array.
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList s = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				PersonalService rs = new PersonalService();
				rs.deserialize(this);
				s.Add(rs);
			}
			services.Services = (PersonalService[]) s.ToArray(typeof(PersonalService));
		}

		public virtual void writePersonalServices(PersonalServices services)
		{
			PersonalService[] s = services.Services;
			int l = s.Length;
			Util.writeInt(out_Renamed, l);
			for (int i = 0; i < l; i++)
			{
				s[i].serialize(this);
			}
		}

		public virtual void writePersonalServiceSynchronization(PersonalServiceSynchronization syn)
		{
			// Order on the wire: ServiceId long, TransactionId int, SourceOfSynch int, Scale byte.
			Util.writeLong(out_Renamed, syn.ServiceId);
			writeTransactionable(syn);
			writeSourceOfSynchIdentifieable(syn);
			Util.writeByte(out_Renamed, syn.Scale);
		}

		public virtual void readPersonalServiceSynchronization(PersonalServiceSynchronization syn)
		{
			syn.ServiceId = Util.readLong(in_Renamed);
			readTransactionable(syn);
			readSourceOfSynchIdentifieable(syn);
			syn.Scale = Util.readByte(in_Renamed);
		}

		public virtual void writePersonalServicesDeliverySynchronization(PersonalServicesDeliverySynchronization syn)
		{
			// Delivery type, then the services, then the current position with no presence flag,
			// so CurrentPosition must be set when writing.
			Util.writeByte(out_Renamed, syn.DeliveryType);
			writeSerialisables(syn.Services);
			(syn.CurrentPosition).serialize(this);
		}

		public virtual PersonalServiceSynchronization[] readPersonalServiceSynchronizations()
		{
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList s = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				PersonalServiceSynchronization rs = new PersonalServiceSynchronization();
				rs.deserialize(this);
				s.Add(rs);
			}
			return (PersonalServiceSynchronization[]) s.ToArray(typeof(PersonalServiceSynchronization));
		}

		public virtual void readPersonalServicesDeliverySynchronization(PersonalServicesDeliverySynchronization syn)
		{
			// The delivery type byte has already been consumed; the services list and then the
			// position Coord follow.
			syn.Services = readPersonalServiceSynchronizations();
			Coord c = new Coord();
			c.deserialize(this);
			syn.CurrentPosition = c;
		}

		public virtual void readPersonalServicesDelivery(PersonalServicesDelivery delivery)
		{
			// Written through writeSerialisables, so each service element must follow the
			// writePersonalServiceTransaction layout.
			delivery.Services = readPersonalServiceTransactions();
		}

		private PersonalServiceTransaction[] readPersonalServiceTransactions()
		{
			int n = Util.readInt(in_Renamed);
			checkLength(n);
			ArrayList s = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				PersonalServiceTransaction rs = new PersonalServiceTransaction();
				rs.deserialize(this);
				s.Add(rs);
			}
			return (PersonalServiceTransaction[]) s.ToArray(typeof(PersonalServiceTransaction));
		}

		public virtual void readPersonalServiceTransaction(PersonalServiceTransaction transaction)
		{
			// ServiceId as a long, then SourceOfSynch as an int.
			transaction.ServiceId = Util.readLong(in_Renamed);
			readSourceOfSynchIdentifieable(transaction);
		}

		public virtual void writePersonalServiceTransaction(PersonalServiceTransaction transaction)
		{
			Util.writeLong(out_Renamed, transaction.ServiceId);
			writeSourceOfSynchIdentifieable(transaction);
		}

		public virtual void writePersonalServicesDelivery(PersonalServicesDelivery delivery)
		{
			writeSerialisables(delivery.Services);
		}

		private void writeSourceOfSynchIdentifieable(SourceOfSynchIdentifieable syn)
		{
			Util.writeInt(out_Renamed, syn.SourceOfSynch);
		}

		private void readSourceOfSynchIdentifieable(SourceOfSynchIdentifieable syn)
		{
			syn.SourceOfSynch = Util.readInt(in_Renamed);
		}

		public virtual void writeRequiredEventRequest(RequiredEventRequest e)
		{
			// The request carries only the item id as an int-length string.
			Util.writeIntLenString(out_Renamed, e.ItemId);
		}

		public virtual void readRequiredEventRequest(RequiredEventRequest e)
		{
			e.ItemId = Util.readIntLenString(in_Renamed);
		}

		public virtual void writeRequiredEventResponse(RequiredEventResponse e)
		{
			// SubscriptionId as a long, then the optional event as a presence flag followed by a
			// ChannelItem.
			Util.writeLong(out_Renamed, e.SubscriptionId);
			ChannelItem i = e.Event;
			if (i != null)
			{
				Util.writeBoolean(out_Renamed, true);
				i.serialize(this);
			}
			else
			{
				Util.writeBoolean(out_Renamed, false);
			}
		}

		public virtual void readRequiredEventResponse(RequiredEventResponse e)
		{
			// A false flag leaves Event unchanged.
			e.SubscriptionIds = Util.readLong(in_Renamed);
			bool aux = Util.readBoolean(in_Renamed);
			if (aux)
			{
				ChannelItem i = new ChannelItem();
				i.deserialize(this);
				e.Event = i;
			}
		}

		/// <summary>
		/// Writes a ClientEvents through this serialisor.
		/// </summary>
		public virtual void writeClientEvent(ClientEvent clientEvent)
		{
		}

		/// <summary>
		/// Reads a ClientEvents from this serialisor.
		/// </summary>
		public virtual void readClientEvent(ClientEvent clientEvent)
		{
		}

		/// <summary>
		/// Writes a ClientEventQueue through this serialisor.
		/// </summary>
		public virtual void writeClientEventQueue(ClientEventQueue clientEvents)
		{
			// Three sections: a subscription index table, an event id index table, then the
			// events; the tables map long subscription ids and string event ids to small ints so
			// each event carries only an index.
			Hashtable subsTable = clientEvents.SubsIdTable;
			IEnumerator subsIt = subsTable.Keys.GetEnumerator();
			int s = subsTable.Count;
			// Index width depends on table size: with at most 127 entries each index is one byte,
			// otherwise a short; e.g. 200 subscriptions give short indexes. The reader derives the
			// same flag from the count it reads.
			bool l = s > 127;
			Util.writeShort(out_Renamed, (short) s);
			while (subsIt.MoveNext())
			{
				// Keys must be boxed longs and values boxed ints, or these casts throw.
				long k = (long) subsIt.Current;
				int c = (int) subsTable[k];
				Util.writeLong(out_Renamed, k);
				if (l)
				{
					Util.writeShort(out_Renamed, (short) c);
				}
				else
				{
					Util.writeByte(out_Renamed, (sbyte) c);
				}
			}

			Hashtable eventsTable = clientEvents.EventIdTable;
			// The event id table follows the same scheme, with keys written as short-length
			// strings and its own width flag.
			subsIt = eventsTable.Keys.GetEnumerator();
			s = eventsTable.Count;
			bool le = s > 127;
			Util.writeShort(out_Renamed, (short) s);
			while (subsIt.MoveNext())
			{
				string k = (String) subsIt.Current;
				int c = (int) eventsTable[k];
				Util.writeShortLenString(out_Renamed, k);
				if (le)
				{
					Util.writeShort(out_Renamed, (short) c);
				}
				else
				{
					Util.writeByte(out_Renamed, (sbyte) c);
				}
			}

			// Write events.
			int l2 = clientEvents.size();
			// Event count as a short; each event header is a type byte and a short time delta from
			// the previous event, starting from 0.
			Util.writeShort(out_Renamed, (short) l2);
			long lastTime = 0;
			for (int i = 0; i < l2; i++)
			{
				ClientEvent e = clientEvents.get_Renamed(i);
				// FirstTimeUsage travels in the sign of the type byte, e.g. type 3 on first use is
				// written as -3; event types must therefore be nonzero, since 0 marks a time
				// reset.
				sbyte firstTimeUsage = (sbyte)(e.FirstTimeUsage ? -1 : 1);
				sbyte type = (sbyte)(e.EventType * firstTimeUsage);
				long deltaTime = e.Time - lastTime;
				// Deltas below 32767 fit the short; larger jumps emit a reset: a 0 byte, the
				// absolute time as a long, the type, and a delta of 0. E.g. times 40000 then
				// 40500: the first delta is 40000, so a reset carries 40000; the second delta is
				// 500 and gets a plain header.
				if (deltaTime < System.Int16.MaxValue)
				{
					Util.writeByte(out_Renamed, type);
					Util.writeShort(out_Renamed, (short) deltaTime);
				}
				else
				{ // reset.
					Util.writeByte(out_Renamed, (sbyte) 0);
					Util.writeLong(out_Renamed, e.Time);
					Util.writeByte(out_Renamed, type);
					Util.writeShort(out_Renamed, (short) 0);
				}

				// The event's own payload follows its header, and the index bytes come after the
				// payload, the same order readClientEventQueue reads.
				lastTime = e.Time;
				e.serialize(this);

				// Check type for additional information
				// subscriptionID
				if (e is ClientEventWithSubscriptionID)
				{
					ClientEventWithSubscriptionID cews = (ClientEventWithSubscriptionID) e;
					long subsId = cews.SubscriptionID;
					// The subscription id must be a key of SubsIdTable; the index uses the width
					// chosen for that table.
					int value = (int) subsTable[subsId];
					if (l)
					{
						Util.writeShort(out_Renamed, (short) value);
					}
					else
					{
						Util.writeByte(out_Renamed, (sbyte) value);
					}
				}
				// eventId
				if (e is ClientEventWithEventId)
				{
					ClientEventWithEventId cewe = (ClientEventWithEventId) e;
					// The event id is copied through a StringBuilder into a string before the
					// lookup; it must be a key of EventIdTable, and the index uses the event
					// table's width.
					String eventId = (new StringBuilder(cewe.EventId)).ToString();
					int value = (int) eventsTable[eventId];
					if (le)
					{
						Util.writeShort(out_Renamed, (short) value);
					}
					else
					{
						Util.writeByte(out_Renamed, (sbyte) value);
					}
				}
			}
		}

		/// <summary>
		/// Reads a ClientEventQueue from this serialisor.
		/// </summary>
		public virtual void readClientEventQueue(ClientEventQueue clientEventQueue)
		{
			// Read Subs Table.
			short s = Util.readShort(in_Renamed);
			// Same rule as the writer: more than 127 entries means every index in this table is a
			// short.
			bool l = s > 127;
			Hashtable subsTable = Hashtable.Synchronized(new Hashtable());
			// Reverse tables map each index back to its subscription id so events can restore the
			// full value.
			Hashtable subsTableReverse = Hashtable.Synchronized(new Hashtable());
			while (s-- > 0)
			{
				long subsId = Util.readLong(in_Renamed);
				int value = l ? Util.readShort(in_Renamed) : Util.readByte(in_Renamed);
				subsTable[subsId] = value;
				subsTableReverse[value] = subsId;
			}

			// Read Events Table.
			short e = Util.readShort(in_Renamed);
			bool le = e > 127;
			Hashtable eventsTable = Hashtable.Synchronized(new Hashtable());
			Hashtable eventsTableReverse = Hashtable.Synchronized(new Hashtable());
			while (e-- > 0)
			{
				String evId = (new StringBuilder(Util.readShortLenString(in_Renamed))).ToString();
				int value = le ? Util.readShort(in_Renamed) : Util.readByte(in_Renamed);
				eventsTable[evId] = value;
				eventsTableReverse[value] = evId;
			}

			// Read events.
			short length = Util.readShort(in_Renamed);
			long lastTime = 0;
			for (int i = 0; i < length; i++)
			{
				// A type of 0 marks a reset: the absolute time follows as a long, then the real
				// type byte.
				sbyte type = Util.readByte(in_Renamed);
				if (type == 0)
				{ // Reset time.
					lastTime = Util.readLong(in_Renamed);
					type = Util.readByte(in_Renamed);
				}

				// The delta is added to the running time; after a reset the delta is 0, so the
				// time is the absolute value read.
				lastTime = Util.readShort(in_Renamed) + lastTime;

				// A negative type means first-time use; the sign is removed before the event class
				// is looked up.
				bool firstTimeUsage = type < 0;
				if (firstTimeUsage)
				{
					type *= -1;
				}
				try
				{
					// The event payload is read before the index bytes, matching the writer's
					// order of header, payload, indexes.
					ClientEvent ev = ClientEvent.getEvent(type);
					ev.deserialize(this);
					ev.Time = lastTime;
					ev.FirstTimeUsage = firstTimeUsage;

					// Check type for additional information
					// subscriptionID
					if (ev is ClientEventWithSubscriptionID)
					{
						ClientEventWithSubscriptionID cews = (ClientEventWithSubscriptionID) ev;
						int value = l ? Util.readShort(in_Renamed) : Util.readByte(in_Renamed);
						// Maps the index back through the reverse table built above.
						long subsId = (long)subsTableReverse[value];
						cews.SubscriptionID = subsId;
					}
					// eventId
					if (ev is ClientEventWithEventId)
					{
						ClientEventWithEventId cewe = (ClientEventWithEventId) ev;
						int value = le ? Util.readShort(in_Renamed) : Util.readByte(in_Renamed);
						String eventId = (String) eventsTableReverse[value];
						cewe.EventId = eventId;
					}

					// Only events that decode without an exception are added to the queue.
					clientEventQueue.logEvent(ev);
				}
				catch (Exception clse)
				{
					// On any exception the stack trace goes to standard error and the event is not
					// logged; when FINER logging is enabled, up to 20 following bytes are read and
					// logged, and the loop then moves to the next event.
					SupportClass.WriteStackTrace(clse, Console.Error);
					for (int j = 0; j < 20; j++)
					{
						if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
						{
							TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[" + GetType() + "] byte: " + Util.readByte(in_Renamed));
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a ActionClientEvent through this serialisor.
		/// </summary>
		public virtual void writeActionClientEvent(ActionClientEvent actionClientEvent)
		{
			// Distance as a short, then action type and list position as one byte each;
			// readActionClientEvent keeps that order.
			Util.writeShort(out_Renamed, actionClientEvent.DistanceInMeters);
			Util.writeByte(out_Renamed, actionClientEvent.ActionType);
			Util.writeByte(out_Renamed, actionClientEvent.PosInList);
		}

		/// <summary>
		/// Reads a ActionClientEvent from this serialisor.
		/// </summary>
		public virtual void readActionClientEvent(ActionClientEvent actionClientEvent)
		{
			actionClientEvent.DistanceInMeters = Util.readShort(in_Renamed);
			actionClientEvent.ActionType = Util.readByte(in_Renamed);
			actionClientEvent.PosInList = Util.readByte(in_Renamed);
		}

		/// <summary>
		/// Writes a HelpClientEvent through this serialisor.
		/// </summary>
		public virtual void writeHelpClientEvent(HelpClientEvent helpClientEvent)
		{
			// The help screen name is one byte-length string.
			Util.writeByteLenString(out_Renamed, helpClientEvent.Screen);
		}

		/// <summary>
		/// Reads a HelpClientEvent from this serialisor.
		/// </summary>
		public virtual void readHelpClientEvent(HelpClientEvent helpClientEvent)
		{
			helpClientEvent.Screen = Util.readByteLenString(in_Renamed);
		}

		/// <summary>
		/// Writes a TutorialClientEvent through this serialisor.
		/// </summary>
		public virtual void writeTutorialClientEvent(TutorialClientEvent tutorialClientEvent)
		{
			Util.writeInt(out_Renamed, tutorialClientEvent.TimeShownInMillis);
		}

		/// <summary>
		/// Reads a TutorialClientEvent from this serialisor.
		/// </summary>
		public virtual void readTutorialClientEvent(TutorialClientEvent tutorialClientEvent)
		{
			tutorialClientEvent.TimeShownInMillis = Util.readInt(in_Renamed);
		}

		/// <summary>
		/// Writes a PageViewClientEvent through this serialisor.
		/// </summary>
		public virtual void writePageViewClientEvent(PageViewClientEvent pageViewClientEvent)
		{
			// List position byte first, then read time in milliseconds as an int.
			Util.writeByte(out_Renamed, pageViewClientEvent.PosInList);
			Util.writeInt(out_Renamed, pageViewClientEvent.TimeReadInMillis);
		}

		/// <summary>
		/// Reads a PageViewClientEvent from this serialisor.
		/// </summary>
		public virtual void readPageViewClientEvent(PageViewClientEvent pageViewClientEvent)
		{
			pageViewClientEvent.PosInList = Util.readByte(in_Renamed);
			pageViewClientEvent.TimeReadInMillis = Util.readInt(in_Renamed);
		}

		/// <summary>
		/// Writes a ClientEventWithSubscriptionID through this serialisor.
		/// </summary>
		public virtual void writeSubscriptionClientEvent(ClientEventWithSubscriptionID clientEventWithSubscriptionID)
		{
		}

		/// <summary>
		/// Reads a ClientEventWithSubscriptionID from this serialisor.
		/// </summary>
		public virtual void readSubscriptionClientEvent(ClientEventWithSubscriptionID clientEventWithSubscriptionID)
		{
		}

		public virtual void readRectangle(Rectangle r)
		{
			// The order is Xmax, Xmin, Ymax, Ymin, all doubles, and writeRectangle writes them in
			// the same order.
			r.Xmax = Util.readDouble(in_Renamed);
			r.Xmin = Util.readDouble(in_Renamed);
			r.Ymax = Util.readDouble(in_Renamed);
			r.Ymin = Util.readDouble(in_Renamed);
		}

		public virtual void writeRectangle(Rectangle r)
		{
			Util.writeDouble(out_Renamed, r.Xmax);
			Util.writeDouble(out_Renamed, r.Xmin);
			Util.writeDouble(out_Renamed, r.Ymax);
			Util.writeDouble(out_Renamed, r.Ymin);
		}

		/// <summary>
		/// Writes a ChannelCloseEvent through this serialisor.
		/// </summary>
		public virtual void writeChannelCloseEvent(ChannelCloseEvent channelCloseEvent)
		{
			// Two floats: maximum distance, then maximum primary sort index.
			Util.writeFloat(out_Renamed, channelCloseEvent.MaxDistance);
			Util.writeFloat(out_Renamed, channelCloseEvent.MaxPrimarySortIndex);
		}

		/// <summary>
		/// Reads a ChannelCloseEvent from this serialisor.
		/// </summary>
		public virtual void readChannelCloseEvent(ChannelCloseEvent channelCloseEvent)
		{
			channelCloseEvent.MaxDistance = Util.readFloat(in_Renamed);
			channelCloseEvent.MaxPrimarySortIndex = Util.readFloat(in_Renamed);
		}

		/// <summary>
		/// Writes a FirstClientEvent through this serialisor.
		/// </summary>
		public virtual void writeFirstClientEvent(FirstClientEvent firstClientEvent)
		{
			// Time taken as an int, client version as a long, then platform as an int-length
			// string.
			Util.writeInt(out_Renamed, firstClientEvent.TimeTakenInMillis);
			Util.writeLong(out_Renamed, firstClientEvent.ClientVersion);
			Util.writeIntLenString(out_Renamed, firstClientEvent.ClientPlatform);
		}

		/// <summary>
		/// Reads a FirstClientEvent from this serialisor.
		/// </summary>
		public virtual void readFirstClientEvent(FirstClientEvent firstClientEvent)
		{
			firstClientEvent.TimeTakenInMillis = Util.readInt(in_Renamed);
			firstClientEvent.ClientVersion = Util.readLong(in_Renamed);
			firstClientEvent.ClientPlatform = Util.readIntLenString(in_Renamed);
		}

		/// <summary>
		/// Writes a RoamingClientEvent through this serialisor.
		/// </summary>
		public virtual void writeRoamingClientEvent(RoamingClientEvent roamingClientEvent)
		{
			// A roaming event is a single boolean.
			Util.writeBoolean(out_Renamed, roamingClientEvent.Roaming);
		}

		/// <summary>
		/// Reads a RoamingClientEvent from this serialisor.
		/// </summary>
		public virtual void readRoamingClientEvent(RoamingClientEvent roamingClientEvent)
		{
			roamingClientEvent.Roaming = Util.readBoolean(in_Renamed);
		}
	}

}

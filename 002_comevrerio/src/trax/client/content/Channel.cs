/*
 * Holds a channel's items as an array of versioned items and keeps that array in step with deltas.
 * getCleanChannel builds the concrete subclass for a type code. mergeUpdate applies a delta: it
 * updates fields, inserts or removes whole items, and stamps changed items with the transaction
 * id. deleteChannelItemsNotUpdatedSince drops every item whose stamp is not newer than a given id.
 * Both report each change to a MergeUpdateListener, call itemsChanged when the array or any fields
 * changed, and end with endMergeUpdate (mergeUpdate does so only when a listener is given); three
 * scratch collections are reused and cleared before each use.
 */
using System;
using System.Collections;
using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io.logging;
using System.Text;


namespace com.evrerio.trax.client.content
{

	/// <summary> Channels are collections of versioned channel items.
	/// </summary>
	public abstract class Channel : ClientSerialisable
	{
		/// <summary>
		/// Passed along with every listener callback.
		/// </summary>
		virtual protected internal bool Geo
		{
			get
			{
				return ChannelType == CHANNEL_TYPE_GEO;
			}
		}

		public virtual int Id
		{
			get
			{
				return id;
			}
            set
            {
                id = value;
            }
		}

		public virtual VersionedChannelItem[] Items
		{
			get
			{
				return items;
			}
            set
            {
                items = value;
            }
		}

		/// <summary>
		/// Scratch collections for the merge methods. The item and field tables use the same object
		/// as key and value, so lookups rely on the element's own Equals and GetHashCode.
		/// </summary>
		private Hashtable tmpIndexedItems = Hashtable.Synchronized(new Hashtable());
		private ArrayList tmpListed = ArrayList.Synchronized(new ArrayList(10));
		private Hashtable tmpIndexedFields = Hashtable.Synchronized(new Hashtable());

        // NORMAL generates a NormalChannel, GEO a GeographicChannel and
		// PERSONAL_SERVICE a PersonalServiceChannel.
		public const sbyte CHANNEL_TYPE_NORMAL = 0;
		public const sbyte CHANNEL_TYPE_GEO = 1;
		public const sbyte CHANNEL_TYPE_PERSONAL_SERVICE = 2;
		
		private int id;
		/// <summary>
		/// May be null before items are set; size and both merge methods treat null as empty.
		/// </summary>
		private VersionedChannelItem[] items;

		public abstract sbyte ChannelType
		{
			get;
		}

		/// <summary>
		/// Hook for subclasses, called after the item array is replaced or an item's fields change.
		/// </summary>
		protected abstract internal void itemsChanged();

		/// <summary> Create a channel of the given type.
		/// 
		/// </summary>
		/// <param name="type">Either <code>Channel.CHANNEL_TYPE_NORMAL</code>,
		/// <code>Channel.CHANNEL_TYPE_GEO</code> or <code>Channel.CHANNEL_TYPE_PERSONAL_SERVICE</code>.
		/// </param>
		public static Channel getCleanChannel(sbyte type)
		{
			Channel newChannel = null;
			switch (type)
			{
				case CHANNEL_TYPE_NORMAL:
					newChannel = new NormalChannel();
					break;
				case CHANNEL_TYPE_GEO:
					newChannel = new GeographicChannel();
					break;
				case CHANNEL_TYPE_PERSONAL_SERVICE:
					newChannel = new com.evrerio.trax.client.content.personal.PersonalServiceChannel();
					break;
				default:
					// Any code other than 0, 1 or 2, e.g. 3, throws rather than returning null.
					throw new System.SystemException("unknown channel type " + type);
			}
			return newChannel;
		}

		public virtual int size()
		{
			if (items == null)
			{
				return 0;
			}
			else
			{
				return items.Length;
			}
		}

		public Channel(int id)
		{
			this.id = id;
		}

		public Channel()
		{
		}

		/// <summary>
		/// Removes and reports every item whose LastUpdateTransactionId is at or below
		/// transactionId, keeping the rest in their original order. For example, stamps 5, 8 and 12
		/// with transactionId 8 leave only the item stamped 12. The listener is called
		/// unconditionally here, so it must not be null, and endMergeUpdate runs even when the
		/// array is null.
		/// </summary>
		public virtual void deleteChannelItemsNotUpdatedSince(int transactionId, MergeUpdateListener updateListener)
		{
			if (items != null)
			{
				bool someItemsRemoved = false;
				tmpListed.Clear();
				int len = items.Length;
				for (int i = 0; i < len; i++)
				{
					VersionedChannelItem item = items[i];
					if (item.LastUpdateTransactionId <= transactionId)
					{
						someItemsRemoved = true;
						updateListener.removedChannelItem(item, id, Geo);
					}
					else
					{
						tmpListed.Add(item);
					}
				}
				// The array is rebuilt, and itemsChanged fired, only when at least one item was
				// removed.
				if (someItemsRemoved)
				{
					len = tmpListed.Count;
					VersionedChannelItem[] list = new VersionedChannelItem[len];
					for (int i = 0; i < len; i++)
					{
						list[i] = (VersionedChannelItem)tmpListed[i];
					}
					Items = list;
					tmpListed.Clear();
					itemsChanged();
				}
			}
			updateListener.endMergeUpdate(this, Geo);
		}

		private System.String printItems(ChannelItem[] delta)
		{
			StringBuilder buf = new StringBuilder();
			// A null delta yields an empty string; this text only feeds the warning logs.
			int len = delta == null ? 0 : delta.Length;
			for (int i = 0; i < len; i++)
			{
				if (buf.Length > 0)
				{
					buf.Append(", ");
				}
				buf.Append(delta[i]);
			}
			return buf.ToString();
		}

		/// <summary> Merge the given array of items into the contents of this channel. Informs the given
		/// updateListener about removed items, added items and updated items.
		/// 
		/// </summary>
		/// <param name="delta">an array of channel items which shall be inserted into the contents
		/// of the channel.
		/// </param>
		/// <param name="updateListener">a listener who gets informed about insertion or removal
		/// of items.
		/// </param>
		/// <param name="transactionId">the transaction ID which is used for version checking. All
		/// items that are added or updated will get this transaction ID starting from now.
		/// </param>
		/// <seealso cref="MergeUpdateListener">
		/// </seealso>
		protected internal virtual void  mergeUpdate(ChannelItem[] delta, MergeUpdateListener updateListener, int transactionId)
		{
			// Indexes the current items so that each delta item can find its existing counterpart
			// by equality. Insertions and removals go into this table, and the array is rebuilt
			// from it at the end.
			indexChannelItems(tmpIndexedItems, items);
			int len = delta == null ? 0 : delta.Length;
			// Set on removals and on insertions alike, it marks that the set of items changed and
			// that the array must be rebuilt.
			bool deletionInChannelItem = false;
			bool fieldsChanged = false;
			for (int i = 0; i < len; i++)
			{
				ChannelItem newItem = delta[i];
				VersionedChannelItem existingItem = (VersionedChannelItem) tmpIndexedItems[newItem];
				if (existingItem != null)
				{
					// update
					Field[] updateFields = newItem.UpdatedFields.Fields;
					indexFields(tmpIndexedFields, existingItem.UpdatedFields.Fields); // to achieve correct version history, we load the old fields from the item, not the index!
					int len2 = updateFields.Length;
					bool changed = false;
					// Update fields are applied in order. A nulled field removes the existing one,
					// a deleted field removes the whole item and stops the loop, and any other
					// field is stored when it is new or its value differs.
					for (int j = 0; j < len2; j++)
					{
						Field candidateField = updateFields[j];
						Field existingField = (Field) tmpIndexedFields[candidateField];
						if (FieldConstants.isNulledDeletedField(candidateField))
						{
							// should never happen, not supported any longer
							if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
							{
								TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[Channel] TODO Please fix me!!!!! receving nulled deleted field -- should never happen on client: " + newItem + ", allUpdatedItems: " + printItems(delta) + ", allOldItems: " + printItems(items));
							}
						}
						else if (FieldConstants.isNulledField(candidateField))
						{
							if (existingField != null)
							{
								// remove
								tmpIndexedFields.Remove(candidateField);
								changed = true;
							}
						}
						else if (FieldConstants.isDeletedField(candidateField))
						{
							// removed
							tmpIndexedItems.Remove(newItem);
							deletionInChannelItem = true;
							// Clearing changed discards field edits made earlier in this loop, so
							// a removed item gets only the removal callback, never a change
							// callback.
							changed = false;
							if (updateListener != null)
							{
								updateListener.removedChannelItem(existingItem, id, Geo);
							}
							break;
						}
						else if (existingField == null || !existingField.valueEquals(candidateField))
						{
							// new or changed field
							tmpIndexedFields[candidateField] = candidateField;
							changed = true;
						}
					}
					// The field array is rebuilt from the table, so its order follows Hashtable
					// enumeration; the listener receives the field list as it was before this
					// update.
					if (changed)
					{
						fieldsChanged = true;
						int len3 = tmpIndexedFields.Count;
						Field[] fields = new Field[len3];
						IEnumerator it = tmpIndexedFields.Values.GetEnumerator();
						int k = 0;
						while (it.MoveNext())
						{
							fields[k++] = (Field) it.Current;
						}
						FieldList oldFields = existingItem.UpdatedFields;
						existingItem.UpdatedFields = new FieldList(fields);
						existingItem.LastUpdateTransactionId = transactionId;
						if (updateListener != null)
						{
							updateListener.changedChannelItem(oldFields, existingItem, id, Geo);
						}
					}
				}
				else
				{
					// A delta for an unknown item that carries a deleted field is only logged, and
					// nothing is inserted.
					if (FieldConstants.containsDeletedField(newItem.UpdatedFields) != null)
					{
						if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
						{
							TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[Channel] TODO Please fix me!!!!! non-existing channel item is deleted: " + newItem);
						}
					}
					else
					{
						// insert
						VersionedChannelItem newVersionedItem = new VersionedChannelItem(newItem, transactionId);
						// New items carry this transaction id, which
						// deleteChannelItemsNotUpdatedSince later compares against.
						tmpIndexedItems[newVersionedItem] = newVersionedItem;
						deletionInChannelItem = true;
						if (updateListener != null)
						{
							updateListener.addedChannelItem(newVersionedItem, id, Geo);
						}
					}
				}
			}
			if (deletionInChannelItem)
			{
				// The order of the rebuilt array follows Hashtable enumeration, not the previous
				// array order.
				len = tmpIndexedItems.Count;
				VersionedChannelItem[] newItems = new VersionedChannelItem[len];
				IEnumerator it = tmpIndexedItems.Values.GetEnumerator();
				int i = 0;
				while (it.MoveNext())
				{
					newItems[i++] = (VersionedChannelItem) it.Current;
				}
				Items = newItems;
				itemsChanged();
			}
			else if (fieldsChanged)
			{
				// Field-only changes keep the existing array, because those items were updated in
				// place.
				itemsChanged();
			}
			if (updateListener != null)
			{
				updateListener.endMergeUpdate(this, Geo);
			}
		}

		/// <summary>
		/// Clears and refills the table, keeping the first of any duplicate fields; unlike
		/// indexChannelItems, it does not accept a null array.
		/// </summary>
		private void  indexFields(Hashtable tmpIndexed, Field[] it)
		{
			tmpIndexed.Clear();
			for (int i = 0; i < it.Length; i++)
			{
				Field t = it[i];
				if (!tmpIndexed.ContainsKey(t))
				{
					tmpIndexed[t] = t;
				}
			}
		}

		private void  indexChannelItems(Hashtable tmpIndexed, VersionedChannelItem[] it)
		{
			tmpIndexed.Clear();
			if (it != null)
			{
				for (int i = 0; i < it.Length; i++)
				{
					VersionedChannelItem t = it[i];
					if (!tmpIndexed.ContainsKey(t))
					{
						tmpIndexed[t] = t;
					}
				}
			}
		}

		public virtual void deserialize(ClientSerialisor s)
		{
			s.readChannel(this);
		}

		public virtual void serialize(ClientSerialisor s)
		{
			s.writeChannel(this);
		}
		public abstract void v1SkipAware();
	}
}

using System;
using System.Collections;
using System.Collections.Generic;


namespace RensaRix
{
    /// <summary>
    /// «A class to hold viewable items using a collection class with an array like indexr»
    /// </summary>
    public class Viewables : ICollection<IViewable>, ICloneable 
    {

        #region Attributes
        /// <summary>
        /// Contains the viewable items
        /// </summary>
        private ArrayList list;

        /// <summary>
        /// The parent instance of this item holder
        /// </summary>
        private IViewable parent;



        #endregion

        #region Methods


        /// <summary>
        /// «Constructor»
        /// </summary>
        /// <param name="parent">«The parent of the object list»</param>
        public Viewables(IViewable parent)
        {
            // The parent is stored before any item arrives, because every Add reads its Viewer and
            // activation state; a null parent makes Add throw.
            this.parent = parent;
            this.list = new ArrayList();
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="container">«a container that should be copied»</param>
        /// <param name="parent">«the parent that holds the new copy»</param>
        public Viewables(Viewables container, IViewable parent) : this(parent)
        {
            // Items are re-added through Add, so the copy holds the same item objects, and their
            // Parent and Viewer are reassigned to the new parent.
            for (int i = 0; i < container.Count; i++)
            {
                Add(container[i]);
            }
        }

        /// <summary>
        /// Contructor, uses the same parent as the source container.
        /// </summary>
        /// <param name="container">«a container that should be copied»</param>      
        public Viewables(Viewables container) : this(container, container.parent)
        {
        }

        #region ICollection (not all methods)

        /// <summary>
        /// Indexr
        /// </summary>
        /// <param name="index">«the index»</param>
        /// <returns>«a viewable item»</returns>
        public IViewable this[int index]
        {
            get
            {
                try
                {
                    // An index outside the list is logged and yields null instead of throwing; an
                    // entry that is not an IViewable also yields null.
                    return list[index] as IViewable;
                }
                catch (ArgumentOutOfRangeException exp)
                {
                    
                    SupportClass.WriteStackTrace(exp);
                    return null;
                }
            }
            set
            {
                // An activated item being replaced is disposed first. An index outside 0..Count-1
                // still reaches the assignment below and throws, so this setter never appends.
                if (index >= 0 && index < list.Count)
                {
                    IViewable v = list[index] as IViewable;
                    if (v.IsActivated)
                    {
                        v.dispose();
                    }
                }

                // Parent and Viewer are set before the item joins the list and before activate
                // runs, so activation already sees the viewer.
                value.Parent = parent;
				value.Viewer = parent.Viewer;
                list[index] = value;

                // Items placed under an inactive parent stay inactive until activated separately.
                if (parent.IsActivated && !value.IsActivated)
                {
                    value.activate();
                }
            }
        }

        /// <summary>
        /// «Adds an item to the items list.»
        /// </summary>
        /// <param name="item">«The item to be added to the end of the list.»</param>
        public void Add(IViewable item)
        {
            // Same order as the indexer: link to parent and viewer, store, then activate only
            // under an active parent.
            item.Parent = parent;
            item.Viewer = parent.Viewer;
            this.list.Add(item);
            if (parent.IsActivated && !item.IsActivated)
            {
                item.activate();
            }
        }

        /// <summary>
        /// Adds an item at a specific index.
        /// </summary>
        /// <param name="item">«the viewable to be added»</param>
        /// <param name="index">«a 0-based index where the viewable should be palced in the list»</param>
        public void Add(IViewable item, int index)
        {
            item.Parent = parent;
            item.Viewer = parent.Viewer;
            // The index may equal Count to append; a larger or negative index throws from
            // ArrayList.Insert after Parent and Viewer were already set.
            list.Insert(index, item);
            if (parent.IsActivated && !item.IsActivated)
            {
                item.activate();
            }
        }

        /// <summary>
        /// «Removes all items from the items list.»
        /// </summary>
        public void Clear()
        {
            // Removal goes one item at a time through Remove so each activated item is disposed;
            // clearing the ArrayList directly would skip that.
            while (Count > 0)
            {
                Remove(0);
            }
        }

        /// <summary>
        /// «Gets the index in the item list of a specified item.»
        /// </summary>
        /// <param name="item">«The item for which to get the index.»</param>
        /// <returns>«The index of the specified item in the list, or -1 if item is not in the list.»</returns>
        public int IndexOf(IViewable item)
        {
            return list.IndexOf(item);
        }

        /// <summary>
        /// «Determines if the list of items contains a specified item.»
        /// </summary>
        /// <param name="item">«The item to search for in the list.»</param>
        /// <returns>«True if the list contains the specified item; otherwise false.»</returns>
        public bool Contains(IViewable item)
        {
            return list.Contains(item);
        }



        /// <summary>
        /// Copies items from this item list to an array starting at a given array index.
        /// </summary>
        /// <remarks>
        /// «If the amount of items in this item list is larger than the number of available spaces from arrayIndex to the end of the destination array, 
        /// an ArgumentException will be thrown.»
        /// </remarks>
        /// <param name="array">«The destination array to which to copy items in this item list.»</param>
        /// <param name="arrayIndex">«The index in the destination array at which copying begins.»</param>
        public void CopyTo(IViewable[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of items in the list.
        /// </summary>
        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// Gets whether the list is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return list.IsReadOnly; }
        }

        /// <summary>
        /// Removes a specific item from the items list.
        /// </summary>
        /// <param name="item">«The item to be removed.»</param>
        /// <returns>«True if the item was found and removed, otherwise false.»</returns>
        public bool Remove(IViewable item)
        {
            // Membership uses Equals. Only activated items are disposed; an inactive one is just
            // dropped.
            if (Contains(item))
            {
                if (item.IsActivated)
                {
                    item.dispose();
                }
                list.Remove(item);
                return true;
            }

            return false;
        }

        #endregion
        #region Indexr operations
        /// <summary>
        /// Clears the viewable at a specific index
        /// </summary>
        /// <param name="i">«the index»</param>
        public bool Remove(int i)
        {
            // An index at or past Count returns false and disposes nothing.
            if (i < list.Count)
            {
                IViewable v = list[i] as IViewable;
                if (v.IsActivated)
                {
                    v.dispose();
                }
                list.RemoveAt(i);

                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Enumeratorr
        /// </summary>
        /// <returns>«the enumeratorr»</returns>
        public IEnumerator<IViewable> GetEnumerator()
        {
            // The ArrayList enumerator is wrapped, so adding or removing items during a foreach
            // makes the next MoveNext throw InvalidOperationException.
            return new ViewableContainerEnumerator(this.list.GetEnumerator());
        }

        /// <summary>
        /// Enumeratorr
        /// </summary>
        /// <returns>«the enumeratorr»</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
     
        #endregion


        #region ICloneable Members

        /// <summary>
        /// Clones the viewable container with all members providing it with the same parent as the source container
        /// </summary>
        /// <returns>«The cloned container»</returns>
        public object Clone()
        {
            // The clone is shallow: a new list over the same item objects, all keeping the source
            // parent.
            return new Viewables(this);
        }

        #endregion


        /// <summary>
        /// A enumerator class providing generic access to the viewable container
        /// </summary>
        public class ViewableContainerEnumerator : IEnumerator<IViewable>
        {
            /// <summary>
            /// The one providing access, will be delegated
            /// </summary>
            private IEnumerator enumerator;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="enumerator">«the enumerator to delegate methods to»</param>
            public ViewableContainerEnumerator(IEnumerator enumerator)
            {
                this.enumerator = enumerator;
            }

            #region IEnumerator Members

            /// <summary>
            /// Property to access the current member
            /// </summary>
            public IViewable Current
            {
                get { return enumerator.Current as IViewable; }
            }

            /// <summary>
            /// Dispose methood
            /// </summary>
            public void Dispose()
            {
                // Dispose only rewinds the wrapped enumerator; there is nothing else to release.
                try
                {
                    enumerator.Reset();
                }
                catch (InvalidOperationException)
                {
                }
            }

            object IEnumerator.Current
            {
                get { return enumerator.Current; }
            }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }

            public void Reset()
            {
                enumerator.Reset();
            }

            #endregion
        }



    }
}

using System;

namespace com.evrerio.trax.shared.saps {
    public class TraXHandle {
        /// <summary>
        /// the {@link App_SAP_TraXAPI} this object has its origin.
        /// </summary>
        private App_SAP_TraXAPI app;

        /// <summary>
        /// This objects unique identifier.
        /// </summary>
        private string id;
        
        /// <summary>
        /// Returns this objects unique identifier.
        /// </summary>
        public virtual string Id {
            get {
                return id;
            }
        }
        
        public virtual App_SAP_TraXAPI App {
            get {
                return app;
            }
            set {
                app = value;
            }
        }
        
        /// <summary>
        /// Initializes a newly created instance with the specified handle.
        /// </summary>
        /// <param name="id"> the ID for the instance to be created </param>
        protected internal TraXHandle(string id) {
            // The id is set only here and never changes, which keeps the hash stable while a
            // handle sits in a dictionary or set.
            this.id = id;
        }
        
        /// <summary>
        /// Determines if 2 handles are equal (comparison is based on handle's id)
        /// </summary>
        /// <param name="o">
        ///     o is the object to compare with my instance </param>
        /// <returns>
        ///     returns <code>true</code> if the handles are equal
        /// </returns>
        public override bool Equals(object o) {
            // Any TraXHandle subclass matches here, so handles of different subclasses with the
            // same id count as equal, and the App they came from is ignored.
            TraXHandle other = o as TraXHandle;
            return other != null && id.Equals(other.Id);
        }
        
        /// <summary>
        /// Returns the hash code of the ID
        /// </summary>
        /// <returns>
        ///     the hash code of the handle's ID
        /// </returns>
        public override int GetHashCode() {
            // Must agree with Equals, so only the id is hashed; a null id throws here and in
            // Equals.
            return id.GetHashCode();
        }
    }
}

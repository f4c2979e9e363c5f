/*
 * Holds a field list with the transaction ID it reflects, and merges server deltas into the list
 * with a ClientFieldListMerger. serialize writes the dashboard through the ClientSerialisor and
 * then calls writeZeroIntLenBytesForNewerVersion. deserialize mirrors this with
 * skipIntLenBytesOfNewerVersion, so the two must be changed together.
 */
namespace com.evrerio.trax.client.content {
    using com.evrerio.trax.client.io;
    using com.evrerio.trax.shared.fields;

    using System;

    public class Dashboard : ClientSerialisable {
        private FieldList fields;
        private int lastTransactionId;
        public virtual FieldList Fields {
            get {
                return fields;
            }
            set {
                this.fields = value;
            }
        }

        public virtual int LastTransactionId {
            get {
                return lastTransactionId;
            }
            set {
                this.lastTransactionId = value;
            }
        }

        private ClientFieldListMerger fieldListMerger = new ClientFieldListMerger();

        public Dashboard() {
        }

        public Dashboard(FieldList fields, int lastTransactionId) {
            this.fields = fields;
            this.lastTransactionId = lastTransactionId;
        }

        public virtual void mergeUpdate(FieldList delta, int transactionId) {
            // The merged list replaces the old one, and the transaction ID is overwritten
            // unconditionally, even with a lower value.
            fields = fieldListMerger.mergeFields(fields, delta);
            lastTransactionId = transactionId;
        }

        public virtual void deserialize(ClientSerialisor s) {
            s.readDashboard(this);
            s.Serialisor.skipIntLenBytesOfNewerVersion();
        }

        public virtual void serialize(ClientSerialisor s) {
            s.writeDashboard(this);
            s.Serialisor.writeZeroIntLenBytesForNewerVersion();
        }

        public virtual void v1SkipAware() {
        }

        public override String ToString() {
            // Reports fieldLen 0 when either the list or its array is null.
            return "lastTransactionId=" + lastTransactionId + ", fieldLen=" + (fields == null || fields.Fields == null ? 0 : fields.Fields.Length);
        }
    }
}

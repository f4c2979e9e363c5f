/*
 * Base for asynchronous requests aimed at several targets, held as an array of names. resolveNames
 * saves the first names it sees in originalNames and rewrites mts in place with the resolver's
 * answer for each saved name, so every later resolution starts again from the saved names.
 * getOriginalName maps a resolved name back to its saved name by position. integrateAppId also
 * rewrites mts in place, combining each entry with the application id.
 */
using System;
using System.Text;

namespace com.evrerio.trax.shared.saps.asynch
{
    public abstract class AsynchronousMultiTargetRequest : AsynchronousRequest, MultiTarget
    {
        private String[] mts;

        private String[] originalNames;

        public abstract MultiTarget copyFlat(String[] names);

        public virtual String[] getOriginalNames()
        {
            return originalNames;
        }

        public virtual String getOriginalName(String newName)
        {
            // A null target array counts as empty. The first matching entry wins, and null is
            // returned when nothing matches.
            int count = (mts == null ? 0 : mts.Length);
            for (int i = 0; i < count; i++)
            {
                String mt = mts[i];
                if (mt != null && mt.Equals(newName))
                {
                    return originalNames[i];
                }
            }

            return null;
        }

        public AsynchronousMultiTargetRequest(String id, String handleId, String[] MTs)
            : base(id, handleId)
        {
            // The array is stored by reference, so resolveNames and integrateAppId rewrite the
            // caller's array too.
            this.mts = MTs;
        }

        protected internal AsynchronousMultiTargetRequest()
        {
            // for serializable
        }

        public virtual String[] getMTs()
        {
            return mts;
        }

        /// <summary>
        /// Only for test purposes, do not call otherwise.
        /// </summary>
        public virtual void setMTs(String[] mts)
        {
            this.mts = mts;
        }

        /// <seealso cref= com.evrerio.trax.shared.saps.asynch.AsynchronousRequest#resolveNames(com.evrerio.trax.shared.saps.NameResolver) </seealso>
        public override void resolveNames(NameResolver nr)
        {
            // mts must be non-null here. The names are copied one by one rather than sharing the
            // array, because mts is overwritten below.
            int count = mts.Length;
            if (originalNames == null)
            {
                originalNames = new String[count];
                for (int i = 0; i < count; i++)
                {
                    originalNames[i] = mts[i];
                }
            }

            for (int i = 0; i < count; i++)
            {
                mts[i] = nr.getResolvedName(originalNames[i]);
            }
        }

        public override String ToString()
        {
            return "originalNames=" + toString(originalNames) + ", mts=" + toString(mts);
        }

        private String toString(String[] resolved)
        {
            StringBuilder sb = new StringBuilder();
            int count = (resolved == null ? 0 : resolved.Length);
            for (int i = 0; i < count; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(resolved[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// only for test purposes, do not call otherwise
        /// </summary>
        public virtual String[] getOriginalNames(String resolved)
        {
            return originalNames;
        }

        /// <seealso cref= com.evrerio.trax.shared.saps.asynch.AsynchronousRequest#integrateAppId(java.lang.String) </seealso>
        public override void integrateAppId(String appId)
        {
            // Running this after resolveNames changes mts but not originalNames, so a later
            // resolveNames replaces the combined ids with fresh resolutions of the saved names.
            for (int i = 0; i < mts.Length; i++)
                mts[i] = ids.UserId.composeUserId(appId, mts[i]);
        }
    }
}

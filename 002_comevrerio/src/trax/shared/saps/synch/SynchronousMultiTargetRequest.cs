/*
 * Base for synchronous requests sent to several targets, which are held as a string array that
 * subclasses serialize, copy and visit. integrateAppId and resolveNames rewrite each entry in
 * place, and ToString joins the entries.
 */
namespace com.evrerio.trax.shared.saps.synch
{	
	public abstract class SynchronousMultiTargetRequest : SynchronousRequest, Request, com.evrerio.trax.shared.io.Serialisable, AppIdIntegrator, ResolvableNames, MultiTarget
	{

		abstract public sbyte RequestType { get; }
		
		/// <summary>
		/// The parameterless constructor leaves this array null. integrateAppId and resolveNames
		/// then throw a NullReferenceException on mts.Length, while ToString treats the array as
		/// empty.
		/// </summary>
		protected internal string[] mts;
		
		public SynchronousMultiTargetRequest(string[] mts)
		{
			this.mts = mts;
		}
		
		public SynchronousMultiTargetRequest()
		{
		}
		/// <returns> the mts
		/// </returns>
		public virtual string[] getMTs()
		{
			return mts;
		}
		/// <param name="mts"> the mts to set
		/// </param>
		public virtual void  setMTs(string[] mts)
		{
			this.mts = mts;
		}
		
		public abstract MultiTarget copyFlat(string[] param1);
		public abstract void  deserialize(com.evrerio.trax.shared.io.Serialisor param1);
		public abstract void  v1SkipAware();
		public abstract void  visitRequest(BasicSynchronousRequestVisitable param1);
		
		public virtual void  integrateAppId(string appId)
		{
			for (int i = 0; i < mts.Length; i++)
				mts[i] = com.evrerio.trax.shared.ids.UserId.composeUserId(appId, mts[i]);
		}

		public virtual void  resolveNames(NameResolver nr)
		{
			for (int i = 0; i < mts.Length; i++)
				mts[i] = nr.getResolvedName(mts[i]);
		}

		public abstract void  serialize(com.evrerio.trax.shared.io.Serialisor param1);

        /// <summary>
        /// Joins the entries with ", ": ["a", "b"] gives "a, b", and null or empty targets give an
        /// empty string.
        /// </summary>
        public override string ToString()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			int length = ((mts == null) ? 0 : mts.Length);
			for (int i = 0; i < length; i++)
			{
				if (buf.Length > 0)
					buf.Append(", ");
				buf.Append(mts[i]);
			}
			return buf.ToString();
		}
	}
}

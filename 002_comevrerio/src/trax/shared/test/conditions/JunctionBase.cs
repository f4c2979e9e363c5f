namespace com.evrerio.trax.shared.test.conditions
{
	using AList = System.Collections.ArrayList;
	using com.evrerio.trax.shared.test.interfaces;
	using com.evrerio.trax.shared.test;
	
	public abstract class JunctionBase:ConditionBase

	{
		/// <summary>
		/// Evaluated anew on each read by folding every clause from InitialValue; an empty junction
		/// returns InitialValue.
		/// </summary>
		override public bool Satisfied
		{
			get
			{
				
				bool result = InitialValue;
				for (int i = 0; i < clauses.Count; i++)
				{
					Condition currentClause = (Condition) clauses[i];
					result = makeLogicConnection(result, currentClause.Satisfied);
				}
				return result;
			}
			
		}
		
		/// <summary>
		/// Identity of the connection, e.g. true for an and-junction and false for an or-junction.
		/// </summary>
		protected internal abstract bool InitialValue
		{
			get;
			
		}
		
		protected internal System.Collections.IList clauses;
		
		
		public JunctionBase()
		{
			clauses = AList.Synchronized(new AList(10));
		}
		
		public abstract bool makeLogicConnection(bool first, bool second);
		
		public virtual bool checkEvent(Event e)
		{
			// Every clause sees the event; there is no short-circuit, so each clause can update
			// its own state.
			for (int i = 0; i < clauses.Count; i++)
			{
				Condition currentClause = (Condition) clauses[i];
				currentClause.checkEvent(e);
			}
			
			return Satisfied;
		}
		
		/// <summary>
		/// Adds the specified condition to this instance.
		/// 
		/// </summary>
		public virtual bool add(Condition o)
		{
			return clauses.Add(o) >= 0;
		}
		
		public virtual Condition get_Renamed(int index)
		{
			return (Condition) clauses[index];
		}
		
		/// <summary>
		/// Removes the specified condition.
		/// 
		/// </summary>
		public virtual bool remove(Condition o)
		{
			// Removes only the first equal entry; duplicates stay.
			bool contained = clauses.Contains(o);
			clauses.Remove(o);
			return contained;
		}
		
		/// <summary>
		/// Removes the specified condition clause at the specified index.
		/// 
		/// </summary>
		public virtual Condition remove(int index)
		{
			object tmp = clauses[index];
			clauses.RemoveAt(index);
			return (Condition) tmp;
		}
		
		/// <summary>
		/// Gets the size of the underlying collection of conditions.
		/// 
		/// </summary>
		public virtual int size()
		{
			return clauses.Count;
		}
		
		/// <summary>
		/// Gets an iterator over the contained set of condition clauses.
		/// 
		/// </summary>
		public virtual System.Collections.IEnumerator iterator()
		{
			return clauses.GetEnumerator();
		}

        /// <summary> {@inheritDoc}</summary>
        public override System.String ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(base.ToString());
            for (int i = 0; i < clauses.Count; i++)
            {
                Condition c = (Condition)clauses[i];
                sb.Append("\n - ");
                sb.Append(c.ToString());
            }
            return sb.ToString();
        }
	}
}

/*
 * Call action carrying a number and a price, with reading and writing handed to PBSerialisor and
 * value equality over both strings plus the base class's Equals.
 */
namespace com.evrerio.me.shared.events
{
	using PBSerialisor = com.evrerio.me.shared.io.PBSerialisor;

	public class CallAction : Action
	{
		public override sbyte ActionType
		{
			get
			{
				return com.evrerio.me.shared.constants.PBConstants.ACTION_CALL;
			}
		}
		private string number;
		private string price;
		virtual public string Number
		{
			get
			{
				return number;
			}
			set
			{
				this.number = value;
			}
		}
		virtual public string Price
		{
			get
			{
				return price;
			}
			set
			{
				this.price = value;
			}
		}

		public CallAction(string number, string price)
		{
			this.number = number;
			this.price = price;
		}

		public CallAction()
		{
		}

		public override void deserialize(PBSerialisor s)
		{
			s.readCallAction(this);
			// Read and write stay paired: serialize ends with a zero short-length block, and
			// deserialize skips a short-length block after reading the fields.
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public override void serialize(PBSerialisor s)
		{
			s.writeCallAction(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		public override int GetHashCode()
		{
			// Null strings count as 0, so with both null the result is 31 * (31 * 1 + 0) + 0 =
			// 961.
			int prime = 31;
			int result = 1;
			result = prime * result + (number == null?0:number.GetHashCode());
			result = prime * result + (price == null?0:price.GetHashCode());
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}
			// The base comparison must also succeed before the fields are compared; a null field
			// matches only another null.
			if (obj == null || !base.Equals(obj))
			{
				return false;
			}
			if (GetType() != obj.GetType())
			{
				return false;
			}
			CallAction other = (CallAction) obj;
			if (number == null)
			{
				if (other.number != null)
				{
					return false;
				}
			}
			else
			{
				if (!number.Equals(other.number))
				{
					return false;
				}
			}
			if (price == null)
			{
				if (other.price != null)
				{
					return false;
				}
			}
			else
			{
				if (!price.Equals(other.price))
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			return "CallAction (number=" + number + ", price=" + price + ")";
		}
	}
}

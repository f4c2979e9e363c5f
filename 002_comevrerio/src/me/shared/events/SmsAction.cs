/*
 * Action that carries one phone-number string and reports the SMS action type constant. It is
 * serialised through PBSerialisor's SMS-action methods, each followed by the short-length
 * newer-version trailer. Two actions are equal only when base Action equality, the exact runtime
 * type and the number all agree.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	/// <summary>
	/// SmsAction java to c# porting
	/// </summary>
	public class SmsAction:Action
	{
	    private string number;

        public override sbyte ActionType
        {
            get 
            {
                return com.evrerio.me.shared.constants.PBConstants.ACTION_SMS; 
            }
        }
		
        public virtual string Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        public SmsAction(string number)
        {
	        this.number = number;
        }
		
        /// <summary>
        /// Leaves number null, which the hash and equality code accept as a valid value until
        /// deserialize fills it in.
        /// </summary>
        public SmsAction()
        { }

        public override void  deserialize(PBSerialisor s)
        {
            s.readSmsAction(this);
            // Skips any bytes that a newer version appended after the SMS fields, so the stream
            // stays aligned for the next read.
            s.Serialisor.skipShortLenBytesOfNewerVersion();
        }

        public override void serialize(PBSerialisor s)
        {
            s.writeSmsAction(this);
            s.Serialisor.writeZeroShortLenBytesForNewerVersion();
        }

        public override void v1SkipAware()
        {}

        public override int GetHashCode()
        {
            int prime = 31;
            int result = 1;
            // A null number adds 0, so an action without a number hashes to 31.
            result = prime * result + ((number == null)?0 : number.GetHashCode());
            return result;
        }

        public override bool Equals(object obj)
        {

            if (this == obj) 
            {
                return true;
            }
            // If base.Equals rejects the object, the numbers are never compared.
            if (obj == null || !base.Equals(obj)) 
            {
                return false;
            }
            if (GetType() != obj.GetType()) 
            {
                return false;
            }
            SmsAction other = (SmsAction) obj;
            // Two null numbers count as equal, but null against a non-null number does not.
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
            
            return true;
        }

        public override string ToString()
        {
            // The number is joined without a separator: "123" gives "SmsAction (number123)", and
            // null gives "SmsAction (number)".
            string result = "SmsAction (number" + number + ")";
            
            return result;
        }
    }
}

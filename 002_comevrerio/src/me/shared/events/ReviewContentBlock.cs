/*
 * A content block of type CONTENT_BLOCK_REVIEW that holds a review text, a provider logo URL, a
 * stars image URL, and a value with its maximum as signed bytes. The properties are plain get/set
 * pairs. Serialization goes through the PBSerialisor review-block methods, followed by a trailer
 * with a short length for newer versions. Equality and hashing both cover all five fields, so
 * equal blocks get equal hash codes.
 */
using System;

using com.evrerio.me.shared.io;
namespace com.evrerio.me.shared.events
{
    [Serializable]
    public class ReviewContentBlock : ContentBlock
    {
        public override sbyte ContentBlockType
        {
            get
            {
                return com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_REVIEW;
            }

        }
        virtual public string ReviewProviderLogoUrl
        {
            get
            {
                return reviewProviderLogoUrl;
            }

            set
            {
                this.reviewProviderLogoUrl = value;
            }

        }
        virtual public string StarsImageUrl
        {
            get
            {
                return starsImageUrl;
            }

            set
            {
                this.starsImageUrl = value;
            }

        }
        virtual public string ReviewText
        {
            get
            {
                return reviewText;
            }

            set
            {
                this.reviewText = value;
            }

        }
        virtual public sbyte MaxValue
        {
            get
            {
                return maxValue;
            }

            set
            {
                this.maxValue = value;
            }

        }
        virtual public sbyte Value
        {
            get
            {
                return value_Renamed;
            }

            set
            {
                this.value_Renamed = value;
            }

        }

        private sbyte value_Renamed;
        private sbyte maxValue;
        private string reviewProviderLogoUrl;
        private string starsImageUrl;
        private string reviewText;

        public ReviewContentBlock()
        {
        }

        /// <summary>
        /// Sets only the three strings; Value and MaxValue stay 0 until their setters are called.
        /// </summary>
        public ReviewContentBlock(string reviewProviderLogoUrl, string starsImageUrl, string reviewText)
        {
            this.reviewProviderLogoUrl = reviewProviderLogoUrl;
            this.starsImageUrl = starsImageUrl;
            this.reviewText = reviewText;
        }

        public override void deserialize(PBSerialisor s)
        {
            s.readReviewContentBlock(this);
            // Skipping the short-length trailer after reading keeps the stream in step with
            // serialize, which writes an empty trailer after the fields.
            s.Serialisor.skipShortLenBytesOfNewerVersion();
        }

        public override void serialize(PBSerialisor s)
        {
            s.writeReviewContentBlock(this);
            s.Serialisor.writeZeroShortLenBytesForNewerVersion();
        }

        public override void v1SkipAware()
        {
        }

        /// <summary>
        /// Folds the fields in the order maxValue, logo URL, review text, stars URL, value, as
        /// result = 31 * result + field. A null string counts as 0, and the sbyte fields add their
        /// signed value. Example with all strings null, maxValue 5 and value 3: 31*1+5 = 36, then
        /// 1116, 34596, 1072476, and finally 1072476*31+3 = 33246759.
        /// </summary>
        public override int GetHashCode()
        {
            int PRIME = 31;
            int result = 1;
            result = PRIME * result + maxValue;
            result = PRIME * result + ((reviewProviderLogoUrl == null) ? 0 : reviewProviderLogoUrl.GetHashCode());
            result = PRIME * result + ((reviewText == null) ? 0 : reviewText.GetHashCode());
            result = PRIME * result + ((starsImageUrl == null) ? 0 : starsImageUrl.GetHashCode());
            result = PRIME * result + value_Renamed;
            return result;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;
            if (obj == null)
                return false;
            // Requires the same exact runtime type, so a ReviewContentBlock never equals an
            // instance of a subclass.
            if (GetType() != obj.GetType())
                return false;
            ReviewContentBlock other = (ReviewContentBlock)obj;
            if (maxValue != other.maxValue)
                return false;
            // Each string field is compared null-safely: two nulls match, a null and a non-null
            // differ, and otherwise string Equals decides.
            if (reviewProviderLogoUrl == null)
            {
                if (other.reviewProviderLogoUrl != null)
                    return false;
            }
            else if (!reviewProviderLogoUrl.Equals(other.reviewProviderLogoUrl))
                return false;
            if (reviewText == null)
            {
                if (other.reviewText != null)
                    return false;
            }
            else if (!reviewText.Equals(other.reviewText))
                return false;
            if (starsImageUrl == null)
            {
                if (other.starsImageUrl != null)
                    return false;
            }
            else if (!starsImageUrl.Equals(other.starsImageUrl))
                return false;
            if (value_Renamed != other.value_Renamed)
                return false;
            return true;
        }

        public override string ToString()
        {
            // Lists the fields in the same order as GetHashCode; a null string appears as empty
            // text in the concatenation.
            return "ReviewContentBlock [maxValue=" + maxValue + ", reviewProviderLogoUrl=" + reviewProviderLogoUrl + ", reviewText=" + reviewText + ", starsImageUrl=" + starsImageUrl + ", value=" + value_Renamed + "]";
        }
    }
}

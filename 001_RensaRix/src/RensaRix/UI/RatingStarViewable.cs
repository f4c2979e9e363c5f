/*
 * Shows a rating from 0 to 10 in half-star steps as a row of star bitmaps. The full, half and
 * empty bitmaps are shared and scaled once to a 0.5 cm square in the static constructor. The
 * constructor that takes a size also keeps a second, static set scaled to that size. Setting
 * NrOfStars rebuilds the row of image children and sizes the container to fit them.
 */
namespace RensaRix.UI
{
    using System;
    using System.Drawing;
    using Evrerio.Properties;

    
    class RatingStarViewable : ViewableContainer {

        /// <summary>
        /// Count of half-star points in a full rating, so the row is always five stars wide for
        /// ratings from 0 to 10.
        /// </summary>
        private const int MAX_RATING_SIZE = 10;

        private int nrOfStars;

        /// <summary>
        /// Loaded from resources here, then replaced by 0.5 cm scaled copies in the static
        /// constructor.
        /// </summary>
        private static Bitmap bmpFullStar = Evrerio.Properties.Resources.ratingstar_full;
        private static Bitmap bmpHalfStar = Evrerio.Properties.Resources.ratingstar_half;
        private static Bitmap bmpEmptyStar = Evrerio.Properties.Resources.ratingstar_empty;
        /// <summary>
        /// Shared by every small instance: when an instance asks for another size they are
        /// rescaled, and any small instance that rebuilds its stars afterwards uses the new size.
        /// </summary>
        private static Bitmap bmpFullStarSmall = null;
        private static Bitmap bmpHalfStarSmall = null;
        private static Bitmap bmpEmptyStarSmall = null;

        public static readonly int STAR_HEIGHT;
        public static readonly Size STAR_SIZE;

        static RatingStarViewable()  {
            STAR_HEIGHT = Sizes.cmToPx(0.5f);
            STAR_SIZE = new Size(STAR_HEIGHT, STAR_HEIGHT);

            bmpEmptyStar = ImageViewable.scaleImage(bmpEmptyStar, STAR_SIZE);
            bmpHalfStar = ImageViewable.scaleImage(bmpHalfStar, STAR_SIZE);
            bmpFullStar = ImageViewable.scaleImage(bmpFullStar, STAR_SIZE);
        }

        /// <summary>
        /// True only for instances made with the constructor that takes a star size.
        /// </summary>
        private bool small;
        public RatingStarViewable(int nrOfStars, Size starSize) : base() {
            this.small = true;
            // Scales from the 0.5 cm bitmaps, and only when the cached small set is missing or has
            // a different size.
            if (bmpEmptyStarSmall == null || !bmpEmptyStarSmall.Size.Equals(starSize)) {
                bmpEmptyStarSmall = ImageViewable.scaleImage(bmpEmptyStar, starSize);
                bmpHalfStarSmall = ImageViewable.scaleImage(bmpHalfStar, starSize);
                bmpFullStarSmall = ImageViewable.scaleImage(bmpFullStar, starSize);
            }
            this.NrOfStars = nrOfStars;
        }

        public RatingStarViewable(int nrOfStars) : base() {
            this.NrOfStars = nrOfStars;
        }



        int max = 0;
        public int Max {
            get {
                return max;
            }
            set {
                this.max = value;
            }
        }


        public int NrOfStars {
            get {
                return this.nrOfStars;
            }
            set {
                this.nrOfStars = value;
                this.createStarImages();
            }
        }

        /// <summary>
        /// For 7: 7 / 2 = 3 full stars, 7 % 2 = 1 half star and (10 - 7) / 2 = 1 empty star, five
        /// in all; for 8 it is 4, 0 and 1. Stars are laid left to right, each placed at the sum of
        /// the widths before it, and the height is that of a full star bitmap.
        /// </summary>
        private void createStarImages() {
            int nrOfFullStars = this.nrOfStars / 2;
            int nrOfHalfStars = this.nrOfStars % 2;

            int nrOfBlankStars = (MAX_RATING_SIZE - this.nrOfStars) / 2;

            int x = 0;
            // Cleared first so that every assignment to NrOfStars replaces the old row instead of
            // adding to it.
            this.Items.Clear();
            for (int i = 0; i < nrOfFullStars; i++) {
                ImageViewable star = new ImageViewable(small ? bmpFullStarSmall : bmpFullStar);
                star.Adapt = true;
                star.Location = new Point(x, 0);
                this.Items.Add(star);
                x += star.Size.Width;
            }

            if (nrOfHalfStars != 0) {
                ImageViewable star = new ImageViewable(small ? bmpHalfStarSmall : bmpHalfStar);
                star.Adapt = true;
                star.Location = new Point(x, 0);
                this.Items.Add(star);
                x += star.Size.Width;
            }

            for (int i = 0; i < nrOfBlankStars; i++) {
                ImageViewable star = new ImageViewable(small ? bmpEmptyStarSmall : bmpEmptyStar);
                star.Adapt = true;
                star.Location = new Point(x, 0);
                this.Items.Add(star);
                x += star.Size.Width;
            }

            this.Size = new Size(x, small ? bmpFullStarSmall.Height : bmpFullStar.Height);
        }




    }
}

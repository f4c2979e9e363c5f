using System.Drawing;
namespace RensaRix.UI
{
    /// <summary>
    /// A simple representation of a text and its size as a pair
    /// </summary>
    class TextLine
    {


        /// <summary>
        /// The text line
        /// </summary>
        private string text;

        /// <summary>
        /// The size of the text when painted
        /// </summary>
        private SizeF size;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="s">«the text»</param>
        /// <param name="size">«its size»</param>
        public TextLine(string s, SizeF size)
        {
            // The size is stored as given, not measured here.
            this.text = s;
            this.size = size;
        }

        /// <summary>
        /// The text
        /// </summary>
        public string Text {
            get { return this.text; }
            set {
                // Changing Text leaves Size untouched; the caller must update both together.
                this.text = value;
            }
        }


        /// <summary>
        /// The size
        /// </summary>
        public SizeF Size {
            get { return this.size; }
            set {
                this.size = value;
            }
        }
    }
}

/*
 * Container that gives each child the container's own size whenever it is resized, so every child
 * covers the whole area.
 */
namespace RensaRix
{
    using com.evrerio.me.client_modules.shared.gui;
    using System.Drawing;

    class DetailsContainer : ViewableContainer
    {
        public override Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;

                Viewables items = this.Items;
                for (int i = 0; i < items.Count; i++)
                {
                    // The size is read back through this.Size, so the children get the value as
                    // the base class stored it.
                    items[i].Size = this.Size;
                }
            }
        }
    }
}

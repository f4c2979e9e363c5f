using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RensaRix;
using RensaRix.UI;
using Evrerio.UI;
using com.evrerio.me.client_modules.shared;

namespace Evrerio.Frames.Web
{
    /// <summary>
    /// Shows a web page below the header in the framework's browser control, hosted through a
    /// NativeWrapper. Back returns to the viewable it was opened from.
    /// </summary>
    class BrowserViewable : ViewableContainer
    {
        private IViewable prevViewable;
        private string url;
        private ImageViewable header;
        private NativeWrapper page;

        public BrowserViewable(IViewable prev, string url)
            : base()
        {
            this.prevViewable = prev;
            this.url = url;
            ClearBackground = true;

            header = new ImageViewable(LoadedResources.BMP_HEADER, true);
            header.Size = Sizes.HEADER_DEFAULT_SIZE;

            // Mono's WebBrowser needs a Gecko engine that is not installed, so there the address is shown as text.
            Control ctrl = Type.GetType("Mono.Runtime") == null ? newBrowser() : null;
            if (ctrl == null)
            {
                TextBox text = new TextBox();
                text.Multiline = true;
                text.ReadOnly = true;
                text.Text = url;
                ctrl = text;
            }
            page = new NativeWrapper(ctrl);

            Items.Add(header);
            Items.Add(page);

            LeftMenu = new ViewableMenuItem();
            LeftMenu.Title = StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_MENU_BACK);
            LeftMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(LeftMenu_MENU_TRIGGERED);
        }

        private static Control newBrowser()
        {
            try
            {
                return new WebBrowser();
            }
            catch (ThreadStateException)
            {
                // The browser control wants an STA thread, and Program.Main runs as MTA.
                return null;
            }
        }

        /// <summary>
        /// The page is loaded once the control is on the form, on the form's thread.
        /// </summary>
        public override void activate()
        {
            base.activate();
            WebBrowser browser = page.Control as WebBrowser;
            if (browser != null && url != null)
            {
                NativeWrapper.useEventThread(delegate { browser.Navigate(url); }, Viewer);
            }
        }

        private void LeftMenu_MENU_TRIGGERED(ViewableMenuItem item)
        {
            Viewer.Viewable = prevViewable;
        }

        public override Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                header.Location = new Point((int)Math.Ceiling((value.Width - header.Size.Width) / 2f), 0);
                page.Bounds = new Rectangle(0, header.Size.Height, value.Width, value.Height - header.Size.Height);
            }
        }
    }
}

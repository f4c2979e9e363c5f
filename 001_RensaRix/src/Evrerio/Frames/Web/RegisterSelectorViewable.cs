/*
 * Offers two menu entries under a header, sign in to an existing account or create a new one, and
 * opens a RegisterFormViewable in the matching mode with itself as the Back target. The Back soft
 * key returns to the viewable given to the constructor. Resizing centres the header and lets the
 * menu fill the height below it.
 */
using System;
using RensaRix;
using System.Drawing;
using Evrerio.UI;
using RensaRix.UI;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;

namespace Evrerio.Frames.Web
{
    class RegisterSelectorViewable : ViewableContainer
    {
        private MenuViewable menu;
        private ViewableMenu menuData;
        private ViewableMenuItem menuItemLogin;
        private ViewableMenuItem menuItemRegister;
        private IViewable prevViewable;
        private ImageViewable header;

        public RegisterSelectorViewable(IViewable prev)
            : base()
        {
            
            prevViewable = prev;
            header = new ImageViewable(LoadedResources.BMP_HEADER, true);
            header.Size = Sizes.HEADER_DEFAULT_SIZE;
            IStringProvider sp = StringProvider.instance();
            menuData = new ViewableMenu();
            menuItemLogin = new ViewableMenuItem();
            menuItemRegister = new ViewableMenuItem();
            menuItemLogin.Title = sp.getString(IStringProvider_Fields.STRING_REGISTER_SIGN_IN_TO_ACCOUNT);
            menuItemRegister.Title = sp.getString(IStringProvider_Fields.STRING_REGISTER_CREATE_NEW_ACCOUNT);
            menuItemLogin.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(menuItemLogin_MENU_TRIGGERED);
            menuItemRegister.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(menuItemRegister_MENU_TRIGGERED);
            menuData.Add(menuItemLogin);
            menuData.Add(menuItemRegister);
            menu = new MenuViewable(menuData, com.evrerio.me.client_modules.shared.StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ACTIVATE));
            menu.DrawBackgroundOne = true;
            // A provisional position below the header; the Size setter sets it again along with
            // the menu's size.
            menu.Location = new Point(0, Sizes.HEADER_DEFAULT_SIZE.Height);
            // The menu is added before the header.
            Items.Add(menu);
            Items.Add(header);
            
            LeftMenu = new ViewableMenuItem();
            LeftMenu.Title = sp.getString(IStringProvider_Fields.STRING_MENU_BACK);
            LeftMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(LeftMenu_MENU_TRIGGERED);
        }

        void menuItemRegister_MENU_TRIGGERED(ViewableMenuItem item)
        {
            // true selects the full account-creation form; that form's Back returns to this
            // selector.
            Viewer.Viewable = new RegisterFormViewable(this, true);
        }

        void menuItemLogin_MENU_TRIGGERED(ViewableMenuItem item)
        {
            // false opens the form with only email and password.
            Viewer.Viewable = new RegisterFormViewable(this,false);
        }

        void LeftMenu_MENU_TRIGGERED(ViewableMenuItem item)
        {
            Viewer.Viewable = prevViewable;
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                // Centring rounds up: a width of 241 with a 200-pixel header gives ceil(20.5) =
                // 21.
                header.Location = new Point((int)Math.Ceiling((float)(value.Width-header.Size.Width)/2f), 0);
                menu.Location = new Point(0, Sizes.HEADER_DEFAULT_SIZE.Height);
                // The menu fills the full width and whatever height is left below the header.
                menu.Size = new Size(value.Width, value.Height - header.Size.Height);
            }
        }
    }
}

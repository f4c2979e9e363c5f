/*
 * Shows the map for one push event: a header bitmap with a status feeder centred on it, and below
 * it an image area filled with a map picture that the picture controller loads at that area's
 * size. activate requests the picture and registers this object as its listener. pictureChanged
 * installs the finished picture, hides the wait cursor that activate showed, and repaints.
 * Resizing while active requests a new picture at the new size, and the back menu swaps in a
 * details screen.
 */
using System.Drawing;

using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;

using RensaRix.UI;
using Evrerio.UI;

namespace RensaRix {
    class StaticMapViewable : ViewableContainer, IPictureChangedListener {

        private IPushEvent e;
        private IService service;
        private ImageViewable header;
        private StatusFeeder statusFeeder;
        private ImageViewable map;
        
        private ILoadedMapPicture mapPicture;

        public StaticMapViewable(IPushEvent e, IService service) : base() {
            ClearBackground = true;
            this.e = e;
            this.service = service;
            header = new ImageViewable(LoadedResources.BMP_HEADER, true);
            header.Size = Sizes.HEADER_DEFAULT_SIZE;

            statusFeeder = new StatusFeeder();
            // Centres the feeder vertically in the header: with a header 40 high and a feeder at
            // most 20 high, y becomes 10.
            statusFeeder.Location = new Point(0, (int)((Sizes.HEADER_HEIGHT - statusFeeder.MaxSize.Height) / 2f));
            
            map = new ImageViewable(false);
            map.Location = new Point(0, header.Bounds.Bottom);

            this.Items.Add(header);
            this.Items.Add(statusFeeder);
            this.Items.Add(map);

            ViewableMenuItem backMenu = new ViewableMenuItem();
            backMenu.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_BACK);
            backMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(backMenu_MENU_TRIGGERED);
            this.LeftMenu = backMenu;
        }

        /// <summary>
        /// Replaces this screen with the details of the same service and event; the viewer's
        /// Viewable setter rebuilds the menu for it.
        /// </summary>
        private void backMenu_MENU_TRIGGERED(ViewableMenuItem item) {
            this.Viewer.Viewable = new DetailsViewable(service, e);
            this.Viewer.refresh();
        }

        public override void activate() {
            base.activate();
            Viewer.showWait();
            Size size = this.map.Size;
            // If the picture is already loaded it is installed at once. Otherwise whatever
            // picture() returns now is shown until the listener callback arrives.
            this.mapPicture = PushPluginController.instance().PictureController.getMapPicture(e, size.Width, size.Height, this);
            if (mapPicture.hasFinishedLoading()) {
                pictureChanged(mapPicture);
            } else {
                map.Picture = mapPicture.picture() as Bitmap;
            }
        }

        public override void dispose() {
            this.mapPicture.removePictureChangedListener(this);
            base.dispose();
        }

        public void pictureChanged(ILoadedPicture picture) {
            // Callbacks that arrive before loading is complete are ignored; the argument is not
            // used, and the mapPicture field is read instead.
            if (this.mapPicture.hasFinishedLoading()) {
                this.map.Resize = false;
                this.map.Picture = this.mapPicture.picture() as Bitmap;
                Viewer.hideWait();
                Viewer.refresh();
            }
        }

        public override Size Size {
            get {
                return base.Size;
            }
            set {
                base.Size = value;
                // Centres the header horizontally: a width of 480 with a maximum header width of
                // 400 gives x = 40.
                header.Location = new Point((int)((value.Width - Sizes.HEADER_MAX_WIDTH) / 2f), 0);
                map.Size = new Size(value.Width, value.Height - header.Size.Height);

                // While active, a new map is requested at the new size; the listener is first
                // removed from the old picture so that it no longer calls back.
                if (this.IsActivated) {
                    this.mapPicture.removePictureChangedListener(this);
                    Size size = this.map.Size;
                    this.mapPicture = PushPluginController.instance().PictureController.getMapPicture(e, size.Width, size.Height, this);
                }
            }
        }

       
    }
}

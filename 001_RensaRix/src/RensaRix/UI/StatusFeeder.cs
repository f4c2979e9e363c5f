/*
 * Shows the plugin's status as a row of header icons that follows status updates. createStatusPict
 * picks a connecting icon when disconnected, otherwise a synching icon while synching, and adds a
 * not-positioned icon when no position is available; two icons are joined with padding, and none
 * gives a blank bitmap. The constructor draws the current status without refreshing. The viewable
 * listens for updates from activate until dispose and refreshes the viewer on each one.
 */
using com.evrerio.me.client_modules.shared.gui;
using System.Drawing;
using System.Collections;
using com.evrerio.me.client_modules.shared;

namespace RensaRix.UI {
    public class StatusFeeder : ImageViewable, IPluginStatusListener {
        /// <summary>
        /// Icons are 80 percent of the header height; they are scaled once and shared by all
        /// instances.
        /// </summary>
        private static int STATUS_ICON_SIZE = (int) (Sizes.HEADER_HEIGHT * .8f);
        private static int STATUS_ICON_PADDING = Sizes.cmToPx(.1f);

        private static Bitmap bmpNoPos = scaleImage(Evrerio.Properties.Resources.status_not_positioned, new Size(STATUS_ICON_SIZE, STATUS_ICON_SIZE));
        private static Bitmap bmpSynching = scaleImage(Evrerio.Properties.Resources.status_synching, new Size(STATUS_ICON_SIZE, STATUS_ICON_SIZE));
        private static Bitmap bmpConnecting = scaleImage(Evrerio.Properties.Resources.status_connecting, new Size(STATUS_ICON_SIZE, STATUS_ICON_SIZE));

        public StatusFeeder() : base(false){
            Crop = true;
            // Crop together with a MaxSize makes the viewable follow the icon row, capped to the
            // header's maximum width and to the icon height.
            MaxSize = new Size( Sizes.HEADER_MAX_WIDTH, STATUS_ICON_SIZE );

            IPluginStatus status = PushPluginController.instance().CurrentStatus;
            this.createStatusPict(status.isSynching(), status.getPositionAvailable(), status.getConnected(), false);
        }

        public override void activate() {
            base.activate();
            PushPluginController.instance().addPluginStatusListener(this);
        }

        public override void dispose() {
            PushPluginController.instance().removePluginStatusListener( this );
            base.dispose();
        }

        public void receiveStatusUpdate(IPluginStatus newStatus) {
            this.createStatusPict(newStatus.isSynching(), newStatus.getPositionAvailable(), newStatus.getConnected(), true);
        }

        private void createStatusPict(bool isSnyching, bool hasPos, bool isConnected, bool refresh) {
            ArrayList bmps = new ArrayList(3);

            if (!isConnected)
                bmps.Add(bmpConnecting);
            else if (isSnyching) bmps.Add(bmpSynching);
            if (!hasPos) bmps.Add(bmpNoPos);

            // Example: disconnected and without a position gives two icons, so the row is two
            // icons wide plus one padding.
            if (bmps.Count > 1) Picture = concatImages(bmps, STATUS_ICON_PADDING);
            else if (bmps.Count == 1) Picture = bmps[0] as Bitmap;
            else Picture = EMPTY_BMP;

            if (Viewer != null) {
                if (refresh) Viewer.refresh();
            }
        }
    }
}

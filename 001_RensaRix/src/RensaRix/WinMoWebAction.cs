using System;

using System.Windows.Forms;

using com.evrerio.me.shared.events;

using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;

namespace RensaRix {
    /// <summary>
    /// Action whose menu title is the action's custom label, or a default string when no label is
    /// set.
    /// </summary>
    class WinMoWebAction : AWinMoAction {

        private IPushEvent e;
        private IViewable v;
        public WinMoWebAction(com.evrerio.me.shared.events.Action a, IViewable v, IPushEvent e) : base(a, e) {
            this.v = v;
            this.e = e;
            String title = a.CustomLabel;
            // Both null and empty labels fall back to the default title.
            this.Title = (title != null && title != "") ? title : StringProvider.instance().getString(IStringProvider_Fields.STRING_SHOW_DETAILS);
        }

        /// <summary>
        /// Opens the action's page in place of the frame; the controller builds the address, so
        /// nothing opens when it gives none.
        /// </summary>
        public override void executeImpl() {
            String url = PushPluginController.instance().getUrlToUrlAction(e, this.Action);
            if (url == null || url == "") {
                return;
            }
            IViewer viewer = v.Viewer;
            viewer.Viewable = new Evrerio.Frames.Web.BrowserViewable(v, url);
        }
    }
}

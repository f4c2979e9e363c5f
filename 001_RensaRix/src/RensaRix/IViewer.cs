/*
 * Host of one root viewable, which controls repainting, wait and splash overlays, and the menu
 * bar, and raises hide and quit events.
 */
using System;
using System.Drawing;

namespace RensaRix
{
    public delegate void VOID_HANDLER();

    public interface IViewer
    {
        void refresh();

        /// <summary>
        /// Bulk updates call stopRefresh and resumeRefresh around their changes, then call refresh
        /// once.
        /// </summary>
        void stopRefresh();

        void resumeRefresh();

        void forceRefresh();

        IViewable Viewable { get; set; }

        Size Size { get; }

        void rebuildMenu();

        void OnHide();

        void OnQuit();

        void showWait();

        void hideWait();

        void showSplashScreen(String msg);

        void hideSplashScreen();

        void enableMenuBar();

        void disableMenuBar();

        void enableLeftMenu();

        void disableLeftMenu();

        void enableRightMenu();

        void disableRightMenu();

        event VOID_HANDLER HIDE;
        event VOID_HANDLER QUIT;
    }
}

using System;
using System.Drawing;
using System.Threading;

namespace RensaRix
{
    /// <summary>
    /// Base of the viewers. It owns the root viewable's lifecycle: setting Viewable is the one
    /// place where the old root is disposed and the new one gets its viewer and size and is
    /// activated.
    /// </summary>
    public abstract class AViewer : IViewer
    {
        private IViewable viewable;

        public event VOID_HANDLER HIDE;
        public event VOID_HANDLER QUIT;

        public virtual IViewable Viewable
        {
            get { return this.viewable; }
            set
            {
                // The swap is atomic, so when two threads switch screens at once each old root is
                // disposed exactly once. The new root is already current while it activates, so
                // refreshes made by its activate paint it.
                IViewable old = Interlocked.Exchange(ref this.viewable, value);
                if (old == value)
                {
                    return;
                }
                if (old != null && old.IsActivated)
                {
                    old.dispose();
                }
                if (value != null)
                {
                    value.Viewer = this;
                    // A viewer still without a size (its form being built) sizes the root later.
                    Size size = this.Size;
                    if (!size.IsEmpty)
                    {
                        value.Size = size;
                    }
                    if (!value.IsActivated)
                    {
                        value.activate();
                    }
                }
            }
        }

        public void OnHide()
        {
            VOID_HANDLER h = HIDE;
            if (h != null)
            {
                h();
            }
        }

        public void OnQuit()
        {
            VOID_HANDLER h = QUIT;
            if (h != null)
            {
                h();
            }
        }

        public abstract void refresh();
        public abstract void stopRefresh();
        public abstract void resumeRefresh();
        public abstract void forceRefresh();
        public abstract Size Size { get; }
        public abstract void rebuildMenu();
        public abstract void showWait();
        public abstract void hideWait();
        public abstract void showSplashScreen(String msg);
        public abstract void hideSplashScreen();
        public abstract void enableMenuBar();
        public abstract void disableMenuBar();
        public abstract void enableLeftMenu();
        public abstract void disableLeftMenu();
        public abstract void enableRightMenu();
        public abstract void disableRightMenu();
    }
}

/*
 * Shows a viewable (a drawable screen with its own left and right menus) on a Windows Forms
 * control. It paints the viewable through an off-screen bitmap, passes key and touch input to it,
 * and copies its menus into the owning form's two-item main menu. Each UI change is a delegate
 * built in the constructor. Each public method either runs that delegate directly or, when called
 * off the control's thread, marshals it with Invoke (which waits) or BeginInvoke (which does not),
 * so viewables may call in from worker threads. Once the control is disposed, most calls do
 * nothing, and an ObjectDisposedException raised inside them is logged as a warning instead of
 * propagating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RensaRix;
using RensaRix.UI;
using RensaRix.Frames;

//Mobile
using Microsoft.WindowsCE.Forms;

using Evrerio.UI;
using Evrerio_DOTNET_WM.wm.com.evrerio.trax.client.dotnet.wm;
using com.evrerio.trax.shared.io.logging;

namespace RensaRix {
    /// <summary>
    /// Most public methods follow one pattern: check the disposed flag, test InvokeRequired, then
    /// run the matching handler field either in place or through the control's message queue.
    /// </summary>
    public class FormsViewer : AViewer {

        /// <summary>
        /// Single-argument handler for the splash message, so the text can be passed to Invoke in
        /// an object array.
        /// </summary>
        private delegate void SET_TEXT_HANDLER(String text);

        /// <summary>
        /// Each handler field holds the UI-thread body of one public operation and is built once in
        /// the constructor. The public methods only decide on which thread it runs.
        /// </summary>
        VOID_HANDLER disableHandler;
        VOID_HANDLER enableHandler;
        VOID_HANDLER refreshHandler;
        VOID_HANDLER setMenuHandler;
        VOID_HANDLER unsetMenuHandler;
		VOID_HANDLER showWaitHandler;
        VOID_HANDLER hideWaitHandler;
        VOID_HANDLER rebuildMenuHandler;
        SET_TEXT_HANDLER showSplashHandler;
        VOID_HANDLER hideSplashHandler;
        
        VOID_HANDLER enableLeftMenuHandler;
        VOID_HANDLER disableLeftMenuHandler;
        VOID_HANDLER enableRightMenuHandler;
        VOID_HANDLER disableRightMenuHandler;

        /// <summary>
        /// Control that is painted into and receives input; the form that owns the menu is found by
        /// walking up from its parents.
        /// </summary>
        Control ctrl;
        /// <summary>
        /// Added to the control's parent container while shown and removed again when hidden.
        /// </summary>
        RensaRix.Frames.SplashScreen splashScreen;
          

        /// <summary>
        /// Cached client size of the control, written only by updateSize and returned by Size.
        /// </summary>
        Size size;
        /// <summary>
        /// Written by stopRefresh and resumeRefresh and read by refresh, which may run on different
        /// threads; volatile makes every read see the latest write.
        /// </summary>
        volatile bool denyRefresh = false;
        /// <summary>
        /// Set only in ctrl_Disposed; from then on most operations return at once.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// True between the first showSplashHandler call and the next hideSplashHandler call;
        /// hideSplashScreen reads it to skip marshalling when nothing is shown.
        /// </summary>
        private bool splashShown;
        
        /// <summary>
        /// Kept in a field so the menu handlers can detach and reattach exactly this delegate
        /// around a menu swap.
        /// </summary>
        private EventHandler resizeEventHandler;

        /// <summary>
        /// Back buffer kept between paints and replaced only when the client size changes.
        /// </summary>
        private Bitmap bmpOffscreen;

        public FormsViewer(Control ctrl, IViewable viewable) {

            this.ctrl = ctrl;
            this.splashScreen = new RensaRix.Frames.SplashScreen();
            IntPtr splashHandle = this.splashScreen.Handle; // the CF creates native windows at construction; Mono does it lazily, on the thread that first shows the splash, and Invoke then waits on that thread's queue for ever
            IntPtr ctrlHandle = ctrl.Handle; // the same for the panel drawn into: a viewable's worker thread may otherwise draw first and own it

            resizeEventHandler = new EventHandler(this.ctrl_Resize);

            // The message is updated on every call, but the splash is added to the parent and
            // brought to the front only the first time. If the parent is not a ContainerControl,
            // splashShown still becomes true while nothing appears.
            showSplashHandler = new SET_TEXT_HANDLER(delegate(String s) {
                this.splashScreen.Message = s;
                if (this.splashShown) {
                    return;
                }
                splashShown = true;
                ContainerControl parent = ctrl.Parent as ContainerControl;
                if (parent != null) {
                    parent.Controls.Add(splashScreen);
                    splashScreen.BringToFront();
                }
            });

            // Acts only while the splash is shown: it stops the splash and takes it out of the
            // parent, so a second hide does nothing.
            hideSplashHandler = new VOID_HANDLER(delegate() {
                if (splashShown ) {
                    splashShown = false;
                    this.splashScreen.Stop();
                    ContainerControl parent = ctrl.Parent as ContainerControl;
                    if (parent != null) {
                        parent.Controls.Remove(splashScreen);
                    }
                }
            });

            // Disables the control and each top-level menu item; enableHandler below reverses
            // exactly these steps.
            this.disableHandler = new VOID_HANDLER(delegate() {
                Form form = FormsViewer.FindForm(this.ctrl);
                this.ctrl.Enabled = false;
                Menu.MenuItemCollection items = form.Menu.MenuItems;
                for (int i = 0; i < items.Count; i++) {
                    items[i].Enabled = false;
                }
            });

            this.enableHandler = new VOID_HANDLER(delegate() {
                Form form = FormsViewer.FindForm(this.ctrl);
                this.ctrl.Enabled = true;
                Menu.MenuItemCollection items = form.Menu.MenuItems;
                for (int i = 0; i < items.Count; i++) {
                    items[i].Enabled = true;
                }
            });

            // Index 0 is the left item and index 1 the right one, in the order creatMenu adds
            // them.
            this.enableLeftMenuHandler = new VOID_HANDLER(delegate() {
                Form form = FormsViewer.FindForm(this.ctrl);
                form.Menu.MenuItems[0].Enabled = true;
            });

            this.disableLeftMenuHandler = new VOID_HANDLER(delegate() {
                Form form = FormsViewer.FindForm(this.ctrl);
                form.Menu.MenuItems[0].Enabled = false;
            });

            this.enableRightMenuHandler = new VOID_HANDLER(delegate() {
                Form form = FormsViewer.FindForm(this.ctrl);
                form.Menu.MenuItems[1].Enabled = true;
            });

            this.disableRightMenuHandler = new VOID_HANDLER(delegate() {
               Form form = FormsViewer.FindForm(this.ctrl);
               form.Menu.MenuItems[1].Enabled = false;
            });

            // Paints the whole viewable into the back buffer first, then copies it to the screen
            // with a single DrawImage, so the control never shows a half-drawn frame.
            this.refreshHandler = new VOID_HANDLER(delegate() {

				Graphics g = this.ctrl.CreateGraphics();

                // For example, a client area changing from 240x320 to 320x240 fails the size test,
                // so the old bitmap is disposed and a 320x240 one is created.
                if (this.bmpOffscreen == null || !this.bmpOffscreen.Size.Equals(this.ctrl.ClientSize)) {
                    if (this.bmpOffscreen != null) {
                        this.bmpOffscreen.Dispose();
                    }
                    this.bmpOffscreen = new Bitmap(this.ctrl.ClientSize.Width, this.ctrl.ClientSize.Height);
                }

                // Read once so that the null check and the paint call use the same instance even
                // if Viewable is replaced meanwhile.
                IViewable v = this.Viewable;

                Graphics grBuffer = Graphics.FromImage(this.bmpOffscreen);
                if (v != null) {
                    v.paint(grBuffer, this.ctrl.ClientRectangle);
                } else {
                    // Drawn when no viewable is set, so the empty state is still visible.
                    grBuffer.DrawString("NO WIDGET!", this.ctrl.Font, new SolidBrush(Color.Red), 10, 10);
                }

                grBuffer.Dispose();

                g.DrawImage(this.bmpOffscreen, 0, 0);

                g.Dispose();
            });

            // Reads the setMenuHandler field when it runs, not when it is created, so assigning
            // setMenuHandler a few lines later is early enough.
            this.rebuildMenuHandler = new VOID_HANDLER(delegate() {
                this.setMenuHandler();
            });

            // Builds a fresh menu from the current viewable; does nothing while the control is not
            // yet inside a form. The resize handler is detached during the swap so ctrl_Resize
            // does not run mid-replacement, and reattached so later resizes still reach
            // updateSize.
            this.setMenuHandler = new VOID_HANDLER(delegate() {
                Form form = FormsViewer.FindForm(this.ctrl);
                if (form != null) {
                    this.ctrl.Resize -= resizeEventHandler;
                    MainMenu menu = this.creatMenu();
                    form.Menu = menu;
                    this.ctrl.Resize += resizeEventHandler;
                }
            });

            // Leaves the form with an empty main menu, with the same detach-and-reattach of the
            // resize handler as setMenuHandler.
            this.unsetMenuHandler = new VOID_HANDLER(delegate() {
                Form form = FormsViewer.FindForm(this.ctrl);
                if (form != null) {
                    this.ctrl.Resize -= resizeEventHandler;
                    form.Menu = new MainMenu();
                    this.ctrl.Resize += resizeEventHandler;
                }
            });

            this.showWaitHandler = new VOID_HANDLER(delegate() {
                Cursor.Current = Cursors.WaitCursor;
            });

            this.hideWaitHandler = new VOID_HANDLER(delegate() {
                Cursor.Current = Cursors.Default;
            });



            // Touch handlers are wired only on the Windows Mobile platform, so elsewhere the
            // viewable gets no OnTouch, OnMove or OnRelease calls from this class. Key handlers
            // are wired on every platform.
            if (DevInfo.CheckWinCEPlatform() == DevInfo.Platform.WINDOWSMOBILE) {
                ctrl.MouseUp += new MouseEventHandler(ctrl_MouseUp);
                ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
            }

            ctrl.KeyDown += new KeyEventHandler(ctrl_KeyDown);
            ctrl.KeyUp += new KeyEventHandler(ctrl_KeyUp);

            ctrl.Disposed += new EventHandler(ctrl_Disposed);
            ctrl.Resize += resizeEventHandler;

            ctrl.Paint += new PaintEventHandler(ctrl_Paint);

            // The Viewable setter clears and rebuilds the menu. updateSize then passes the client
            // size on, and the final setMenu builds the menu once more after the size is known.
            this.Viewable = viewable;
            updateSize();
            viewable.Size = this.Size;

            setMenu();
        }

        /// <summary>
        /// Paint events take the same buffered path and bypass denyRefresh; the drawing uses
        /// CreateGraphics, not e.Graphics.
        /// </summary>
        private void ctrl_Paint(object sender, PaintEventArgs e) {
            refreshHandler();
        }

        public Control Control {
            get { return this.ctrl; }
        }

        private void ctrl_Resize(object sender, EventArgs e) {
            updateSize();
        }

        /// <summary>
        /// disposed is set before Viewable is cleared, so the setter's unsetMenu returns early
        /// instead of touching the disposed control.
        /// </summary>
        private void ctrl_Disposed(object sender, EventArgs e) {
            this.disposed = true;
            if (this.Viewable != null) {
                this.Viewable = null;
            }
        }

        private void ctrl_LostFocus(object sender, EventArgs e) {
            if (this.Viewable != null) {
                this.Viewable.OnRelease(new Point(-1,-1));
            }
        }

        void ctrl_KeyUp(object sender, KeyEventArgs e) {
            if (this.Viewable != null) {
                this.Viewable.OnKeyReleased(e.KeyCode);
            }
        }

        void ctrl_KeyDown(object sender, KeyEventArgs e) {
            if (this.Viewable != null) {
                this.Viewable.OnKeyPressed(e.KeyCode);
            }
        }

        private void ctrl_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.None) return; // a touch screen reports moves only while touched; a mouse here also moves with no button down, which dragged the screens
            if (this.Viewable != null) {
                this.Viewable.OnMove(new Point(e.X, e.Y));
            }
        }

        void ctrl_MouseDown(object sender, MouseEventArgs e) {
            if (this.Viewable != null) {
                this.Viewable.OnTouch(new Point(e.X, e.Y));
            }
        }

        void ctrl_MouseUp(object sender, MouseEventArgs e) {
            if (this.Viewable != null) {
                this.Viewable.OnRelease(new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Skipped while stopRefresh is in effect; forceRefresh and paint events still draw.
        /// </summary>
        public override void refresh() {
            if (this.denyRefresh) {
                return;
            }
            this.forceRefresh();
        }

        public override Size Size {
            get {
                return this.size;
            }
        }

        /// <summary>
        /// Only the read of ClientSize is marshalled. The new size is then handed to the viewable
        /// on the caller's own thread.
        /// </summary>
        public void updateSize() {
            if (disposed) {
                return;
            }
            if (this.ctrl.InvokeRequired) {
                this.ctrl.Invoke(new VOID_HANDLER(delegate() {
                    this.size = ctrl.ClientSize;
                }));
            } else {
                this.size = ctrl.ClientSize;
            }
            if ( this.Viewable != null) {
                this.Viewable.Size = this.size;
            }
        }

        /// <summary>
        /// The old menu is always cleared before the viewable is swapped, and a new one is built
        /// only for a non-null viewable, so assigning null leaves the form with an empty menu.
        /// </summary>
        public override IViewable Viewable {
            get {
                return base.Viewable;
            }
            set {
                this.unsetMenu();
                base.Viewable = value;
                if (value != null) {
                    this.setMenu();
                }
            }
        }

        /// <summary>
        /// Invoke waits, so the new menu is already on the form when setMenu returns.
        /// </summary>
        private void setMenu() {
            if (disposed) {
                return;
            }
            if (this.ctrl.InvokeRequired) {
                this.ctrl.Invoke(this.setMenuHandler);
            } else {
                this.setMenuHandler();
            }
        }


        private void unsetMenu() {
            if (disposed) {
                return;
            }
            if (this.ctrl.InvokeRequired) {
                this.ctrl.Invoke(this.unsetMenuHandler);
            } else {
                this.unsetMenuHandler();
            }         
        }

        /// <summary>
        /// Returns the control itself if it is a Form, otherwise the nearest Form among its
        /// parents, or null when the parent chain ends without one.
        /// </summary>
        public static Form FindForm(Control ctrl) {
            Control form = ctrl;
            while (form != null && !( form is Form)) {
                form = form.Parent;
            }
            return form as Form;
        }

        /// <summary>
        /// Uses BeginInvoke from other threads, so the caller does not wait; the menu is built from
        /// whichever viewable is current when the handler finally runs.
        /// </summary>
        public override void rebuildMenu() {
            if (disposed) {
                return;
            }
            if (this.ctrl.InvokeRequired) {
                this.ctrl.BeginInvoke(this.rebuildMenuHandler);
            } else {
                this.rebuildMenuHandler();
            }
		}

        /// <summary>
        /// The menu always has exactly two top-level items, taken from the viewable's LeftMenu then
        /// RightMenu; a null entry becomes a blank, disabled item, so the left and right indexes
        /// stay at 0 and 1.
        /// </summary>
        private MainMenu creatMenu() {
            MainMenu menu = new MainMenu();
            ViewableMenuItem[] items = new ViewableMenuItem[]{this.Viewable.LeftMenu,
                                                              this.Viewable.RightMenu};

            for (int i = 0; i < items.Length; i++) {
                MenuItem item = new MenuItem();
                addToMenu(items[i], item);
                menu.MenuItems.Add(item);
            }

            return menu;
        }

        /// <summary>
        /// Recursive copy of one viewable menu entry into a forms MenuItem. A ViewableMenu becomes
        /// a submenu built from its visible, non-null children. A leaf gets a click handler that
        /// calls OnMenuTriggered. A selectable leaf also gets its check mark and is linked back
        /// through MappedMenuItem. A null entry becomes a blank, disabled item.
        /// </summary>
        private void addToMenu(ViewableMenuItem vItem, MenuItem item) {
            if (vItem is ViewableMenu) {
                item.Enabled = vItem.Enabled;
                item.Text = vItem.Title;
                ViewableMenu vMenu = vItem as ViewableMenu;
                for (int i = 0; i < vMenu.Count; i++) {
                    // Children are added last to first: with Count 3 the loop reads indexes 2, 1
                    // and 0 in that order.
                    ViewableMenuItem vSubItem = vMenu[vMenu.Count - i-1];
                    if (vSubItem != null && vSubItem.Visible) {
                        MenuItem subItem = new MenuItem();
                        this.addToMenu(vSubItem, subItem);
                        item.MenuItems.Add(subItem);
                    }
                }

            } else if (vItem != null) {
                item.Text = vItem.Title;
                item.Enabled = vItem.Enabled;
				if (vItem.Selectable) {
					item.Checked = vItem.Selected;
                    vItem.MappedMenuItem = item;
				}
                item.Click += new EventHandler(delegate(object o, EventArgs e) {
                    vItem.OnMenuTriggered();
                });
            } else {
                item.Text = "";
                item.Enabled = false;
            }
        }

        /// <summary>
        /// Invoke waits, so the wait cursor is set before the caller goes on; hideWait uses
        /// BeginInvoke and does not wait.
        /// </summary>
        public override void showWait() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.Invoke(this.showWaitHandler);
                } else {
                    this.showWaitHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        public override void hideWait() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.BeginInvoke(this.hideWaitHandler);
                } else {
                    this.hideWaitHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
		}

        /// <summary>
        /// Blocks only refresh; forceRefresh and paint events still draw.
        /// </summary>
        public override void stopRefresh() {
            this.denyRefresh = true;
        }

        public override void resumeRefresh() {
            this.denyRefresh = false;
        }

        /// <summary>
        /// From other threads the repaint is queued with BeginInvoke and the call returns at once.
        /// </summary>
        public override void forceRefresh() {
            try {
                if (this.disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.BeginInvoke(this.refreshHandler);
                } else {
                    this.refreshHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        public override void enableMenuBar() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.Invoke(this.enableHandler);
                } else {
                    this.enableHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        public override void disableMenuBar() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.Invoke(this.disableHandler);
                } else {
                    this.disableHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        /// <summary>
        /// Marshals on the splash screen's own thread, not the control's, and runs even after the
        /// control is disposed; the message travels in the object array that Invoke requires.
        /// </summary>
        public override void showSplashScreen(string msg) {
            try {
                if (this.splashScreen.InvokeRequired) {
                    this.splashScreen.Invoke(this.showSplashHandler, new Object[] { msg });
                } else {
                    this.showSplashHandler(msg);
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        /// <summary>
        /// Reads splashShown on the caller's thread first, so when nothing is shown the call
        /// returns without marshalling.
        /// </summary>
        public override void hideSplashScreen() {
            try {
                if (!splashShown) {
                    return;
                }
                if (this.splashScreen.InvokeRequired) {
                    this.splashScreen.Invoke(this.hideSplashHandler);
                } else {
                    this.hideSplashHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        /// <summary>
        /// Enables only the left top-level item (index 0); the three methods below do the same for
        /// disabling it and for the right item (index 1).
        /// </summary>
        public override void enableLeftMenu() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.Invoke(this.enableLeftMenuHandler);
                } else {
                    this.enableLeftMenuHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        public override void disableLeftMenu() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.Invoke(this.disableLeftMenuHandler);
                } else {
                    this.disableLeftMenuHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        public override void enableRightMenu() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.Invoke(this.enableRightMenuHandler);
                } else {
                    this.enableRightMenuHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

        public override void disableRightMenu() {
            try {
                if (disposed) {
                    return;
                }
                if (this.ctrl.InvokeRequired) {
                    this.ctrl.Invoke(this.disableRightMenuHandler);
                } else {
                    this.disableRightMenuHandler();
                }
            } catch (ObjectDisposedException ex) {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "FORM ALLREADY DISPOSED", ex);
            }
        }

    }
}

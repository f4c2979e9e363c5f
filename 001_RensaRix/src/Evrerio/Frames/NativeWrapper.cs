/*
 * Fits a native Windows Forms control into the viewable tree so that it can be placed and shown
 * like any other viewable. Position and size changes are stored in the base viewable and then
 * copied onto the control. activate and dispose attach the control to, and detach it from, the
 * parent of the viewer's main control. Each control change goes through Invoke when it is made off
 * the thread that owns the control, so these members can be called from worker threads.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RensaRix;

namespace Evrerio.Frames
{
    class NativeWrapper : AViewable
    {
        private Control ctrl;

        public NativeWrapper(Control ctrl)
        {
            this.ctrl = ctrl;
        }

        /// <summary>
        /// Runs the handler on the thread that owns the viewer's main control, blocking until it
        /// finishes when a marshal is needed. The viewer must be a FormsViewer, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static void useEventThread(VOID_HANDLER handler, IViewer v)
        {
            Control mainControl = ((FormsViewer)v).Control;
            if (mainControl.InvokeRequired)
            {
                mainControl.Invoke(handler);
                return;
            }
            handler();
        }

        public Control Control
        {
            get
            {
                return this.ctrl;
            }
            set
            {
                this.ctrl = value;
            }
        }

        /// <summary>
        /// Draws nothing, because the wrapped control is a real child window and paints itself.
        /// </summary>
        public override void paint(System.Drawing.Graphics gxOff, System.Drawing.Rectangle clip)
        {
        }

        public override System.Drawing.Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                // The base location must be set first, because AbsoluteBounds is read right after
                // and must already include the new position. The result is captured in a local so
                // the delegate uses it even when it runs later on the UI thread.
                base.Location = value;
                Rectangle bounds = AbsoluteBounds;

                VOID_HANDLER handler = delegate
                {
                    ctrl.Location = bounds.Location;
                };

                if (ctrl.InvokeRequired)
                {
                    ctrl.Invoke(handler);
                    return;
                }
                handler();
            }
        }

        public override System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                VOID_HANDLER handler = delegate
                {
                    // Unlike Location, the size is passed through as given, with no translation.
                    ctrl.Size = value;
                };

                if (ctrl.InvokeRequired)
                {
                    ctrl.Invoke(handler);
                    return;
                }
                handler();
            }
        }

        public override void activate()
        {

            Viewer.showWait();
            base.activate();
            // The control joins the main control's parent as a sibling and is brought to the front
            // so it lies over the viewer's own drawing. showWait and hideWait bracket the whole
            // step.
            Control mainControl = ((FormsViewer)Viewer).Control;
            VOID_HANDLER handler = delegate
            {
                mainControl.Parent.Controls.Add(ctrl);
                ctrl.BringToFront();
            };
            if (mainControl.InvokeRequired)
            {
                mainControl.Invoke(handler);
            }
            else
            {
                handler();
            }
            Viewer.hideWait();
        }

        public override void dispose()
        {
            base.dispose();
            Control mainControl = ((FormsViewer)Viewer).Control;
            VOID_HANDLER handler = delegate
            {
                // Removing the control and focusing the main control hands keyboard input back to
                // the viewer.
                mainControl.Parent.Controls.Remove(ctrl);
                mainControl.Focus();
            };

            if (mainControl.InvokeRequired)
            {
                mainControl.Invoke(handler);
                return;
            }
            handler();
        }
    }
}

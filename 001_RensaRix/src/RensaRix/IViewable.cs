/*
 * Declares the input delegates and the contract every viewable keeps: event hooks and the On*
 * methods that deliver input to them, geometry, parent and viewer links, left and right menus, and
 * the paint, activate and dispose lifecycle. IViewableContainer adds the child list and background
 * clearing. IScrollableViewable adds a viewport offset and a content size.
 */
using System.Drawing;

using RectF = System.Drawing.RectangleF;
using System.Windows.Forms;
using RensaRix.UI;

namespace RensaRix
{
    public delegate void TOUCH_EVENT(IViewable src, Point p);
    public delegate void KEY_EVENT(Keys keycode);
    public delegate void FOCUS_EVENT();
    public delegate void UNFOCUS_EVENT();

    public interface IViewable
    {
        event TOUCH_EVENT TOUCHED;
        event TOUCH_EVENT RELEASED;
        event TOUCH_EVENT MOVED;
        event KEY_EVENT KEY_PRESSED;
        event KEY_EVENT KEY_RELEASED;
        event FOCUS_EVENT FOCUSED;
        event UNFOCUS_EVENT UNFOCUSED;

        void OnTouch(Point p);
        void OnRelease(Point p);
        void OnMove(Point p);
        void OnKeyPressed(Keys keycode);
        void OnKeyReleased(Keys keycode);
        void OnFocus();
        void OnUnfocus();

        Point Location { get; set; }
        Size Size { get; set; }
        /// <summary>
        /// Bounds is relative to the parent, while AbsoluteBounds is in painting coordinates.
        /// Scroll handling compares items through AbsoluteBounds.
        /// </summary>
        Rectangle Bounds { get; set; }
        Rectangle AbsoluteBounds { get; }
        IViewable Parent { get; set; }
        IViewer Viewer { get; set; }
        bool IsActivated { get; set; }
        bool Focused { get; set; }

        ViewableMenuItem LeftMenu { get; set; }
        ViewableMenuItem RightMenu { get; set; }

        void paint(Graphics gxOff, Rectangle clip);
        /// <summary>
        /// In the shown subclasses, activate starts listeners or worker threads and dispose
        /// releases them.
        /// </summary>
        void activate();
        void dispose();
    }

    interface IViewableContainer : IViewable
    {
        Viewables Items { get; }
        bool ClearBackground { get; set; }
    }

    public interface IScrollableViewable
    {
        /// <summary>
        /// The viewport is the content offset. Setting Y to -item.Bounds.Y scrolls that item to the
        /// top.
        /// </summary>
        Point Viewport { get; set; }
        Size ClientSize { get; set; }
    }
}

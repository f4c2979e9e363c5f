/*
 * Viewable whose paint override draws nothing at all.
 */
using System.Drawing;

namespace RensaRix.UI {
    class WaitingAnimationViewable : AViewable {


        public override void paint(Graphics gxOff, Rectangle clip) {
        }
    }
}

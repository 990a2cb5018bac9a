/*
 * Turns a button's right edge into a drop-down area: while Menu is set, a left press there opens
 * the menu and bypasses the base press and release handling, tracked from down to up by
 * splitPressed. OnPaint marks the area with a divider and arrow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elifteg
{
    /// <summary>
    /// A button with a split part at its right edge: a press there shows Menu under the button
    /// and raises no Click; a press anywhere else is a plain Click.
    /// </summary>
    public class SplitButton : System.Windows.Forms.Button
    {
        private const int SplitWidth = 20;
        private bool splitPressed;

        public ContextMenuStrip Menu { get; set; }

        private bool InSplit(int x)
        {
            // Example: Width 100 makes x 80 and up the split area; with no Menu there is no split
            // area.
            return this.Menu != null && x >= this.Width - SplitWidth;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            this.splitPressed = mevent.Button == MouseButtons.Left && this.InSplit(mevent.X);
            if (this.splitPressed)
            {
                // The point is in button coordinates, so the menu opens left-aligned just under
                // the button.
                this.Menu.Show(this, new Point(0, this.Height));
            }
            else
            {
                base.OnMouseDown(mevent);
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (this.splitPressed)
            {
                // Reset so the next press is judged afresh.
                this.splitPressed = false;
            }
            else
            {
                base.OnMouseUp(mevent);
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (this.Menu == null) return;
            int left = this.Width - SplitWidth;
            int middle = left + SplitWidth / 2;
            // Example: Height 30 gives top 13, so the arrow spans y 13 to 18 near the vertical
            // middle.
            int top = this.Height / 2 - 2;
            Color color = this.Enabled ? SystemColors.ControlText : SystemColors.GrayText;
            using (Pen line = new Pen(SystemColors.ControlDark))
            using (Brush arrow = new SolidBrush(color))
            {
                pevent.Graphics.DrawLine(line, left, 4, left, this.Height - 5);
                pevent.Graphics.FillPolygon(arrow, new Point[] { new Point(middle - 4, top), new Point(middle + 5, top), new Point(middle, top + 5) });
            }
        }
    }
}

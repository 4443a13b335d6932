/*
 * A Button whose right SplitWidth pixels act as a drop-down arrow once SplitMenuStrip is set. A
 * left press there opens the menu and skips the base press handling, and arrowPressed then
 * swallows the Click that would follow until a mouse release or a key press clears it. OnPaint
 * draws the separator and the arrow over the normal face.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolvoZa
{
    /// <summary>
    /// Кнопка с выпадающим меню: щелчок по стрелке справа открывает SplitMenuStrip, по остальной части — обычный Click
    /// </summary>
    public class SplitButton : Button
    {
        private const int SplitWidth = 18;

        /// <summary>
        /// Кнопка мыши нажата на стрелке: отпускание не считается щелчком
        /// </summary>
        private bool arrowPressed;

        public SplitButton()
        {
            // Right padding keeps text and image out of the arrow strip, even while no menu is
            // set.
            Padding = new Padding(0, 0, SplitWidth, 0);
        }

        /// <summary>
        /// Меню, открываемое стрелкой
        /// </summary>
        public ContextMenuStrip SplitMenuStrip { get; set; }

        private bool OverArrow(Point location)
        {
            return SplitMenuStrip != null && location.X >= Width - SplitWidth;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            arrowPressed = e.Button == MouseButtons.Left && OverArrow(e.Location);
            if (arrowPressed)
            {
                // (0, Height) in the button's coordinates opens the menu under its bottom-left
                // corner.
                SplitMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            // Cleared only after the base call, so a Click raised while the base handles the
            // release is still suppressed.
            arrowPressed = false;
        }

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            arrowPressed = false;
            base.OnKeyDown(kevent);
        }

        protected override void OnClick(EventArgs e)
        {
            if (!arrowPressed)
            {
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (SplitMenuStrip == null)
            {
                return;
            }

            // Example: width 100 gives x = 82, separator lines at 82 and 83, and a triangle from
            // 87 to 94 on row middle - 1 with its tip at (90, middle + 3).
            int x = Width - SplitWidth;
            int middle = Height / 2;
            Brush arrowBrush = Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText;
            pevent.Graphics.DrawLine(SystemPens.ButtonShadow, x, 4, x, Height - 5);
            pevent.Graphics.DrawLine(SystemPens.ButtonHighlight, x + 1, 4, x + 1, Height - 5);
            pevent.Graphics.FillPolygon(arrowBrush, new[] {
                new Point(x + 5, middle - 1), new Point(x + 12, middle - 1), new Point(x + 8, middle + 3) });
        }
    }
}

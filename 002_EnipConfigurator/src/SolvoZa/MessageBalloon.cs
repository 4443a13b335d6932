/*
 * Shows a balloon ToolTip that points at one control. Show copies Title and TitleIcon into the
 * single ToolTip, wraps Text to MaximumWidth with Wrap and places the balloon at the point of the
 * control that AnchorPoint picks from Align; Hide takes it off that control. Visible only records
 * whether Show or Hide was called last.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SolvoZa
{
    /// <summary>
    /// Всплывающее сообщение-«облачко», указывающее на элемент управления
    /// </summary>
    public class MessageBalloon
    {
        private readonly Control _parent;
        private readonly ToolTip _toolTip = new ToolTip();

        /// <param name="parent">Элемент, на который указывает облачко</param>
        public MessageBalloon(Control parent)
        {
            _parent = parent;
            _toolTip.IsBalloon = true;
            Align = BalloonAlignment.TopRight;
        }

        public string Text { get; set; }
        public string Title { get; set; }
        public TooltipIcon TitleIcon { get; set; }

        /// <summary>
        /// Точка элемента, на которую указывает облачко
        /// </summary>
        public BalloonAlignment Align { get; set; }

        /// <summary>
        /// Наибольшая ширина облачка в точках (0 — без ограничения); длинные строки переносятся по словам
        /// </summary>
        public int MaximumWidth { get; set; }

        public bool Visible { get; private set; }

        public void Show()
        {
            _toolTip.ToolTipTitle = Title ?? "";
            // The cast keeps the number, so each TooltipIcon value must equal the ToolTipIcon
            // value it stands for.
            _toolTip.ToolTipIcon = (ToolTipIcon)TitleIcon;
            _toolTip.Show(Wrap(Text ?? ""), _parent, AnchorPoint());
            Visible = true;
        }

        public void Hide()
        {
            _toolTip.Hide(_parent);
            Visible = false;
        }

        private Point AnchorPoint()
        {
            int right = _parent.Width, bottom = _parent.Height;
            // The point is in the control's own coordinates. Example: for a 100×30 control,
            // TopMiddle gives (50, 0) and MiddleRight (100, 15); BottomRight and any value not
            // listed fall to the default, the bottom-right corner.
            switch (Align)
            {
                case BalloonAlignment.TopLeft: return new Point(0, 0);
                case BalloonAlignment.TopMiddle: return new Point(right / 2, 0);
                case BalloonAlignment.TopRight: return new Point(right, 0);
                case BalloonAlignment.MiddleLeft: return new Point(0, bottom / 2);
                case BalloonAlignment.MiddleRight: return new Point(right, bottom / 2);
                case BalloonAlignment.BottomLeft: return new Point(0, bottom);
                case BalloonAlignment.BottomMiddle: return new Point(right / 2, bottom);
                default: return new Point(right, bottom);
            }
        }

        private string Wrap(string text)
        {
            if (MaximumWidth <= 0)
            {
                return text;
            }

            Font font = SystemFonts.StatusFont;
            var result = new StringBuilder();
            // CRLF is turned into LF first so both kinds of line end split alike; each source line
            // is wrapped on its own and keeps its break.
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                string current = "";
                foreach (string word in line.Split(' '))
                {
                    string candidate = current.Length == 0 ? word : current + " " + word;
                    // A word starts a new line only when the current line already holds something,
                    // so a single word wider than MaximumWidth stays whole on its own line.
                    // Example: with MaximumWidth 50, if "aa bb" measures 40 and "aa bb cc" 60, the
                    // result is "aa bb", CRLF, "cc".
                    if (current.Length > 0 && TextRenderer.MeasureText(candidate, font).Width > MaximumWidth)
                    {
                        result.Append(current).Append("\r\n");
                        candidate = word;
                    }
                    current = candidate;
                }
                result.Append(current).Append("\r\n");
            }
            // Every line got a trailing CRLF; the last one is cut off here, so empty text comes
            // back as an empty string.
            return result.ToString(0, result.Length - 2);
        }
    }
}

/*
 * Holds the drawing resources shared by one or more views: fixed brushes and pens for three
 * colour-coded phases, a dashed gray guide pen, arrow-tipped phase pens and two Tahoma fonts. All
 * of them are created once in the static constructor and shared by every caller. Because the
 * properties have public setters, replacing one changes drawing everywhere. Small helpers draw a
 * centred message on a black background, measure a padded text box for a label, and test a
 * rectangle against a set of already placed rectangles.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EnipConfigurator
{
    public class DrawHelper
    {
        // Helper members
        public static SolidBrush DefaultBrush { get; set;}
        public static SolidBrush PhaseABrush { get; set; }
        public static SolidBrush PhaseBBrush { get; set; }
        public static SolidBrush PhaseCBrush { get; set; }
        public static SolidBrush DarkGrayBrush { get; set; }
        public static Pen DefaultPen { get; set; }
        public static Pen PhaseAPen { get; set; }
        public static Pen PhaseBPen { get; set; }
        public static Pen PhaseCPen { get; set; }
        public static Pen PhaseAArrowPen { get; set; }
        public static Pen PhaseBArrowPen { get; set; }
        public static Pen PhaseCArrowPen { get; set; }
        public static Pen DarkGrayPen { get; set; }
        public static Font SmallFont { get; set; }
        public static Font MediumFont { get; set; }
        /// <summary>
        /// Depends on SmallFont, so replacing SmallFont changes FontHeight, HalfFontHeight and the
        /// padding that GetStringRectangle adds.
        /// </summary>
        public static float FontHeight
        {
            get { return SmallFont.GetHeight(); }
        }

        public static float HalfFontHeight
        {
            get { return FontHeight * 0.5f; }
        }

        static DrawHelper()
        {
            DefaultBrush = new SolidBrush(Color.White);
            PhaseABrush = new SolidBrush(Color.FromArgb(255, 216, 0));
            PhaseBBrush = new SolidBrush(Color.FromArgb(78, 255, 0));
            PhaseCBrush = new SolidBrush(Color.FromArgb(255, 56, 24));
            DarkGrayBrush = new SolidBrush(Color.FromArgb(64, 64, 64));
            DefaultPen = new Pen(DefaultBrush);
            PhaseAPen = new Pen(PhaseABrush);
            PhaseBPen = new Pen(PhaseBBrush);
            PhaseCPen = new Pen(PhaseCBrush);
            DarkGrayPen = new Pen(DarkGrayBrush);
            // The dash pattern is scaled by pen width; at width 1 this gives 10 units drawn and 5
            // units skipped.
            DarkGrayPen.DashStyle = DashStyle.Dash;
            DarkGrayPen.DashPattern = new float[] { 10f, 5f };

            PhaseAArrowPen = new Pen(PhaseABrush);
            PhaseBArrowPen = new Pen(PhaseBBrush);
            PhaseCArrowPen = new Pen(PhaseCBrush);
            PhaseAArrowPen.EndCap = LineCap.Custom;
            PhaseBArrowPen.EndCap = LineCap.Custom;
            PhaseCArrowPen.EndCap = LineCap.Custom;
            // All three arrow pens share this single cap object and the width 1.6, so arrows look
            // the same for every phase.
            PhaseAArrowPen.CustomEndCap = new AdjustableArrowCap(2.5f, 7f);
            PhaseBArrowPen.CustomEndCap = PhaseAArrowPen.CustomEndCap;
            PhaseCArrowPen.CustomEndCap = PhaseAArrowPen.CustomEndCap;
            PhaseAArrowPen.Width = 1.6f;
            PhaseBArrowPen.Width = PhaseAArrowPen.Width;
            PhaseCArrowPen.Width = PhaseAArrowPen.Width;

            SmallFont = new Font("Tahoma", 7f);
            MediumFont = new Font("Tahoma", 9f);
        }

        public static void DrawMessage(Graphics graphics, string message)
        {
            RectangleF bounds = graphics.VisibleClipBounds;
            // Shrinks the visible area by one pixel in each dimension before filling it black.
            RectangleF clipBounds = new RectangleF(bounds.Location, new SizeF(graphics.VisibleClipBounds.Width - 1, graphics.VisibleClipBounds.Height - 1));
            float width = clipBounds.Right - clipBounds.Left;
            // Height is reduced by 10% before halving. For a 200×100 clip, height is 99 − 9.9 =
            // 89.1, so the text's top sits at y 44.55. The x position centres the text across the
            // 199-pixel width.
            float height = clipBounds.Bottom - clipBounds.Top - 0.1f * clipBounds.Height;
            SizeF messageSize = graphics.MeasureString(message, MediumFont);

            graphics.FillRectangle(Brushes.Black, clipBounds);
            graphics.DrawString(message, MediumFont, Brushes.Gray, new PointF(0.5f * (width - messageSize.Width), 0.5f * height));
        }
        
        public static RectangleF GetStringRectangle(Graphics graphics, string s, PointF location)
        {
            SizeF value = graphics.MeasureString(s, SmallFont);
            RectangleF result = new RectangleF(location, value);
            // Pads the box by a quarter of the font height above and below. With a 12-pixel font,
            // the box grows 3 pixels on each side, and its top moves up 3 pixels.
            result.Inflate(0f, 0.5f * HalfFontHeight);
            return result;
        }

        public static bool Intersects(RectangleF rectangle, IEnumerable<RectangleF> rectangles)
        {
            bool result = false;
            // Checks every rectangle without stopping early. An empty sequence returns false.
            foreach (RectangleF test in rectangles)
            {
                result |= test.IntersectsWith(rectangle);
            }

            return result;
        }
    }
}

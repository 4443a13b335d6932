/*
 * Extends a status-strip label with two independent 15-second timeouts. Plain Text is cleared
 * automatically unless Permanent is set. Notify shows a separate message as a highlighted banner,
 * painted over the label's left 75% from the label's Paint event. A right-click or the timeout
 * hides the banner. Setting non-empty Text hides any banner, and each new text or message restarts
 * its own countdown from the full interval.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SolvoZa
{
    public class StatusLabel : ToolStripStatusLabel
    {
        /// <summary>
        /// Owns the banner state. It subscribes to the parent's Paint and MouseDown events in its
        /// constructor and never unsubscribes, so it lives as long as the label.
        /// </summary>
        private class Notifier
        {
            private string _message;
            private Timer hideTimer;
            private StringFormat stringFormat;
            private StatusLabel Parent;

            internal Notifier(StatusLabel parent)
            {
                if (parent == null)
                    throw new ArgumentNullException("parent");

                Parent = parent;

                hideTimer = new Timer();
                
                stringFormat = new StringFormat();

                Parent.Paint += new PaintEventHandler(Parent_Paint);
                Parent.MouseDown += new MouseEventHandler(Parent_MouseDown);
                // 15000 ms is 15 seconds before the banner is hidden.
                hideTimer.Interval = 15000;
                hideTimer.Tick += new EventHandler(hideTimer_Tick);

                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            }

            internal void Notify(string message)
            {
                // Stopping before restarting gives each new message the full 15 seconds. An empty
                // message leaves the timer stopped, and the repaint then draws nothing, which
                // hides the banner.
                hideTimer.Stop();
                _message = message;
                if (!string.IsNullOrEmpty(message))
                {
                    hideTimer.Start();
                }
                Parent.Invalidate();
            }

            private void Draw(PaintEventArgs e)
            {
                if (!string.IsNullOrEmpty(_message))
                {
                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

                    // Both values are overwritten by MeasureString's out parameters and are only
                    // read through it.
                    int charactersFitted = _message.Length;
                    int linesFilled = 1;

                    const float strictPercent = 0.75f;
                    // The banner spans 75% of the clip width at full height. Text is limited to
                    // that width minus the left padding, on one line, with an ellipsis when it is
                    // cut.
                    SizeF backgroundMax = new System.Drawing.SizeF(e.ClipRectangle.Width * strictPercent, e.ClipRectangle.Height);
                    SizeF messageMax = new SizeF(backgroundMax.Width - Parent.Padding.Left, backgroundMax.Height - Parent.Padding.Vertical);

                    SizeF messageRect = e.Graphics.MeasureString(_message, Parent.Font, messageMax, stringFormat, out charactersFitted, out linesFilled);
                    RectangleF background = new RectangleF(e.ClipRectangle.Location, backgroundMax);
                    // Centres the text vertically. For a 22-pixel clip and 13-pixel text with zero
                    // top padding, y is 0.5 × (22 − 13) = 4.5, and x is the 20-pixel left padding.
                    PointF messagePoint = new PointF(Parent.Padding.Left, Parent.Padding.Top + 0.5f * (e.ClipRectangle.Height - messageRect.Height));

                    e.Graphics.FillRectangle(SystemBrushes.Highlight, background);
                    e.Graphics.DrawString(_message, Parent.Font, SystemBrushes.HighlightText, new RectangleF(messagePoint, messageMax), stringFormat);
                }
            }

            void Parent_MouseDown(object sender, MouseEventArgs e)
            {
                // Only the right button dismisses the banner; other clicks leave it shown.
                if (e.Button == MouseButtons.Right)
                    Notify(string.Empty);
            }

            void Parent_Paint(object sender, PaintEventArgs e)
            {
                Draw(e);
            }

            void hideTimer_Tick(object sender, EventArgs e)
            {
                Notify(string.Empty);
            }
        }


        /// <summary>
        /// These back DefaultMargin and DefaultPadding and hold the same values the constructor
        /// assigns, (0,1,0,0) and (20,0,0,0).
        /// </summary>
        static Padding DefaultMarginStatic;
        static Padding DefaultPaddingStatic;
        protected override Padding DefaultMargin { get { return DefaultMarginStatic; } }
        protected override Padding DefaultPadding { get { return DefaultPaddingStatic; } }

        [DefaultValue(ContentAlignment.MiddleLeft)]
        public new ContentAlignment ImageAlign
        {
            get { return base.ImageAlign; }
            set { base.ImageAlign = value; }
        }

        private bool permanent;
        
        private Timer clearTextTimer;
        private Notifier notifier;

        [DefaultValue(false)]
        public bool Permanent
        {
            get
            {
                return permanent;
            }

            set
            {
                // Turning Permanent on stops any pending clear. Turning it off enables the timer,
                // so the current text is cleared 15 seconds later.
                if (permanent != value)
                {
                    clearTextTimer.Enabled = !value;
                    permanent = value;
                }
            }
        }

        [DefaultValue(true)]
        public new bool Spring
        {
            get { return base.Spring; }
            set { base.Spring = value; }
        }

        [DefaultValue(ContentAlignment.MiddleLeft)]
        public override ContentAlignment TextAlign
        {
            get { return base.TextAlign; }
            set { base.TextAlign = value; }
        }

        [DefaultValue(TextImageRelation.ImageBeforeText)]
        public new TextImageRelation TextImageRelation
        {
            get { return base.TextImageRelation; }
            set { base.TextImageRelation = value; }
        }

        static StatusLabel()
        {
            DefaultMarginStatic = new Padding(0, 1, 0, 0);
            DefaultPaddingStatic = new Padding(20, 0, 0, 0);
        }

        public StatusLabel()
        {
            Spring = true;
            Margin = new Padding(0, 1, 0, 0);
            Padding = new Padding(20, 0, 0, 0);
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;

            clearTextTimer = new Timer();
            clearTextTimer.Interval = 15000;
            clearTextTimer.Tick += new EventHandler(clearTextTimer_Tick);

            notifier = new Notifier(this);
        }

        public void Notify(string message)
        {
            notifier.Notify(message);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!DesignMode)
            {
                // In design mode no timers run and the banner is untouched. Otherwise the pending
                // clear is cancelled, so the new text gets the full interval.
                clearTextTimer.Stop();

                if (!string.IsNullOrEmpty(Text))
                {
                    // New non-empty text hides the banner so it does not cover the text. Empty
                    // text leaves any banner in place.
                    notifier.Notify(string.Empty); 
                    if (!Permanent)
                    {
                        clearTextTimer.Start();
                    }
                }
            }
            base.OnTextChanged(e);
        }

        void clearTextTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the clear happen once. Setting empty Text re-enters
            // OnTextChanged, which then leaves the timer stopped.
            clearTextTimer.Stop();
            Text = string.Empty;
        }
    }
}

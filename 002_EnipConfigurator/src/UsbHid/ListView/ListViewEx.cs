using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SolvoZa
{
    /// <summary>
    /// The ListView control looks good in XP style and theme.For windows
    /// versions less than XP we can set up themes , which wont workout always.
    /// There wont be an insertion mark for the ListView in that case.
    /// 
    /// This control solves that problem providing a ListView with Insertion 
    /// Mark (which is shows only in case of dragging in XP Style supported systems)
    /// In all other cases it will behave as it is.
    /// 
    /// Also we have provide a functionality to copy the items into the Clip
    /// board on the ListView context, just pass a CTRL + C (Copy) command and
    /// the entire listitems will be copied to the clipboard in a view
    /// in which we an easily pass these values to a sheet program
    /// 
    /// To CopyEnable you have to set the control property CopyEnabled
    /// </summary>

    [ToolboxBitmap(typeof(ListView))]
    public class ListViewEx : ListView
    {
        #region Fields

        private const int WM_VSCROLL = 277;
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;

        private bool ItemDragging;
        private bool prevAppearsAfterItem;
        private Pen pen;
        private Bitmap bitmap;
        private System.Windows.Forms.Timer scrollTimer;
        private int scrollDirection;
        private int prevIndex = -1;

        #endregion

        #region Properties

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListViewItem BottomItem
        {
            // Hit-test just above the bottom edge of the display area. When the list is shorter
            // than the view, nothing is hit and the last item is used, so at least one item must
            // exist.
            get { return GetItemAt(10, this.DisplayRectangle.Bottom - 1) ?? Items[Items.Count - 1]; }
        }

        [DefaultValue(true)]
        public bool CopyEnabled { get; set; }

        #endregion

        #region Constructors

        public ListViewEx()
        {
            InitializePen();

            CopyEnabled = true;

            scrollTimer = new System.Windows.Forms.Timer();
            scrollTimer.Tick += new EventHandler(scrollTimer_Tick);

            // Setup double buffering
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Without EnableNotifyMessage, OnNotifyMessage is not called and the filter below has
            // no effect.
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the Pen to draw the dash inthe ListView in XP style themes
        /// </summary>
        private void InitializePen()
        {
            pen = new Pen(SystemColors.ControlDarkDark);
            pen.DashPattern = new float[] { 2, 2 };
        }

        /// <summary>
        /// Draw the Insertion mark for the ListView
        /// </summary>
        private void DrawInsertionMark()
        {
            // XP supports DoubleBuffer internally, so drawing the mark separately was not needed
            if (Environment.OSVersion.Version.Major > 5)
                return;

            // Redraw only when the target row or side changes. DragOver fires repeatedly while the
            // mouse is still, and each redraw would copy the screen again.
            if (prevIndex != this.InsertionMark.Index ||
                prevAppearsAfterItem != this.InsertionMark.AppearsAfterItem)
            {
                // Locations have changed, erase previous mark and draw new one
                EraseInsertionMark();
                if (this.InsertionMark.Index != -1)
                {
                    Rectangle rectangle = this.Items[this.InsertionMark.Index].Bounds;
                    Point point = new Point(rectangle.Left,
                        this.InsertionMark.AppearsAfterItem ? rectangle.Bottom : rectangle.Top);

                    // Paranoid?
                    if (bitmap != null) bitmap.Dispose();

                    // The bitmap is one pen width tall, the height of the dashed line, so it
                    // covers exactly the pixels the mark overwrites.
                    bitmap = new Bitmap(rectangle.Width, (int)pen.Width);

                    // Copy from screen
                    if ((point.Y >= this.TopItem.Bounds.Top) &&
                        (point.Y < this.BottomItem.Bounds.Bottom || this.BottomItem.Index == this.Items.Count - 1))
                    {
                        Graphics gc = Graphics.FromImage(bitmap);
                        // The screen strip is copied before the line is drawn, so the saved bitmap
                        // holds the background under the mark. EraseInsertionMark paints that
                        // bitmap back to remove the mark.
                        gc.CopyFromScreen(this.PointToScreen(point), new Point(0, 0), bitmap.Size);
                        gc.Dispose();
                    }
                    Graphics graphics = this.CreateGraphics();
                    graphics.DrawLine(pen, point.X, point.Y, rectangle.Right, point.Y);
                    graphics.Dispose();
                }
                // Remember where the mark was drawn, so the erase restores pixels at that same
                // spot.
                prevIndex = this.InsertionMark.Index;
                prevAppearsAfterItem = this.InsertionMark.AppearsAfterItem;

                // If the items get moved during drag, we are screwed - Dispose bitmap too
                if (prevIndex == -1) bitmap.Dispose();
            }
        }

        /// <summary>
        /// Erase the mark previously drawn
        /// </summary>
        private void EraseInsertionMark()
        {
            EraseInsertionMark(false);
        }
        private void EraseInsertionMark(bool disposeBitmap)
        {
            // XP supports DoubleBuffer internally, so drawing the mark separately was not needed
            if (Environment.OSVersion.Version.Major > 5)
                return;

            if (this.View == View.Details || this.View == View.List)
            {
                // Items may have been removed since the mark was drawn, so prevIndex is
                // range-checked before indexing.
                if ((prevIndex > -1) && (prevIndex < this.Items.Count) && bitmap != null)
                {
                    Rectangle bounds = this.Items[prevIndex].Bounds;
                    int top = prevAppearsAfterItem ? bounds.Bottom : bounds.Top;
                    Graphics g = this.CreateGraphics();
                    g.DrawImage(bitmap, new Point(bounds.Left, top));
                    g.Dispose();
                }

                // On Dispose, reset index
                if (disposeBitmap)
                {
                    // Resetting to -1 makes the next DrawInsertionMark see a change and draw
                    // afresh.
                    prevIndex = -1;
                    bitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Each tick scrolls one line in scrollDirection. OnDragOver enables the timer while the
        /// cursor is in a scroll zone.
        /// </summary>
        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            // Send appropriate "Scroll" level depending on whether we are scrolling up or down
            NativeMethods.SendMessage(Handle, WM_VSCROLL, (IntPtr)scrollDirection, IntPtr.Zero);
        }

        /// <summary>
        /// Copies the contents of the selected items in the list view
        /// with a text represetation of columns into the cliboard
        /// </summary>
        private void CopyTextToClipboard()
        {
            // Builds tab-separated text: a header row, then one row per selected item. Columns
            // "Name","Id" with one item "a","1" give "Name\tId", newline, "a\t1", newline.
            StringBuilder sb = new StringBuilder();

            //Add the Header text to the clipboard text
            for (int i = 0; i < Columns.Count;i++)
            {
                //add a tab seperation in each column 
                sb.Append(this.Columns[i].Text);
                if (i < Columns.Count - 1)
                {
                    sb.Append("\t");
                }
            }

            sb.AppendLine();

            //Add the Item sub items to the clip board text
            foreach (ListViewItem item in this.SelectedItems)
            {
                // Row width follows each item's SubItems count, not Columns.Count, so a row can
                // have fewer or more fields than the header.
                for (int i = 0; i < item.SubItems.Count;i++ )
                {
                    //add a tab seperation in each item
                    sb.Append(item.SubItems[i].Text);
                    if (i < item.SubItems.Count - 1)
                    {
                        sb.Append("\t");
                    }
                }
                sb.AppendLine();
            }

            try
            {
                Clipboard.SetText(sb.ToString());
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Overriden Methods

        #region Drag-n-Drop

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);

            string[] formats = drgevent.Data.GetFormats();
            // Only a drag whose data has exactly one format, the ListView selected-item
            // collection, counts as an item drag. Other drags get no insertion mark and no
            // auto-scroll.
            ItemDragging = ((formats.Length == 1) && (formats[0] == "System.Windows.Forms.ListView+SelectedListViewItemCollection"));
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            if (!ItemDragging) return;

            Point point = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            int x = point.X;
            int y = point.Y;

            // Clamping y to the top item's top makes positions above the first visible row
            // hit-test that row.
            ListViewItem item = GetItemAt(x, Math.Max(y, this.TopItem.Bounds.Top));
            // If item is null, we are most likely after the last item
            if (item == null)
            {
                // May be we are to the right of last item
                if (x > this.TopItem.Bounds.Right)
                {
                    EraseInsertionMark(true);
                    throw new InvalidOperationException("Can't drag outside the items area");
                }
                item = this.BottomItem;
            }

            int index = item.Index;

            // Consider only Detailsview and ListView for now
            bool verticalList = (View == View.Details || View == View.List);
            if (index > -1)
            {
                Rectangle rect = item.GetBounds(ItemBoundsPortion.Entire);
                // The insertion side is decided by the item's midpoint. In a vertical list with a
                // row at Top 40 and Height 16, y > 48 puts the mark after the item.
                if (verticalList && y > (rect.Top + rect.Height / 2) ||
                    !verticalList && x > (rect.Left + rect.Width / 2))

                    this.InsertionMark.AppearsAfterItem = true;
                else
                    this.InsertionMark.AppearsAfterItem = false;
            }
            this.InsertionMark.Index = index;

            // Manual drawing is done only for Details and List, matching the views
            // EraseInsertionMark handles.
            if (verticalList) DrawInsertionMark();

            // Scroll up if we are near the top
            if (y <= (2 * Font.Height))
            {
                scrollDirection = SB_LINEUP;
                scrollTimer.Enabled = true;
            }
            // Scroll down if we are near bottom
            else if (y >= (this.ClientSize.Height - (Font.Height / 2)))
            {
                scrollDirection = SB_LINEDOWN;
                scrollTimer.Enabled = true;
            }
            else
                scrollTimer.Enabled = false;
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);

            if (!ItemDragging)
                return;

            scrollTimer.Enabled = false;
            this.InsertionMark.Index = -1;
            EraseInsertionMark(true);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (ItemDragging)
            {
                scrollTimer.Enabled = false;
                EraseInsertionMark(true);
            }

            // Erase before base.OnDragDrop runs. Drop handlers may move items, and the erase looks
            // up Items[prevIndex].Bounds, which would then point at a different row.
            base.OnDragDrop(drgevent);
            InsertionMark.Index = -1;
        }
        #endregion Dran-n-Drop


        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // The pen colour follows SystemColors, so it is rebuilt when system colours change.
            InitializePen();
        }

        protected override void OnNotifyMessage(Message m)
        {
            //Filter out the WM_ERASEBKGND message
            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }
        }

        /// <summary>
        /// Invokes the Ctrl + C key to copy text into
        /// the clipboard
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                if (CopyEnabled)
                {
                    CopyTextToClipboard();
                }
            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                this.BeginUpdate();
                // BeginUpdate/EndUpdate make the control repaint once rather than once per
                // selected item.
                foreach (ListViewItem item in this.Items)
                {
                    item.Selected = true;
                }
                this.EndUpdate();
            }
            
            // The base handler still runs for every key, including Ctrl+C and Ctrl+A.
            base.OnKeyDown(e);
        }
        #endregion
    }
}

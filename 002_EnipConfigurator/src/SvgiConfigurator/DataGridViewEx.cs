/*
 * Adjusts the WinForms DataGridView's defaults for use as a read-mostly grid. Users cannot add,
 * delete or resize rows, row headers are hidden, cell and header borders are off, and null cells
 * show a dash. Each re-declared property only forwards to the base property. Its DefaultValue
 * attribute matches the value the constructor sets, so the designer does not write these defaults
 * into form code. The CellValidated event is raised only for a cell that is in edit mode.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace SolvoZa
{
    public class DataGridViewEx : DataGridView
    {
        /// <summary>
        /// The attribute tells the designer and property grid that false is the default. It must
        /// agree with the constructor's assignment, or designed forms will serialize or reset the
        /// property inconsistently.
        /// </summary>
        [DefaultValue(false)]
        public new bool AllowUserToAddRows
        {
            get { return base.AllowUserToAddRows; }
            set { base.AllowUserToAddRows = value; }
        }

        [DefaultValue(false)]
        public new bool AllowUserToDeleteRows
        {
            get { return base.AllowUserToDeleteRows; }
            set { base.AllowUserToDeleteRows = value; }
        }

        [DefaultValue(true)]
        public new bool AllowUserToOrderColumns
        {
            get { return base.AllowUserToOrderColumns; }
            set { base.AllowUserToOrderColumns = value; }
        }

        [DefaultValue(false)]
        public new bool AllowUserToResizeRows
        {
            get { return base.AllowUserToResizeRows; }
            set { base.AllowUserToResizeRows = value; }
        }

        [DefaultValue(BorderStyle.Fixed3D)]
        public new BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }
        
        [DefaultValue(DataGridViewCellBorderStyle.None)]
        public new DataGridViewCellBorderStyle CellBorderStyle
        {
            get { return base.CellBorderStyle; }
            set { base.CellBorderStyle = value; }
        }

        [DefaultValue(DataGridViewHeaderBorderStyle.None)]
        public new DataGridViewHeaderBorderStyle ColumnHeadersBorderStyle
        {
            get { return base.ColumnHeadersBorderStyle; }
            set { base.ColumnHeadersBorderStyle = value; }
        }

        [DefaultValue(DataGridViewColumnHeadersHeightSizeMode.AutoSize)]
        public new DataGridViewColumnHeadersHeightSizeMode ColumnHeadersHeightSizeMode
        {
            get { return base.ColumnHeadersHeightSizeMode; }
            set { base.ColumnHeadersHeightSizeMode = value; }
        }

        /// <summary>
        /// Not set by the base grid. It starts with the same null dash as DefaultCellStyle and a
        /// ControlLight background, and callers can apply it to cells.
        /// </summary>
        public DataGridViewCellStyle InactiveCellStyle { get; set; }

        [DefaultValue(false)]
        public new bool RowHeadersVisible
        {
            get { return base.RowHeadersVisible; }
            set { base.RowHeadersVisible = value; }
        }

        public DataGridViewEx()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = true;
            AllowUserToResizeRows = false;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.Fixed3D;
            CellBorderStyle = DataGridViewCellBorderStyle.None;
            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            InactiveCellStyle = new DataGridViewCellStyle();
            RowHeadersVisible = false;

            // Any cell whose value is null or DBNull displays this dash instead of an empty cell.
            DefaultCellStyle.NullValue = "—";
            InactiveCellStyle.NullValue = DefaultCellStyle.NullValue;
            InactiveCellStyle.BackColor = SystemColors.ControlLight;
        }

        /// <summary>
        /// Calls base only when the validated cell is still in edit mode, so CellValidated handlers
        /// do not run for cells that were never edited.
        /// </summary>
        protected override void OnCellValidated(DataGridViewCellEventArgs e)
        {
            if (this[e.ColumnIndex, e.RowIndex].IsInEditMode)
            {
                base.OnCellValidated(e);
            }
        }
    }
}

namespace EnipConfigurator {
    partial class DiagramPanel {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.Windows.Forms.Panel pTitle;
        private System.Windows.Forms.Panel pBorder;
        private System.Windows.Forms.Panel pGraph;
        private System.Windows.Forms.ContextMenuStrip cmiVisibleValues;
        private System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.Panel panel1;
        private SolvoZa.DataGridViewEx dgvAngles;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pTitle = new System.Windows.Forms.Panel();
            this.lTitle = new System.Windows.Forms.Label();
            this.pBorder = new System.Windows.Forms.Panel();
            this.pGraph = new System.Windows.Forms.Panel();
            this.cmiVisibleValues = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvAngles = new SolvoZa.DataGridViewEx();
            this.pTitle.SuspendLayout();
            this.pBorder.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAngles)).BeginInit();
            this.SuspendLayout();
            // 
            // pTitle
            // 
            this.pTitle.Controls.Add(this.lTitle);
            this.pTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pTitle.Location = new System.Drawing.Point(0, 0);
            this.pTitle.Name = "pTitle";
            this.pTitle.Size = new System.Drawing.Size(600, 28);
            this.pTitle.TabIndex = 0;
            // 
            // lTitle
            // 
            this.lTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lTitle.Location = new System.Drawing.Point(0, 0);
            this.lTitle.Name = "lTitle";
            this.lTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lTitle.Size = new System.Drawing.Size(600, 28);
            this.lTitle.TabIndex = 3;
            this.lTitle.Text = "Векторная диаграмма";
            this.lTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pBorder
            // 
            this.pBorder.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pBorder.Controls.Add(this.pGraph);
            this.pBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBorder.Location = new System.Drawing.Point(0, 28);
            this.pBorder.Name = "pBorder";
            this.pBorder.Padding = new System.Windows.Forms.Padding(1);
            this.pBorder.Size = new System.Drawing.Size(600, 568);
            this.pBorder.TabIndex = 1;
            // 
            // pGraph
            // 
            this.pGraph.BackColor = System.Drawing.Color.Black;
            this.pGraph.ContextMenuStrip = this.cmiVisibleValues;
            this.pGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pGraph.Location = new System.Drawing.Point(1, 1);
            this.pGraph.Name = "pGraph";
            this.pGraph.Size = new System.Drawing.Size(598, 566);
            this.pGraph.TabIndex = 0;
            this.pGraph.TabStop = true;
            this.pGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pGraph_Paint);
            // 
            // cmiVisibleValues
            // 
            this.cmiVisibleValues.Name = "cmiVisibleValues";
            this.cmiVisibleValues.Size = new System.Drawing.Size(61, 4);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvAngles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 596);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.panel1.Size = new System.Drawing.Size(600, 56);
            this.panel1.TabIndex = 9;
            // 
            // dgvAngles
            // 
            this.dgvAngles.AllowUserToAddRows = false;
            this.dgvAngles.AllowUserToDeleteRows = false;
            this.dgvAngles.AllowUserToResizeColumns = false;
            this.dgvAngles.AllowUserToResizeRows = false;
            this.dgvAngles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAngles.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvAngles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvAngles.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvAngles.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAngles.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvAngles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAngles.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAngles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAngles.Location = new System.Drawing.Point(0, 5);
            this.dgvAngles.MultiSelect = false;
            this.dgvAngles.Name = "dgvAngles";
            this.dgvAngles.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAngles.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvAngles.RowHeadersVisible = false;
            this.dgvAngles.RowTemplate.DefaultCellStyle.NullValue = "—";
            this.dgvAngles.RowTemplate.Height = 24;
            this.dgvAngles.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvAngles.Size = new System.Drawing.Size(600, 51);
            this.dgvAngles.TabIndex = 9;
            this.dgvAngles.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAngles_ColumnHeaderMouseClick);
            this.dgvAngles.Leave += new System.EventHandler(this.dgvAngles_Leave);
            this.dgvAngles.SelectionChanged += new System.EventHandler(this.dgvAngles_SelectionChanged);
            // 
            // DiagramPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pBorder);
            this.Controls.Add(this.pTitle);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(600, 125);
            this.Name = "DiagramPanel";
            this.Size = new System.Drawing.Size(600, 652);
            this.pTitle.ResumeLayout(false);
            this.pBorder.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAngles)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

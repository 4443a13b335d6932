/*
 * Draws a phasor diagram of the three phase voltages and currents and, below it, a one-row
 * read-only grid of the values held by an AngleData. SetMeasurementData is the entry point: it
 * stores the data, computes an AngleData, fills the grid and calls UpdateValues, which refreshes
 * the three PhaseVectorPair objects, takes the largest voltage and current across them and calls
 * Draw. Draw renders into an off-screen bitmap, scaling each Vector against those maxima and
 * rotating it by the angles from AngleData. The context menu items toggle a pair's visibility, and
 * changing the selected grid column adds an arc for that angle, both leading back to Draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator {
    /// <summary>
    /// Векторная диаграмма.
    /// </summary>
    public partial class DiagramPanel : UserControl {
        /// <summary>
        /// Set by the first SelectionChanged event; until then, selection events clear the
        /// selection instead of redrawing.
        /// </summary>
        private bool doneThat;
        /// <summary>
        /// Data last passed to SetMeasurementData; null means nothing is selected, and Draw shows
        /// "Нет данных".
        /// </summary>
        private MeasurementData MeasurementData;
        /// <summary>
        /// Angles derived from MeasurementData; read by the grid, by Draw for the arc and by
        /// PhaseVectorPair.UpdatePoints for vector directions.
        /// </summary>
        private AngleData AngleData;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public DiagramPanel() {
            // The grid must exist before columns and the single row are added below.
            this.InitializeComponent();

            // A fresh AngleData is used only to enumerate its quantities, so the grid gets one
            // column per quantity in the same order that SetMeasurementData later indexes with
            // AngleData[i].
            AngleData data = new AngleData();
            DataGridViewTextBoxColumn column;
            foreach (Quantity quantity in data) {
                column = new DataGridViewTextBoxColumn();
                // Header is the short name, followed by ", " and the unit only when the unit is
                // non-empty.
                column.HeaderText = quantity.Definition.ShortName + (string.IsNullOrEmpty(quantity.Definition.Unit) ? string.Empty : ", " + quantity.Definition.Unit);
                this.dgvAngles.Columns.Add(column);
            }
            // The grid always has exactly one row; SetMeasurementData overwrites it and Draw reads
            // Rows[0].
            this.dgvAngles.Rows.Add();
            this.dgvAngles.Rows[0].Height = 30;

            // Sorting is disabled so a header click does not reorder anything;
            // dgvAngles_ColumnHeaderMouseClick selects the column's cell instead.
            foreach (DataGridViewColumn column2 in this.dgvAngles.Columns) {
                column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Start with no cell selected, so no angle arc is drawn.
            foreach (DataGridViewCell cell in this.dgvAngles.Rows[0].Cells) {
                cell.Selected = false;
            }

            // One pair per phase in the order A, B, C; Draw paints them in reverse, so phase A
            // ends on top.
            this.VectorPairs = new PhaseVectorPair[] { new PhaseVectorPair(this, Phase.A), new PhaseVectorPair(this, Phase.B), new PhaseVectorPair(this, Phase.C) };
            // Each menu item holds its pair and flips its Visible flag when clicked.
            foreach (var vectorPair in this.VectorPairs) {
                this.cmiVisibleValues.Items.Add(new ContextMenuItem(vectorPair));
            }
        }

        /// <summary>
        /// Fixed at three pairs by the constructor; iterated by UpdateValues and Draw.
        /// </summary>
        private PhaseVectorPair[] VectorPairs;
        /// <summary>
        /// Largest voltage and largest current over all three pairs, including hidden ones, so
        /// hiding a phase does not rescale the others.
        /// </summary>
        private float maxVoltage;
        private float maxCurrent;

        /// <summary>
        /// Установить данные для отображения.
        /// </summary>
        /// <param name="measurementData">данные</param>
        public void SetMeasurementData(MeasurementData measurementData) {
            // Stored before AngleData is computed because Draw and PhaseVectorPair.Update read
            // this field.
            this.MeasurementData = measurementData;

            // Entries left null are shown by the grid as "—", the NullValue set on the row
            // template.
            object[] values = new object[this.dgvAngles.ColumnCount];
            if (this.MeasurementData == null) { //пустой селектор
                // With no data, an empty AngleData leaves every quantity without a value, so every
                // cell shows "—".
                this.AngleData = new AngleData();
            }
            else {
                this.AngleData = AngleData.Calculate(this.MeasurementData);
            }
            // Index i matches column i because the columns were built from the same AngleData
            // enumeration.
            for (int i = 0; i < values.Length; i++) {
                Quantity quantity = this.AngleData[i];
                if (quantity.Value != null) {
                    if (quantity.Definition.PhysicalMeaning == PhysicalMeaning.Angle) {
                        // Angles are converted from radians to degrees and rounded to two places;
                        // for example π/6 becomes 30.
                        values[i] = Math.Round(180f / (float)Math.PI * (float)quantity.Value, 2);
                    }
                    else {
                        values[i] = (float)quantity.Value;
                    }
                }
            }
            this.dgvAngles.Rows[0].SetValues(values);
            // Refreshes the vectors and redraws after the grid is updated.
            this.UpdateValues();
        }

        /// <summary>
        /// Обновить данные и перерисовать диаграмму.
        /// </summary>
        private void UpdateValues() {
            // Reset to zero so the maxima reflect only the current data; with no data every Value
            // is 0.
            this.maxVoltage = 0;
            this.maxCurrent = 0;
            foreach (var vectorPair in this.VectorPairs) {
                // Must run before the maxima are read, since Update copies new values into the
                // pair's vectors.
                vectorPair.Update();
                this.maxVoltage = Math.Max(vectorPair.Voltage.Value, this.maxVoltage);
                this.maxCurrent = Math.Max(vectorPair.Current.Value, this.maxCurrent);
            }
            // Draw needs maxVoltage and maxCurrent for its scaling coefficients.
            this.Draw();
        }

        /// <summary>
        /// Перерисовать диаграмму.
        /// </summary>
        private void Draw() {
            // Draws directly on the panel's surface rather than on the Graphics of a
            // PaintEventArgs, so it can be called from outside Paint.
            Graphics graphics = this.pGraph.CreateGraphics();

            //ошибки
            if (this.MeasurementData == null) { //пустой селектор
                // The three checks run in order and each one ends drawing with a text message
                // instead of the diagram.
                DrawHelper.DrawMessage(graphics, "Нет данных");
                graphics.Dispose();
                return;
            }
            // AngleData reports whether it could derive every angle the diagram needs.
            if (!AngleData.IsCalculated) { //не смогли вычислить необходимые параметры
                DrawHelper.DrawMessage(graphics, "Недостаточно данных для построения диаграммы");
                graphics.Dispose();
                return;
            }
            // A three-wire network is reported with its own message and no vectors are drawn.
            if (MeasurementData.IsThreeWire()) { //считали по двухпроводной схеме, а у нас трехпроводная сеть
                DrawHelper.DrawMessage(graphics, "Недостаточно данных для построения диаграммы трехпроводной сети");
                graphics.Dispose();
                return;
            }

            //всё хорошо, можно рисовать диаграмму
            Bitmap bmp = new Bitmap(this.pGraph.Width, this.pGraph.Height); //рисуем на копии, чтобы картинка не мигала
            // All drawing goes to the bitmap and is copied to the panel in one DrawImage at the
            // end.
            Graphics g = Graphics.FromImage(bmp);

            //размеры областей
            RectangleF clipRectangle = g.VisibleClipBounds;
            // One pixel is taken off the width and height so the right and bottom edges stay
            // inside the bitmap.
            RectangleF border = new RectangleF(clipRectangle.Location, new SizeF(g.VisibleClipBounds.Width - 1, g.VisibleClipBounds.Height - 1));
            // topLeft is the bottom-left corner raised by 10% and bottomRight is the top-right
            // corner lowered by 10%, so the drawing band is 80% of the height. For a 598x566
            // bitmap: border 597x565, height 452, centralR 226, center (298.5, 282.5).
            PointF topLeft = new PointF(border.Left, border.Bottom - 0.1f * border.Height);
            PointF bottomRight = new PointF(border.Right, border.Top + 0.1f * border.Height);
            float width = bottomRight.X - topLeft.X;
            float height = topLeft.Y - bottomRight.Y;
            float centralR = height * 0.5f;
            float textOffset = 0.066f * height >= 7 ? 0.066f * height : 7;
            float textOffsetHalf = 0.5f * textOffset;
            // 30 degrees in radians, the step between the twelve grid spokes.
            double angle = 30.0 / 180.0 * Math.PI;

            // Center of the band; the outer circle below uses height as its diameter, so it
            // touches the top and bottom of the band.
            PointF center = new PointF(topLeft.X + 0.5f * width, bottomRight.Y + 0.5f * height);

            //рисуем стрелки
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Rendering settings applied before any drawing on the bitmap.
            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.CompositingQuality = CompositingQuality.HighSpeed;
            g.InterpolationMode = InterpolationMode.Low;

            //чёрный фон
            g.FillRectangle(Brushes.Black, border);
            //окружность
            g.DrawEllipse(DrawHelper.DarkGrayPen, new RectangleF(center.X - centralR, bottomRight.Y, height, height));
            //внутренний эллипс
            g.DrawEllipse(DrawHelper.DarkGrayPen, new RectangleF(center.X - 0.75f * centralR, bottomRight.Y + 0.25f * centralR, 0.75f * height, 0.75f * height));

            // Twelve spokes at 30° steps, measured clockwise from the top: X uses sin and Y
            // subtracts cos because screen Y grows downward. For i = 3 the spoke points right.
            for (int i = 0; i < 12; i++) {
                double complementaryAngle = angle * i;
                float complementarySin = (float)Math.Sin(complementaryAngle);
                float complementaryCos = (float)Math.Cos(complementaryAngle);
                PointF vector = new PointF(center.X + centralR * complementarySin, center.Y - centralR * complementaryCos);
                string textAngle = (i * 30).ToString();
                // The label size is measured without the "°" sign; sign 4 pushes each label 20
                // pixels off the spoke end instead of 5.
                g.DrawString(textAngle + "°", DrawHelper.SmallFont, DrawHelper.DarkGrayBrush, this.GetLabelLocation(center, vector, g.MeasureString(textAngle, DrawHelper.SmallFont), 4));
                g.DrawLine(DrawHelper.DarkGrayPen, center, vector);
            }

            //от вычисленных величин к длине векторов на диаграмме
            if (MeasurementData != null) {//можно рисовать
                // The largest current reaches the inner ellipse (0.75·R) and the largest voltage
                // reaches the outer circle. For example, with maxVoltage 230 and R 226, a 230 V
                // vector is 226 pixels long.
                float currentCoefficient = 0.75f * centralR / this.maxCurrent;
                float voltageCoefficient = centralR / this.maxVoltage;
                // Rectangles of labels already drawn; shared by all pairs so later labels that
                // would overlap them are skipped.
                List<RectangleF> rectangles = new List<RectangleF>();

                //Рассчитываем координаты векторов
                foreach (var vectorPair in this.VectorPairs) {
                    // Scale must precede UpdatePoints, which uses ScaledValue as the vector
                    // length.
                    vectorPair.Scale(currentCoefficient, voltageCoefficient);
                    vectorPair.UpdatePoints(center);
                }
                //рисуем векторы
                for (int i = this.VectorPairs.Length - 1; i >= 0; i--) {
                    this.VectorPairs[i].Draw(g);
                }
                //рисуем подписи
                foreach (var vectorPair in this.VectorPairs) {
                    vectorPair.DrawLabels(g, rectangles);
                }

                // An arc is drawn only for a selected column whose index is less than
                // AngleData.Count - 1.
                if (this.dgvAngles.SelectedCells.Count > 0 && this.dgvAngles.SelectedCells[0].ColumnIndex < this.AngleData.Count - 1) {
                    // DrawArc measures degrees clockwise from the +X axis, so -90 points up, where
                    // phase A's voltage is placed; tekAngle is therefore the direction of phase
                    // B's voltage, or 0 when that angle is missing.
                    float tekAngle = this.AngleData.ABVoltageAngle.Value != null ? (float)this.AngleData.ABVoltageAngle.Value * 180f / (float)Math.PI - 90 : 0;
                    float[] angles = new float[this.AngleData.Count - 1];
                    int selectedColumn = this.dgvAngles.SelectedCells[0].ColumnIndex;
                    Pen pen = new Pen(Brushes.White, 0.1f);
                    RectangleF arcRectangle = new RectangleF(center.X - 15, center.Y - 15, 30, 30);
                    for (int i = 0; i < angles.Length; i++) {
                        // Missing angles count as 0 degrees, giving an empty arc.
                        angles[i] = this.AngleData[i].Value != null ? (float)this.AngleData[i].Value * 180f / (float)Math.PI : 0;
                    }
                    // Start angle per column, paired with angles[selectedColumn] as the sweep; the
                    // arc is drawn on a 30-pixel circle around the center.
                    float[] startAngles = new float[] { -90, tekAngle + angles[2], tekAngle, -90, tekAngle, tekAngle + angles[2] };
                    g.DrawArc(pen, arcRectangle, startAngles[selectedColumn], angles[selectedColumn]);
                }
            }

            //точка пересечения
            g.FillEllipse(Brushes.Black, center.X - 2, center.Y - 2, 4, 4);

            // Copies the finished bitmap to the panel; if that throws, an error message is drawn
            // instead.
            try {
                graphics.DrawImage(bmp, 0, 0);
            }
            catch {
                DrawHelper.DrawMessage(graphics, "Ошибка при отрисовке");
            }
            finally {
                // The bitmap Graphics, the bitmap and the panel Graphics are released whether or
                // not the copy succeeded.
                g.Dispose();
                bmp.Dispose();
                graphics.Dispose();
            }
        }

        /// <summary>
        /// Вычислить координаты подписи векторной величины.
        /// </summary>
        /// <param name="center">координаты центра окружности</param>
        /// <param name="vector">координаты векторной величины</param>
        /// <param name="size">размер надписи</param>
        /// <returns>координаты</returns>
        private PointF GetLabelLocation(PointF center, PointF vector, SizeF size) {
            // Uses a unit sign, giving a 5-pixel gap between the vector tip and its label.
            return this.GetLabelLocation(center, vector, size, 1);
        }

        /// <summary>
        /// Вычислить координаты подписи векторной величины.
        /// </summary>
        /// <param name="center">координаты центра окружности</param>
        /// <param name="vector">координаты векторной величины</param>
        /// <param name="size">размер надписи</param>
        /// <param name="sign">знак смещения подписи</param>
        /// <returns>координаты</returns>
        private PointF GetLabelLocation(PointF center, PointF vector, SizeF size, float sign) {
            // Returns the top-left corner for DrawString: a label left of or above the center is
            // shifted by its full size plus the gap, one on the right or below is shifted by the
            // gap only, and one exactly on the axis is centered. For a tip at (cx, cy-226) with
            // sign 1, X is centered and Y moves up by height + 5.
            float labelX = vector.X;
            float labelY = vector.Y;

            //подбираем координаты левого нижнего или верхнего правого угла в зависимости от расположения вектора
            if (labelX < center.X) {
                labelX -= size.Width + 5 * sign;
            }
            else if (labelX == center.X) {
                labelX -= 0.5f * size.Width;
            }
            else {
                labelX += 5 * sign;
            }
            if (labelY < center.Y) {
                labelY -= size.Height + 5 * sign;
            }
            else if (labelY == center.Y) {
                labelY -= 0.5f * size.Height;
            }
            else {
                labelY += 5 * sign;
            }
            return new PointF(labelX, labelY);
        }

        /// <summary>
        /// Every repaint of the graph panel rebuilds the whole diagram from the stored data.
        /// </summary>
        private void pGraph_Paint(object sender, PaintEventArgs e) {
            this.Draw();
        }

        /// <summary>
        /// Пара векторов для одной фазы.
        /// </summary>
        private class PhaseVectorPair {
            /// <summary>
            /// Starts true; changed through Visible, which triggers a redraw.
            /// </summary>
            private bool visible;
            private DiagramPanel Parent;
            private Brush brush;
            private Pen pen;

            /// <summary>
            /// Выводить ли значения.
            /// </summary>
            internal bool Visible {
                get { return this.visible; }
                set {
                    // Redraws only on an actual change, so setting the same value costs nothing.
                    if (value != this.visible) {
                        this.visible = value;
                        this.Parent.UpdateValues();
                    }
                }
            }
            /// <summary>
            /// Phase is fixed to A, B or C by the constructor.
            /// </summary>
            internal Phase Phase { get; private set; }
            internal Vector Current { get; private set; }
            internal Vector Voltage { get; private set; }

            /// <summary>
            /// Конструктор класса.
            /// </summary>
            /// <param name="parent">родительский контрол</param>
            /// <param name="phase">фаза</param>
            internal PhaseVectorPair(DiagramPanel parent, Phase phase) {
                // Only phases A, B and C are accepted; any other value throws.
                if (parent == null) {
                    throw new ArgumentNullException("parent");
                }
                if (phase != Phase.A && phase != Phase.B && phase != Phase.C) {
                    throw new ArgumentException("Недопустимый параметр", "phase");
                }
                this.Parent = parent;
                this.Phase = phase;
                this.visible = true;

                switch (phase) {
                    case Phase.A:
                        this.brush = DrawHelper.PhaseABrush;
                        this.pen = DrawHelper.PhaseAArrowPen;
                        break;
                    case Phase.B:
                        this.brush = DrawHelper.PhaseBBrush;
                        this.pen = DrawHelper.PhaseBArrowPen;
                        break;
                    case Phase.C:
                        this.brush = DrawHelper.PhaseCBrush;
                        this.pen = DrawHelper.PhaseCArrowPen;
                        break;
                }

                // Looks for this phase's first-harmonic float definitions for current and voltage,
                // and stops as soon as both have been found.
                foreach (var definition in QuantityDefinition.Definitions) {
                    if (definition.Phase == phase && definition.Harmonic == Harmonic.First && definition.ValueType == typeof(float)) {
                        if (definition.PhysicalMeaning == PhysicalMeaning.Current) {
                            this.Current = new Vector(this.Parent, definition);
                        }
                        else if (definition.PhysicalMeaning == PhysicalMeaning.Voltage) {
                            this.Voltage = new Vector(this.Parent, definition);
                        }
                    }
                    if (this.Current != null && this.Voltage != null) {
                        break;
                    }
                }
            }

            /// <summary>
            /// Обновиться.
            /// </summary>
            internal void Update() {
                // Reads the parent's current MeasurementData, so it must be called after
                // SetMeasurementData has stored it.
                this.Current.SetValue(this.Parent.MeasurementData);
                this.Voltage.SetValue(this.Parent.MeasurementData);
            }

            /// <summary>
            /// Масштабировать стрелки на диаграмме.
            /// </summary>
            /// <param name="currentCoefficient">коэффициент масштабирования токов</param>
            /// <param name="voltageCoefficient">коэффициент масштабирования напряжений</param>
            internal void Scale(float currentCoefficient, float voltageCoefficient) {
                this.Current.Scale(currentCoefficient);
                this.Voltage.Scale(voltageCoefficient);
            }

            /// <summary>
            /// Обновить координаты нажима стрелок.
            /// </summary>
            /// <param name="center">координаты начала стрелок</param>
            internal void UpdatePoints(PointF center) {
                // Phase A's voltage points straight up (π/2). B's voltage is turned clockwise by
                // ABVoltageAngle and C's counter-clockwise by ACVoltageAngle. Each current is its
                // voltage's direction minus that phase's voltage-current angle, so a positive
                // angle turns the current clockwise.
                double VoltageAngle = Math.PI / 2;
                double CurrentAngle = 0;
                if (this.Phase == Phase.A) {
                    CurrentAngle = VoltageAngle - (float)this.Parent.AngleData.AVoltageCurrentAngle.Value;
                }
                else if (this.Phase == Phase.B) {
                    VoltageAngle -= (float)this.Parent.AngleData.ABVoltageAngle.Value;
                    CurrentAngle = VoltageAngle - (float)this.Parent.AngleData.BVoltageCurrentAngle.Value;
                }
                else if (this.Phase == Phase.C) {
                    VoltageAngle += (float)this.Parent.AngleData.ACVoltageAngle.Value;
                    CurrentAngle = VoltageAngle - (float)this.Parent.AngleData.CVoltageCurrentAngle.Value;
                }
                this.Current.UpdatePoints(center, CurrentAngle);
                this.Voltage.UpdatePoints(center, VoltageAngle);
            }

            /// <summary>
            /// Нарисовать стрелки.
            /// </summary>
            /// <param name="graphics">графический контекст</param>
            internal void Draw(Graphics graphics) {
                // Hidden pairs draw nothing, but they still count toward the scaling maxima.
                if (this.Visible) {
                    this.Voltage.Draw(graphics, this.pen);
                    this.Current.Draw(graphics, this.pen);
                }
            }

            /// <summary>
            /// Нарисовать подписи.
            /// </summary>
            /// <param name="graphics">графический контекст</param>
            /// <param name="rectangles">невидимые прямоугольники, содержащие подписи</param>
            internal void DrawLabels(Graphics graphics, List<RectangleF> rectangles) {
                if (this.Visible) {
                    this.Voltage.DrawLabel(graphics, this.brush, rectangles);
                    this.Current.DrawLabel(graphics, this.brush, rectangles);
                }
            }
        }

        /// <summary>
        /// Вектор.
        /// </summary>
        internal class Vector {
            /// <summary>
            /// Position of this vector's quantity in a MeasurementData, found once in the
            /// constructor; -1 if no match was found.
            /// </summary>
            private int index;
            private PointF point;
            /// <summary>
            /// Start point of the arrow, kept from UpdatePoints for Draw and DrawLabel.
            /// </summary>
            private PointF _center;
            private DiagramPanel Parent;

            internal float Value { get; private set; }
            internal float ScaledValue { get; private set; }
            internal QuantityDefinition Definition { get; private set; }

            /// <summary>
            /// Конструктор векторной величины.
            /// </summary>
            /// <param name="parent">родительский контрол</param>
            /// <param name="definition">определение величины</param>
            internal Vector(DiagramPanel parent, QuantityDefinition definition) {
                if (parent == null) {
                    throw new ArgumentNullException("parent");
                }
                if (definition == null) {
                    throw new ArgumentNullException("definition");
                }
                if (definition.ValueType != typeof(float)) {
                    throw new ArgumentException("Недопустимое значение", "definition");
                }
                this.Definition = definition;
                this.Parent = parent;

                // A fresh MeasurementData is scanned only to find which index holds this
                // definition, compared with ==.
                MeasurementData data = new MeasurementData();
                this.index = -1;
                for (int i = 0; i < data.Count; i++) {
                    if (data[i].Definition == this.Definition) {
                        this.index = i;
                        break;
                    }
                }
            }

            /// <summary>
            /// Задать значение величины.
            /// </summary>
            /// <param name="measurementData">данные об измеренных величинах</param>
            internal void SetValue(MeasurementData measurementData) {
                if (measurementData != null) {
                    // A missing measured value is treated as 0, as is null data.
                    this.Value = 0;
                    if (measurementData[this.index].Value != null) {
                        this.Value = (float)measurementData[this.index].Value;
                    }
                }
                else {
                    this.Value = 0;
                }
                // Resets the scaled length until Scale is called for the next drawing.
                this.ScaledValue = this.Value;
            }

            /// <summary>
            /// Масштабировать длину вектора.
            /// </summary>
            /// <param name="coefficient">коэффициент масштабирования</param>
            internal void Scale(float coefficient) {
                this.ScaledValue = this.Value * coefficient;
            }

            /// <summary>
            /// Задать координаты векторной величины на диаграмме.
            /// </summary>
            /// <param name="center">координаты начала вектора</param>
            /// <param name="angle">направление вектора</param>
            internal void UpdatePoints(PointF center, double angle) {
                this._center = center;
                // Screen Y is inverted, so the angle runs counter-clockwise from the +X axis; for
                // example, angle π/2 with length 100 at (300, 283) gives (300, 183).
                this.point = new PointF(center.X + this.ScaledValue * (float)Math.Cos(angle), center.Y - this.ScaledValue * (float)Math.Sin(angle));
            }

            /// <summary>
            /// Нарисовать векторную величину.
            /// </summary>
            /// <param name="graphics">графический контекст</param>
            /// <param name="pen">перо</param>
            internal void Draw(Graphics graphics, Pen pen) {
                graphics.DrawLine(pen, this._center, this.point);
            }

            /// <summary>
            /// Нарисовать подпись векторной величины.
            /// </summary>
            /// <param name="graphics">графический контекст</param>
            /// <param name="brush">кисть</param>
            /// <param name="rectangles">прямоугольники с подписями, координаты которых уже известны</param>
            internal void DrawLabel(Graphics graphics, Brush brush, List<RectangleF> rectangles) {
                // Zero-length vectors, such as those with no measured value, get no label.
                if (this.ScaledValue == 0) {
                    return;
                }
                SizeF size = graphics.MeasureString(this.Definition.ShortName, DrawHelper.SmallFont);
                PointF labelLocation = this.Parent.GetLabelLocation(this._center, this.point, size);
                RectangleF rectF = DrawHelper.GetStringRectangle(graphics, this.Definition.ShortName, labelLocation);
                // The label is drawn and its rectangle recorded only if it does not overlap one
                // already placed, as DrawHelper.Intersects reports.
                if (!DrawHelper.Intersects(rectF, rectangles)) {
                    graphics.DrawString(this.Definition.ShortName, DrawHelper.SmallFont, brush, labelLocation);
                    rectangles.Add(rectF);
                }
            }
        }

        /// <summary>
        /// Элемент контекстного меню.
        /// </summary>
        private class ContextMenuItem : ToolStripMenuItem {
            private PhaseVectorPair _vectorPair;

            /// <summary>
            /// Конструктор класса.
            /// </summary>
            public ContextMenuItem(PhaseVectorPair vectorPair) {
                if (vectorPair == null) {
                    throw new ArgumentNullException("vectorPair");
                }
                this._vectorPair = vectorPair;
                // Menu text is "Фаза " followed by the Phase enum name.
                this.Text = "Фаза " + vectorPair.Phase;
                this.Checked = this._vectorPair.Visible;
            }

            /// <summary>
            /// Кликнули.
            /// </summary>
            protected override void OnClick(EventArgs e) {
                // Setting Visible redraws the diagram; Checked is then synced to the new state.
                this._vectorPair.Visible = !this._vectorPair.Visible;
                this.Checked = this._vectorPair.Visible;
                base.OnClick(e);
            }
        }
        private void dgvAngles_SelectionChanged(object sender, EventArgs e) {
            // The first SelectionChanged the grid raises only clears the selection and sets the
            // flag; later changes redraw so the angle arc follows the selected column.
            if (this.doneThat) {
                this.Draw();
            }
            else {
                foreach (DataGridViewCell cell in this.dgvAngles.SelectedCells) {
                    cell.Selected = false;
                }
                this.doneThat = true;
            }
        }

        private void dgvAngles_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            // Selecting the header's cell in the single row raises SelectionChanged, which redraws
            // with that column's arc.
            this.dgvAngles[e.ColumnIndex, 0].Selected = true;
        }

        private void dgvAngles_Leave(object sender, EventArgs e) {
            // Clearing the selection when the grid loses focus raises SelectionChanged, so Draw
            // runs again without an arc.
            foreach (DataGridViewCell cell in this.dgvAngles.SelectedCells) {
                cell.Selected = false;
            }
        }
    }
}

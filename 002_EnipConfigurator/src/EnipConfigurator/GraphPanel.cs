/*
 * Draws live line graphs of measured values on a black panel, one user control showing one of
 * several views at a time. Each View picks a set of float quantities of one physical meaning and
 * phase family and holds a Graph for each, and the first view added becomes current. New samples
 * arrive through SetMeasurementDataArray. UpdateValues then has every visible graph read its
 * values and extremes, and the panel merges these into one shared vertical scale before Draw
 * renders everything off-screen and copies it to the panel. Toggling a graph in the context menu
 * changes its Visible flag, which rebuilds the visible-graph label, rescales and redraws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
    public partial class GraphPanel : UserControl
    {
        /// <summary>
        /// Представляет настроенный вид графиков - для какого типа значения и какие именно значения необходимо выводить.
        /// </summary>
        private class View
        {
            internal PhysicalMeaning PhysicalMeaning { get; private set; }
            internal List<GraphPanel.Graph> Graphs { get; private set; }
            /// <summary>
            /// Each view keeps its own latest sample array, so switching views does not carry data
            /// over; it stays null until data is set while this view is current.
            /// </summary>
            internal MeasurementData[] MeasurementDataArray { get; set; }

            /// <summary>
            /// Uses the first definition to fix the physical meaning and phase family. It then
            /// keeps only float-valued definitions that match both, skipping duplicates. For
            /// example, a first definition in phase B selects A, B and C, so a definition in phase
            /// AB with the same meaning is dropped. A first definition outside both families admits
            /// only definitions carrying the enum's default phase.
            /// </summary>
            internal View(GraphPanel parent, params QuantityDefinition[] definitions)
            {
                if (parent == null)
                    throw new ArgumentNullException("parent");
                if (definitions == null)
                    throw new ArgumentNullException("definitions");
                if (definitions.Length < 1)
                    throw new ArgumentException("Пустой массив", "definitions");

                var calculatedDefinitions = new List<Phase>();
                var addedDefinitions = new List<QuantityDefinition>();

                this.PhysicalMeaning = definitions[0].PhysicalMeaning;
                this.Graphs = new List<GraphPanel.Graph>();
                var phase = definitions[0].Phase;
                if (phase == Phase.A || phase == Phase.B || phase == Phase.C)
                {
                    calculatedDefinitions.AddRange(new Phase[3] { Phase.A, Phase.B, Phase.C });
                }
                else if (phase == Phase.AB || phase == Phase.BC || phase == Phase.AC)
                {
                    calculatedDefinitions.AddRange(new Phase[3] { Phase.AB, Phase.BC, Phase.AC });
                }
                else
                {
                    calculatedDefinitions.AddRange(new Phase[1] { default(Phase) });
                }

                foreach (QuantityDefinition definition in definitions)
                {
                    if (definition.ValueType == typeof(float) &&
                        definition.PhysicalMeaning == this.PhysicalMeaning &&
                        calculatedDefinitions.Contains(definition.Phase) &&
                        !addedDefinitions.Contains(definition))
                    {
                        addedDefinitions.Add(definition);
                        this.Graphs.Add(new GraphPanel.Graph(parent, definition));
                    }
                }
            }
        }

        /// <summary>
        /// Представляет график одного значения.
        /// </summary>
        private class Graph
        {
            private bool visible;
            /// <summary>
            /// Changing the flag makes the parent rebuild its label, recompute values and redraw,
            /// so hidden graphs drop out of the shared scale at once. Assigning the same value does
            /// nothing.
            /// </summary>
            internal bool Visible
            {
                get { return this.visible; }
                set
                {
                    if (value != this.visible)
                    {
                        this.visible = value;
                        this.Parent.UpdateVisibleGraphs();
                    }
                }
            }
            internal QuantityDefinition Definition { get; private set; }
            internal float MaxValue { get; private set; }
            internal float MinValue { get; private set; }

            /// <summary>
            /// Position of this graph's definition inside a MeasurementData record, found once by
            /// scanning a fresh record; it stays -1 when no entry matches.
            /// </summary>
            private int index;
            private float[] values;
            private PointF[] points;
            /// <summary>
            /// Holds two points per sample so the line is drawn as steps: a flat segment across
            /// each sample's slot.
            /// </summary>
            private PointF[] drawPoints;
            private PointF mark;

            private Brush brush;
            private Pen pen;

            private GraphPanel Parent;

            internal Graph(GraphPanel parent, QuantityDefinition definition)
            {
                if (parent == null)
                    throw new ArgumentNullException("parent");
                if (definition == null)
                    throw new ArgumentNullException("definition");

                this.visible = true;
                this.Parent = parent;
                this.Definition = definition;

                var tempMD = new MeasurementData();
                this.index = -1;
                for (int i = 0; i < tempMD.Count; i++)
                {
                    if (tempMD[i].Definition == this.Definition)
                    {
                        this.index = i;
                        break;
                    }
                }

                // Phase A and AB share a color, as do B with BC and C with AC, so both families
                // use the same three-color scheme.
                switch (this.Definition.Phase)
                {
                    case Phase.A:
                    case Phase.AB:
                        this.brush = DrawHelper.PhaseABrush;
                        this.pen = DrawHelper.PhaseAPen;
                        break;
                    case Phase.B:
                    case Phase.BC:
                        this.brush = DrawHelper.PhaseBBrush;
                        this.pen = DrawHelper.PhaseBPen;
                        break;
                    case Phase.C:
                    case Phase.AC:
                        this.brush = DrawHelper.PhaseCBrush;
                        this.pen = DrawHelper.PhaseCPen;
                        break;
                    case Phase.None:
                    default:
                        this.brush = DrawHelper.DefaultBrush;
                        this.pen = DrawHelper.DefaultPen;
                        break;
                }
            }

            /// <summary>
            /// Reallocates the arrays to the current sample count on every call, so they always
            /// match the data length. Extremes are reset to opposite sentinels, so a graph with no
            /// usable value reports MinValue above MaxValue and leaves the panel's merged range
            /// unchanged. A hidden graph, or one whose index is -1, returns before reading and
            /// keeps zero-filled arrays. Null samples become NaN and do not count toward the
            /// extremes.
            /// </summary>
            internal void UpdateValues()
            {
                if (this.Parent.CurrentView == null)
                    return;
                if (this.Parent.CurrentView.MeasurementDataArray == null)
                    return;

                int step = this.Parent.CurrentView.MeasurementDataArray.Length;
                this.values = new float[step];
                this.points = new PointF[step];
                this.drawPoints = new PointF[step * 2];
                this.MaxValue = float.MinValue;
                this.MinValue = float.MaxValue;
                if (this.index == -1 || !this.Visible)
                    return;

                for (int i = 0; i < step; i++)
                {
                    if (this.Parent.CurrentView.MeasurementDataArray[i][this.index].Value != null)
                    {
                        this.values[i] = (float)this.Parent.CurrentView.MeasurementDataArray[i][this.index].Value;
                        this.MaxValue = Math.Max(this.MaxValue, this.values[i]);
                        this.MinValue = Math.Min(this.MinValue, this.values[i]);
                    }
                    else
                    {
                        this.values[i] = float.NaN;
                    }
                }
            }

            /// <summary>
            /// Maps each value to screen Y as bottom minus value times coefficient. For example,
            /// values 2 and 5 with xStep 3, bottom 100 and coefficient 10 give draw points (0,80),
            /// (3,80), (3,50), (6,50). The label anchor sits 5 pixels right of the last slot,
            /// vertically centered on the last value.
            /// </summary>
            internal void UpdatePoints(float bottom, float coefficient, float xStep)
            {
                int j = 0;
                for (int i = 0; i < this.values.Length; i++)
                {
                    this.points[i] = new PointF(xStep * i, bottom - this.values[i] * coefficient);
                    this.drawPoints[j] = this.points[i];
                    this.drawPoints[j + 1] = new PointF(xStep * (i + 1), this.points[i].Y);
                    j += 2;
                }
                
                this.mark = new PointF(this.values.Length * xStep + 5, this.points[this.points.Length - 1].Y - DrawHelper.HalfFontHeight);
            }

            internal void Draw(Graphics graphics)
            {
                if (this.Visible == false)
                    return;

                // A single NaN or infinite coordinate, such as one produced by a null sample,
                // suppresses the whole line rather than part of it.
                bool allowed = true;
                foreach (var item in this.drawPoints)
                {
                    allowed &= !float.IsNaN(item.X);
                    allowed &= !float.IsInfinity(item.X);
                    allowed &= !float.IsNaN(item.Y);
                    allowed &= !float.IsInfinity(item.Y);
                }

                if (allowed)
                    graphics.DrawLines(this.pen, this.drawPoints);
            }

            /// <summary>
            /// Skips the label when its area overlaps any label already placed in the shared list,
            /// and records its own area on success. In this way earlier graphs claim space first.
            /// </summary>
            internal void DrawLastValue(Graphics graphics, List<RectangleF> rectangles)
            {
                var rectangle = this.GetLastValueRectangle(graphics);

                if (this.Visible == false)
                    return;
                if (DrawHelper.Intersects(rectangle, rectangles))
                    return;

                graphics.DrawString(this.values[this.values.Length - 1].ToString(), DrawHelper.SmallFont, this.brush, this.mark);
                rectangles.Add(rectangle);
            }

            private RectangleF GetLastValueRectangle(Graphics graphics)
            {
                if (this.Visible == false)
                    return RectangleF.Empty;

                return DrawHelper.GetStringRectangle(graphics, this.values[this.values.Length - 1].ToString(), this.mark);
            }
        }

        /// <summary>
        /// Представляет кливательный пункт контекстного меню.
        /// </summary>
        private class ContextMenuItem : ToolStripMenuItem
        {
            private GraphPanel.Graph Graph;

            /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="ContextMenuItem" />.
            /// </summary>
            /// <param name="graph">Определения выводимого графика.</param>
            public ContextMenuItem(GraphPanel.Graph graph)
            {
                if (graph == null)
                    throw new ArgumentNullException("graph");

                this.Graph = graph;
                this.Text = graph.Definition.ShortName;
                this.Checked = graph.Visible;
            }

            protected override void OnClick(EventArgs e)
            {
                this.Graph.Visible = !this.Graph.Visible;
                this.Checked = this.Graph.Visible;

                base.OnClick(e);
            }
        }

        /// <summary>
        /// Created with room for two views; the first view added is shown automatically.
        /// </summary>
        private List<View> Views;

        private View CurrentView;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="GraphPanel" />.
        /// </summary>
        public GraphPanel()
        {
            this.InitializeComponent();
            this.Views = new List<View>(2);
        }

        /// <summary>
        /// Добавляет вид графика с указанными графиками значений в список видов в панели.
        /// </summary>
        /// <param name="definitions">Определения графиков, которые будут составлять вид панели.</param>
        public void AddView(params QuantityDefinition[] definitions)
        {
            // The View constructor throws on a null or empty definition list, so nothing is added
            // in that case.
            this.Views.Add(new View(this, definitions));

            if (this.Views.Count == 1)
                this.SetView(0);
        }

        /// <summary>
        /// Устанавливает текущий отображаемый вид панели.
        /// </summary>
        /// <param name="index">Индекс позиции вида в списке видов.</param>
        public void SetView(int index)
        {
            // Re-selecting the current view is a no-op. An out-of-range index throws from the list
            // indexer before any state changes.
            if (this.CurrentView == this.Views[index])
                return;

            this.CurrentView = this.Views[index];

            // If several entries share the physical meaning, the last one's name and unit win.
            foreach (var item in QuantityDefinition.PhysicalMeaningDefinitions)
            {
                if (item.PhysicalMeaning == this.CurrentView.PhysicalMeaning)
                {
                    this.lTitle.Text = item.Name;
                    if (String.IsNullOrEmpty(item.Unit) == false)
                        this.lTitle.Text += ", " + item.Unit;
                }
            }

            // The menu is rebuilt from the new view's graphs, each item checked according to that
            // graph's current visibility.
            this.cmiVisibleValues.Items.Clear();
            foreach (var item in this.CurrentView.Graphs)
            {
                this.cmiVisibleValues.Items.Add(new ContextMenuItem(item));
            }

            this.UpdateVisibleGraphs();
        }

        /// <summary>
        /// Устанавливает значения измерений для отображения.
        /// </summary>
        /// <param name="measurementDataArray">Массив значений измерений...</param>
        public void SetMeasurementDataArray(MeasurementData[] measurementDataArray)
        {
            // Data is dropped when no view exists yet; otherwise it is attached to the current
            // view only.
            if (this.CurrentView == null)
                return;

            this.CurrentView.MeasurementDataArray = measurementDataArray;
            this.UpdateValues();
        }

        /// <summary>
        /// Builds a comma-separated list of the visible graphs' short names, or a placeholder when
        /// none is visible. It then recomputes values, which also redraws.
        /// </summary>
        private void UpdateVisibleGraphs()
        {
            if (this.CurrentView == null)
                return;

            string temp = String.Empty;
            for (int i = 0; i < this.CurrentView.Graphs.Count; i++)
            {
                if (this.CurrentView.Graphs[i].Visible)
                {
                    if (String.IsNullOrEmpty(temp) == false)
                        temp += ", ";
                    temp += this.CurrentView.Graphs[i].Definition.ShortName;
                }
            }
            if (String.IsNullOrEmpty(temp))
                this.lVisibleGraphs.Text = "(Нет данных для отображения)";
            else
                this.lVisibleGraphs.Text = temp;

            this.UpdateValues();
        }

        /// <summary>
        /// Merges every graph's extremes into one range so all graphs share a single vertical
        /// scale.
        /// </summary>
        private void UpdateValues()
        {
            if (this.CurrentView == null)
                return;

            this.maxValue = float.MinValue;
            this.minValue = float.MaxValue;
            foreach (var item in this.CurrentView.Graphs)
            {
                item.UpdateValues();
                this.maxValue = Math.Max(this.maxValue, item.MaxValue);
                this.minValue = Math.Min(this.minValue, item.MinValue);
            }

            this.Draw();
        }

        private float maxValue;
        private float minValue;
        /// <summary>
        /// Called directly after data or visibility changes as well as from Paint. It draws through
        /// CreateGraphics, so it does not wait for invalidation. Rendering goes to an off-screen
        /// bitmap that is copied to the panel in one call.
        /// </summary>
        private void Draw()
        {
            var graphics = this.pGraph.CreateGraphics();

            if (this.CurrentView == null || this.CurrentView.MeasurementDataArray == null || this.CurrentView.MeasurementDataArray.Length == 0)
            {
                DrawHelper.DrawMessage(graphics, "Нет данных");
                graphics.Dispose();
                return;
            }

            if (this.pGraph.Width <= 0 || this.pGraph.Height <= 0)
            {
                graphics.Dispose();
                return;
            }

            var bitmap = new Bitmap(this.pGraph.Width, this.pGraph.Height);
            var target = Graphics.FromImage(bitmap);
            target.SmoothingMode = SmoothingMode.HighSpeed;

            var r = new RectangleF(target.VisibleClipBounds.Location, new SizeF(target.VisibleClipBounds.Width - 1, target.VisibleClipBounds.Height - 1));
            target.FillRectangle(Brushes.Black, r);

            // Leaves 10% of the height free at top and bottom and 40 pixels at the right for value
            // labels. For example, a 94-pixel-high area gives bottom at 84.6, top at 9.4 and a
            // plot height of 75.2.
            var bottom = new PointF(r.Left, r.Bottom - r.Height * 0.1F);
            var top = new PointF(r.Right - 40, r.Top + r.Height * 0.1F);
            var width = top.X - bottom.X;
            var height = bottom.Y - top.Y;
            // The plot width is split into 100 equal slots regardless of how many samples arrive.
            var xStep = width / 100;

            // True when no visible graph produced a value, so the merged extremes are still their
            // sentinels.
            bool isMaxValue = this.maxValue == float.MinValue;
            bool isMinValue = this.minValue == float.MaxValue;
            List<RectangleF> usedRectangles = new List<RectangleF>(this.CurrentView.Graphs.Count);

            float coefficient;
            // Equal extremes would make the range zero, so a unit coefficient is used instead of
            // dividing.
            if (this.minValue == this.maxValue)
            {
                coefficient = 1;
                bottom = new PointF(bottom.X, bottom.Y - 0.5F * bottom.Y + this.minValue * coefficient);
            }
            else
            {
                // Scales the range to the plot height and moves the baseline down by min times
                // coefficient, so the minimum lands on the original bottom and the maximum on top.
                // For example, min 10, max 20 and height 75.2 give a coefficient of 7.52.
                coefficient = height / (float)Math.Abs(this.maxValue - this.minValue);
                bottom = new PointF(bottom.X, bottom.Y + this.minValue * coefficient);
            }

            // Drawn in reverse order so the first graph in the list is painted last and ends up on
            // top.
            for (int i = this.CurrentView.Graphs.Count - 1; i >= 0; i--)
            {
                this.CurrentView.Graphs[i].UpdatePoints(bottom.Y, coefficient, xStep);
                this.CurrentView.Graphs[i].Draw(target);
            }

            // Last-value labels are placed before the min and max labels, so they take priority
            // when space overlaps.
            foreach (var item in this.CurrentView.Graphs)
            {
                item.DrawLastValue(target, usedRectangles);
            }

            // Min and max labels share the column right of the last sample and are drawn only
            // where no earlier label occupies the space.
            var mark_x = this.CurrentView.MeasurementDataArray.Length * xStep + 5;
            if (isMinValue == false)
            {
                string temp = this.minValue.ToString();
                PointF location = new PointF(mark_x, bottom.Y - this.minValue * coefficient - DrawHelper.HalfFontHeight);
                RectangleF rectangle = DrawHelper.GetStringRectangle(target, temp, location);
                if (DrawHelper.Intersects(rectangle, usedRectangles) == false)
                {
                    usedRectangles.Add(rectangle);
                    target.DrawString(temp, DrawHelper.SmallFont, DrawHelper.DarkGrayBrush, location);
                }
            }
            if (isMaxValue == false)
            {
                string temp = this.maxValue.ToString();
                PointF location = new PointF(mark_x, bottom.Y - this.maxValue * coefficient - DrawHelper.HalfFontHeight);
                RectangleF rectangle = DrawHelper.GetStringRectangle(target, temp, location);
                if (DrawHelper.Intersects(rectangle, usedRectangles) == false)
                {
                    usedRectangles.Add(rectangle);
                    target.DrawString(temp, DrawHelper.SmallFont, DrawHelper.DarkGrayBrush, location);
                }
            }

            // A failure when copying the bitmap shows an error message instead; all three drawing
            // objects are released either way.
            try
            {
                graphics.DrawImage(bitmap, 0, 0);
            }
            catch
            {
                DrawHelper.DrawMessage(graphics, "Ошибка при отрисовке");
            }
            finally
            {
                target.Dispose();
                bitmap.Dispose();
                graphics.Dispose();
            }
        }

        private void pGraph_Paint(object sender, PaintEventArgs e)
        {
            this.Draw();
        }
    }
}

/*
 * Tests two graph families. For the DataVisualization Graph, it checks axis limits saved and
 * restored as XML, the axis edit dialog, and bitmaps of a visible area. For TGraphBase, it checks
 * zoom, drag selection and bitmaps. AddArea and FamilyA build small graphs with fixed axes that
 * the tests then change and check. SelectingGraph reaches the protected mouse-up handling, so a
 * test can end a selection drag without real mouse input.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using MeldeVex.Core.Forms.DataVisualization;
using Xunit;

namespace FDP02.Tests
{
    /// <summary>
    /// MeldeVex.Core graphs: axis settings as XML, the axis dialog (family B, DataVisualization)
    /// and zoom and images (family A, TGraphBase).
    /// </summary>
    public class CoreGraphTests
    {
        /// <summary>
        /// Autoscaling is turned off at both ends, and both the plain and the Linear limits are
        /// set, so the axis holds exactly the given range.
        /// </summary>
        private static GraphArea AddArea(Graph graph, double minimum, double maximum)
        {
            GraphArea area = new GraphArea(graph, "Channel1");
            graph.ChartAreas.Add(area);
            GraphAxis y = area.AxisY;
            y.AutoScaleLinearMinimum = false;
            y.AutoScaleLinearMaximum = false;
            y.Minimum = y.LinearMinimum = minimum;
            y.Maximum = y.LinearMaximum = maximum;
            return area;
        }

        [Fact]
        public void GraphXml_RestoresAxisLimits()
        {
            using (Graph graph = new Graph())
            {
                GraphAxis y = AddArea(graph, -2.5, 8).AxisY;
                string xml = graph.GraphPropertiesXml;

                // An empty string resets the axis: the limits become NaN and autoscaling returns,
                // so the values checked next can only come from the saved XML.
                graph.GraphPropertiesXml = "";
                Assert.True(double.IsNaN(y.Minimum) && double.IsNaN(y.Maximum) && y.AutoScaleLinearMinimum);

                graph.GraphPropertiesXml = xml;
                Assert.Equal(-2.5, y.Minimum);
                Assert.Equal(8, y.Maximum);
                Assert.False(y.AutoScaleLinearMaximum);
            }
        }

        /// <summary>
        /// Types new limits and presses Enter (the dialog's AcceptButton) while the dialog is shown;
        /// a manual grid interval that does not parse keeps the dialog open.
        /// </summary>
        [Fact]
        public void GraphAxisEditDialog_OkAppliesRange()
        {
            using (Graph graph = new Graph())
            using (GraphAxisEditDialog dialog = new GraphAxisEditDialog())
            {
                GraphAxis y = AddArea(graph, 0, 10).AxisY;
                object changed = null;
                bool refused = false;
                dialog.AxisChanged += (s, e) => changed = s;
                // ShowDialog is modal, so the input runs from Shown. First, with the auto grid
                // off, the unparsable interval "x" must leave DialogResult at None and raise no
                // AxisChanged.
                dialog.Shown += (s, e) =>
                {
                    ((CheckBox)dialog.Controls.Find("checkBoxAutoGrid", true)[0]).Checked = false;
                    Control interval = dialog.Controls.Find("textBoxInterval", true)[0];
                    interval.Text = "x";
                    ((Button)dialog.AcceptButton).PerformClick();
                    refused = dialog.DialogResult == DialogResult.None && changed == null;
                    interval.Text = "2";
                    foreach (string box in new[] { "textBoxMinimum", "textBoxMaximum" })
                    {
                        Control text = dialog.Controls.Find(box, true)[0];
                        text.Focus();
                        text.Text = box == "textBoxMinimum" ? "-1" : "5";
                    }
                    ((Button)dialog.AcceptButton).PerformClick();
                };

                // Expects OK from the second click, with -1, 5 and interval 2 applied to y, and y
                // passed as the sender of AxisChanged.
                Assert.Equal(DialogResult.OK, dialog.ShowDialog(y));
                Assert.True(refused);
                Assert.Same(y, changed);
                Assert.Equal(new[] { -1.0, 5.0, 2.0 }, new[] { y.Minimum, y.Maximum, y.Interval });
            }
        }

        /// <summary>
        /// With one of two areas shown, that area fills the graph, so its bitmap is the whole graph.
        /// </summary>
        [Fact]
        public void Graph_VisibleAreaBitmapAndPrintBitmap()
        {
            using (Panel parent = new Panel { Size = new Size(400, 300) })
            using (Graph graph = new Graph { Parent = parent })
            using (UserControl header = new UserControl { Size = new Size(100, 20) })
            {
                // Only Channel1 is listed in VisibleGraphAreas, so Channel2 is hidden; assigning
                // null later shows every area again.
                GraphArea shown = AddArea(graph, 0, 1), hidden = new GraphArea(graph, "Channel2");
                graph.ChartAreas.Add(hidden);
                graph.VisibleGraphAreas = new[] { "Channel1" };
                Assert.False(hidden.Visible);

                using (Bitmap bitmap = graph.CreateBitmap(shown))
                using (Bitmap print = Graph.CreatePrintBitmap(bitmap, header))
                {
                    Assert.Equal(graph.Size, bitmap.Size);
                    // The print bitmap joins the area bitmap and the header, and comes out 2
                    // pixels wider than the graph.
                    Assert.Equal(graph.Width + 2, print.Width);
                }

                graph.VisibleGraphAreas = null;
                Assert.True(hidden.Visible);
            }
        }

        /// <summary>
        /// Lets a test end a drag: the release that the zoom state machine sees while a selection
        /// is being defined.
        /// </summary>
        private class SelectingGraph : MeldeVex.Core.Forms.TGraphBase
        {
            public void Release()
            {
                // The state is set first so that the mouse-up reaches the zoom state machine as
                // the end of a selection; the event carries no button and a zero position.
                ZoomState = ZoomStateType.Defining;
                OnMouseUp(new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
            }
        }

        private static MeldeVex.Core.Forms.TGraphBase FamilyA()
        {
            // The x axis spans one whole day, held as OLE Automation date doubles, the same unit
            // that ZoomTo and the selection cursors use.
            MeldeVex.Core.Forms.TGraphBase graph = new SelectingGraph { Size = new Size(300, 200) };
            MeldeVex.Core.Forms.GraphChartArea area = new MeldeVex.Core.Forms.GraphChartArea("Channel1") { Graph = graph };
            graph.ChartAreas.Add(area);
            area.AxisX.Minimum = new DateTime(2024, 3, 1).ToOADate();
            area.AxisX.Maximum = new DateTime(2024, 3, 2).ToOADate();
            return graph;
        }

        [Fact]
        public void TGraphBase_ZoomToAndReset()
        {
            using (MeldeVex.Core.Forms.TGraphBase graph = FamilyA())
            {
                DateTime start = new DateTime(2024, 3, 1, 6, 0, 0);
                // Zooms to six hours starting at 06:00; the view limits are compared to 9 decimals
                // because they are doubles.
                graph.ZoomTo(start, start.AddHours(6));

                Assert.True(graph.IsZoomed());
                Assert.Equal(start.ToOADate(), graph.ChartArea.AxisX.ScaleView.ViewMinimum, 9);
                Assert.Equal(start.AddHours(6).ToOADate(), graph.ChartArea.AxisX.ScaleView.ViewMaximum, 9);

                graph.ZoomReset();
                Assert.False(graph.IsZoomed());

                // A right-to-left drag is reordered in every area, not only the first.
                graph.ChartAreas.Add(new MeldeVex.Core.Forms.GraphChartArea("Channel2") { Graph = graph });
                double early = start.ToOADate(), late = start.AddHours(6).ToOADate();
                foreach (var area in graph.ChartAreas)
                {
                    // Each area gets a start after its end, as a right-to-left drag leaves it, and
                    // the cursor position is set at the earlier value.
                    area.CursorX.SelectionStart = late;
                    area.CursorX.SelectionEnd = area.CursorX.Position = early;
                }
                ((SelectingGraph)graph).Release();
                // After the release, every area's selection runs from early to late.
                Assert.All(graph.ChartAreas, a => Assert.Equal(new[] { early, late }, new[] { a.CursorX.SelectionStart, a.CursorX.SelectionEnd }));
            }
        }

        [Fact]
        public void TGraphBase_GetAsBitmap()
        {
            using (MeldeVex.Core.Forms.TGraphBase graph = FamilyA())
            using (Bitmap bitmap = graph.GetAsBitmap())
            {
                Assert.Equal(new Size(300, 200), bitmap.Size);
                // SaveOngoing must be false again once GetAsBitmap has returned.
                Assert.False(graph.SaveOngoing);
            }
        }
    }
}

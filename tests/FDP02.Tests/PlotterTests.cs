/*
 * Tests for the plotter form. The constructor writes a 100-reading, two-channel recording to a
 * temporary file. Each test then opens that file through the fixture's main form or binds data
 * directly, and marshals every form and graph call through _App.Run. Dispose closes all MDI
 * children and deletes both temporary files. The tests cover the save-and-reopen round trip,
 * binding object pairs and live points, and guide readouts followed by clip or delete.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using MeldeVex.FDP.Data;
using MeldeVex.FDP.Forms.DataVisualization;
using MeldeVex.FDP.GUI;
using Xunit;

namespace FDP02.Tests
{
    [Collection("App")]
    public class PlotterTests : IDisposable
    {
        private const int Readings = 100;
        private static readonly DateTime Start = new DateTime(2026, 12, 18, 10, 0, 0);
        private readonly AppFixture _App;
        private readonly string _File = Path.GetTempFileName();
        private readonly string _Saved = Path.GetTempFileName();
        /// <summary>
        /// Readings are interleaved, with channel 1 at even indices and channel 2 at odd ones,
        /// giving 200 floats.
        /// </summary>
        private readonly float[] _Data = new float[Readings * 2];

        public PlotterTests(AppFixture app)
        {
            _App = app;
            for (int i = 0; i < Readings; i++)
            {
                // Channel 1 rises by 0.01 from 0.5 and channel 2 falls by 0.001 from -0.1, so
                // reading 10 is 0.6 and -0.11.
                _Data[2 * i] = 0.5f + i * 0.01f;
                _Data[2 * i + 1] = -0.1f - i * 0.001f;
            }
            // Count is the number of floats (200), not readings; at 10 samples per second,
            // readings sit 100 ms apart and span 10 s.
            Catalog catalog = new Catalog { Time = Start, Count = _Data.Length, SampleRate = 10, Data = _Data };
            FDPProperties settings = new FDPProperties("FDP-02", "FDP-02 version 1.05 18.12.2026", "ttyFDP0")
            {
                Ch1InputRange = 2.5f, Name = "", Description = "", SerialNumber = "4711"
            };
            new FileSupport().Write(catalog, settings, _File);
        }

        public void Dispose()
        {
            // Children are closed inside _App.Run so the form work happens on the app's thread
            // before the files are removed.
            _App.Run(delegate
            {
                foreach (Form child in _App.Form.MdiChildren)
                    child.Close();
            });
            File.Delete(_File);
            File.Delete(_Saved);
        }

        [Fact]
        public void SavedPlot_OpensAgainWithTheSameData()
        {
            FormPlotter plot = _App.Run(() => _App.Form.OpenFile(_File));
            Assert.Equal(_Data, _App.Run(() => plot.PlotData));

            _App.Run(delegate { _App.Form.SaveFile(plot, _Saved); });
            FormPlotter again = _App.Run(() => _App.Form.OpenFile(_Saved));

            Assert.Equal(_Data, _App.Run(() => again.PlotData));
            Assert.Equal(Start, again.PlotStartTime);
            Assert.Equal(10f, again.SampleRate);
            // Saving is expected to remember the saved file's folder in the shared user settings.
            Assert.Equal(Path.GetDirectoryName(_Saved), UserSettings.Instance.FileFolder);

            FDPGraph graph = AppFixture.Find<FDPGraph>(again);
            _App.Run(delegate { graph.ShowAll(); });
            // Readings / 10 is integer division giving 10, so after ShowAll the X axis is expected
            // to run from Start to Start + 10 s, expressed as OLE automation dates.
            Assert.Equal(new[] { Start.ToOADate(), Start.AddSeconds(Readings / 10).ToOADate() },
                _App.Run(() => new[] { graph.GraphAreaChannel1.AxisX.Minimum, graph.GraphAreaChannel1.AxisX.Maximum }));
        }

        [Fact]
        public void GraphWithoutFile_TakesBoundPairsAndLivePoints()
        {
            object[] first = { new object[] { Start, 0.5 }, new object[] { Start.AddSeconds(1), 0.75 } };
            object[] second = { new object[] { Start, 1.5 } };
            FormPlotter plot = _App.Run(() => new FormPlotter { DataSource = new object[][] { first, first } });
            // Both channels get the same pairs, yet the expected second-channel values are the
            // first channel's divided by 1000, for example 0.5 becoming 0.0005.
            Assert.Equal(new[] { 0.5f, 0.0005f, 0.75f, 0.00075f }, _App.Run(() => plot.PlotData));
            _App.Run(delegate { plot.DataSource = new object[][] { second, second }; });
            Assert.Equal(new[] { 1.5f, 0.0015f }, _App.Run(() => plot.PlotData));

            // No visible span set: the live window is 10 s wide and scrolls with the 101st point.
            FDPGraph graph = _App.Run(() => new FDPGraph { SampleRate = 10, StartTime = Start });
            _App.Run(delegate { for (int i = 0; i <= Readings; i++) graph.GraphAreaChannel1.AddLivePoint(1); });
            Assert.Equal(Start.AddSeconds(0.1).ToOADate(), _App.Run(() => graph.GraphAreaChannel1.AxisX.Minimum));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Guides_GiveReadouts_AndClipOrDeleteCutTheSpan(bool clip)
        {
            FormPlotter plot = _App.Run(() => _App.Form.OpenFile(_File));
            _App.Run(delegate
            {
                FDPGraph graph = AppFixture.Find<FDPGraph>(plot);
                Rectangle r = graph.PlotArea(graph.GraphAreaChannel1);
                // The left click at a quarter of the plot width and the right click at half set
                // the guides that are read back below, 10 px below the area's top.
                Click(graph, MouseButtons.Left, r.X + r.Width / 4, r.Y + 10);
                Click(graph, MouseButtons.Right, r.X + r.Width / 2, r.Y + 10);
            });
            DateTime left = plot.AxisGuideLeft.Value;
            DateTime right = plot.AxisGuideRight.Value;
            double seconds = (left - Start).TotalSeconds;
            // On a 10 s plot, a quarter of the width lands near 2.5 s; the range allows for how
            // the area maps pixels to time.
            Assert.InRange(seconds, 1, Readings / 10.0);
            // The readout follows the linear data: at 2.5 s, reading 25 gives 0.75 on channel 1. A
            // tolerance is used because the guide can fall between samples.
            Assert.Equal(0.5 + seconds * 10 * 0.01, plot.AxisGuideLeftChannel1YValue, 4);
            Assert.Equal(-0.1 - seconds * 10 * 0.001, plot.AxisGuideLeftChannel2YValue, 5);
            GraphPanel panel = AppFixture.Find<GraphPanel>(_App.Form);
            Assert.Equal(left.ToString("HH:mm:ss.fff"), _App.Run(() => panel.TextBoxAxisGuideLeft.Text));
            Assert.Equal((right - left).TotalSeconds.ToString("0.000"), _App.Run(() => panel.TextBoxDifference.Text));

            // These are indices whose timestamps lie within the two guides, both ends included.
            int[] inSpan = Enumerable.Range(0, Readings).Where(i => Start.AddMilliseconds(100 * i) >= left && Start.AddMilliseconds(100 * i) <= right).ToArray();
            _App.Run(delegate { if (clip) plot.Clip(); else plot.Delete(); });

            // Clip keeps only the in-span readings and delete keeps only the rest, with each
            // reading's channel pair staying together.
            float[] expected = Enumerable.Range(0, Readings).Where(i => inSpan.Contains(i) == clip).SelectMany(i => new[] { _Data[2 * i], _Data[2 * i + 1] }).ToArray();
            Assert.Equal(expected, _App.Run(() => plot.PlotData));
            // After a clip the start moves to the first kept sample. After a delete it stays at
            // Start, because the left guide is at least 1 s in, so reading 0 survives.
            Assert.Equal(clip ? Start.AddMilliseconds(100 * inSpan[0]) : Start, plot.PlotStartTime, TimeSpan.FromMilliseconds(1));
        }

        internal static void Click(Control control, MouseButtons button, int x, int y)
        {
            // OnMouseDown is protected, so it is invoked by reflection to simulate a click in
            // client pixel coordinates without real input.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }
    }
}

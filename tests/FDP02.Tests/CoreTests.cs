/*
 * Tests library parts outside the graphs, each built directly and checked against known values.
 * The parts are unit conversion, status text, ACD file parsing, probe-derived logger values, time
 * spans and rounding, several controls, licence key checking, and a timer that sends a message to
 * a task which echoes it back. Line, Header and Row build tab-separated lines of 17 fields, which
 * ParseACD takes one at a time in file order, header first. Small subclasses reach protected hooks
 * of controls, so the tests drive them without user input.
 */
using System;
using System.Globalization;
using System.Linq;

using MeldeVex.Core;
using MeldeVex.Core.Data;
using MeldeVex.Core.Forms;
using MeldeVex.Core.GUI;
using MeldeVex.Core.IO;
using MeldeVex.Core.Threading;
using Xunit;

namespace FDP02.Tests
{
    /// <summary>
    /// MeldeVex.Core jobs outside the graphs: values, logger files, status words, controls,
    /// licensing and threading.
    /// </summary>
    public class CoreTests
    {
        [Fact]
        public void ReadmeExample_ConvertsMillivolts()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The invariant culture makes the formatted number use a dot; the finally block
            // restores the caller's culture even when an assert fails.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // README example, line for line.
                var mV = new ValueDefinition("", "CHx", "mV", "F8.3", -3);
                double volts = mV.ToSI(1500);                     // 1.5 (V)
                string text = mV.ToString(mV.FromSI(0.00123456)); // "1.235" (mV, 3 decimals)

                Assert.Equal(1.5, volts, 12);
                Assert.Equal("1.235", text);
                Assert.Equal("NaN", mV.ToString(double.NaN));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ICLStatus_TextToBitsAndBack()
        {
            // The text is parsed into flag bits, 0x0009 here, read back through IsAD0, IsPower and
            // IsLoggerFault. ToString writes a different spelling that parses to the same bits
            // again, and unknown text prints as "????".
            ICLStatus status = new ICLStatus("LOGGER FAULT: AD0 POWER");

            Assert.Equal(0x0009, status.Status);
            Assert.True(status.IsAD0 && status.IsPower && status.IsLoggerFault);
            Assert.Equal("LOGGER FAULT:AD0,Power Weak", status.ToString());
            Assert.Equal(0x0009, new ICLStatus(status.ToString()).Status);
            Assert.True(new ICLStatus("logger ok").IsOk);
            Assert.Equal("????", new ICLStatus("garbled").ToString());
        }

        private static string Line(params string[] fields)
        {
            // Pads the line with empty fields up to 17; passing more than 17 fields gives Repeat a
            // negative count, and Repeat throws.
            return string.Join("\t", fields.Concat(System.Linq.Enumerable.Repeat("", 17 - fields.Length)));
        }

        /// <summary>
        /// The 19 header lines of an ACD file: logger on 2-4, sequence on 7-9, probe on 11-19.
        /// </summary>
        private static string[] Header(string started, string probeSerial)
        {
            return new[]
            {
                Line("\"ACD\""), Line("", "", "\"ICL-02\""), Line("", "", "\"ab123\""), Line("", "", "\"1.05\""),
                Line(), Line(), Line("", "", started), Line("", "", "02-03-2024 17:30"), Line("", "", "2"),
                Line(), Line("", "3"), Line("", "", probeSerial), Line("", "", "\"ER\""), Line("", "", "2.5"),
                Line("", "", "100"), Line("", "", "50"), Line("", "", "40"), Line("", "", "\"T1\""),
                Line("", "", "\"North\"")
            };
        }

        private static string Row(string time, string uac, string status)
        {
            // The time is field 4 and the status text field 16; the eleven fields between them are
            // UAC to Power, in the order the parse test reads them back.
            return Line("", "", "", "", time, uac, "10", "40", "0.0375", "0.2", "0.8", "-0.7", "25", "40", "50", "12.1", status);
        }

        [Fact]
        public void ParseACD_ReadsHeaderAndRows()
        {
            ParseACD parser = new ParseACD();
            // Every header line is fed in order; the asserted results fall on the last line of
            // each block: 1, 4, 9 and 19.
            ParseResult[] results = Header("01-03-2024 08:00", "\"p77\"").Select(parser.Parse).ToArray();

            Assert.Equal(ParseResult.HeaderOk, results[0]);
            Assert.Equal(ParseResult.LoggerDetailsOk, results[3]);
            Assert.Equal(ParseResult.SequenceOk, results[8]);
            Assert.Equal(ParseResult.ProbeOk, results[18]);
            Assert.Equal("ICL-02", parser.Logger.Type);
            // Quotes are stripped and serial numbers come back upper-cased: "ab123" becomes AB123
            // and "p77" becomes P77.
            Assert.Equal("AB123", parser.Logger.SerialNumber);
            Assert.Equal("1.05", parser.Logger.FirmwareVersion);
            Assert.Equal(new DateTime(2024, 3, 1, 8, 0, 0), parser.Sequence.LoggerStarted);
            Assert.Equal(new DateTime(2024, 3, 2, 17, 30, 0), parser.Sequence.LoggerStopped);
            Assert.Equal(2u, parser.Sequence.Readings);
            Probe p = parser.Probe;
            Assert.Equal(new object[] { (byte)3, "P77", "ER", 2.5, 100.0, 50.0, 40.0, "T1", "North" },
                new object[] { p.Number, p.SerialNumber, p.ProbeType, p.Area, p.D, p.RR, p.RC, p.Tag, p.Description });

            Assert.Equal(ParseResult.Ok, parser.Parse(Row("01-03-2024 09:00", "1.5", "LOGGER FAULT: AD1")));
            Assert.True(parser.IsMeasurementDataValid);
            Assert.Equal(new double[] { 1.5, 10, 40, 0.0375, 0.2, 0.8, -0.7, 25, 40, 50, 12.1 },
                new[] { parser.UAC, parser.IAC, parser.JAC, parser.RS, parser.IDC, parser.JDC, parser.EDC, parser.RR, parser.RC, parser.D, parser.Power });
            Assert.True(parser.Status.IsAD1);
            // This row is an hour earlier than the first one, so TimeStampMin and TimeStampMax
            // span both rows rather than following the last.
            Assert.Equal(ParseResult.Ok, parser.Parse(Row("01-03-2024 08:00", "1.4", "Logger Ok")));
            Assert.Equal(new DateTime(2024, 3, 1, 8, 0, 0), parser.TimeStampMin);
            Assert.Equal(new DateTime(2024, 3, 1, 9, 0, 0), parser.TimeStampMax);
        }

        [Fact]
        public void ParseACD_BadLines()
        {
            // A line with too few fields is rejected with FormatError.
            Assert.Equal(ParseResult.FormatError, new ParseACD().Parse("ACD\tshort"));

            ParseACD unknownStart = new ParseACD();
            string[] header = Header("--:--", "\"p77\"");
            for (int i = 0; i < 6; i++)
                unknownStart.Parse(header[i]);
            Assert.ThrowsAny<Exception>(() => unknownStart.Parse(header[6]));

            ParseACD noSerial = new ParseACD();
            // An empty probe serial makes the last header line return ProbeError.
            Assert.Equal(ParseResult.ProbeError, Header("01-03-2024 08:00", "").Select(noSerial.Parse).ToArray().Last());
            string future = DateTime.Now.AddYears(1).ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture);
            // A row dated a year ahead gives TimeStampError; "---" leaves UAC at NaN, and
            // TimeStampMin stays at DateTime.MaxValue, so the rejected row did not widen the
            // range.
            Assert.Equal(ParseResult.TimeStampError, noSerial.Parse(Row(future, "---", "Logger Ok")));
            Assert.True(double.IsNaN(noSerial.UAC));
            Assert.Equal(DateTime.MaxValue, noSerial.TimeStampMin);

            // ParseFloat yields NaN instead of throwing, both for empty text and for trailing
            // characters.
            Assert.True(double.IsNaN(CommonParser.ParseFloat("")));
            Assert.True(double.IsNaN(CommonParser.ParseFloat("1.2x")));
        }

        [Fact]
        public void LoggerData_DerivedValues()
        {
            Probe probe = new Probe { Area = 2.5, D = 100, RR = 50, RC = 40 };

            // Setting Iac1 alone is not enough for channel 1: Jac1 and D1 stay NaN.
            MLDLoggerData mld = new MLDLoggerData(probe, null) { Uac0 = 1.5, Iac0 = 10, Rr0 = 25, Rc0 = 40, Iac1 = 10 };
            Assert.Equal(40, mld.Jac0, 9);          // 10 mA / 2.5 cm² = 40 A/m²
            Assert.Equal(0.0375, mld.Rs0, 12);      // 1.5 V / 40 A/m²
            Assert.Equal(50, mld.D0, 9);            // 40/50 * 25/40 * 100
            Assert.True(double.IsNaN(mld.Jac1) && double.IsNaN(mld.D1));
            // An Iac0 of 999.999 yields NaN for Jac0 instead of the 399.9996 that the formula
            // would give.
            mld.Iac0 = 999.999;
            Assert.True(double.IsNaN(mld.Jac0));

            // With the same inputs this type gives Jac0 = 0.4 and Rs0 = 0.375, which is 100 times
            // smaller and 10 times larger than above, while D0 matches at 50.
            ICLLoggerData icl = new ICLLoggerData(probe, null) { Uac0 = 1.5, Iac0 = 10, Rr0 = 25, Rc0 = 40 };
            Assert.Equal(0.4, icl.Jac0, 12);
            Assert.Equal(0.375, icl.Rs0, 12);
            Assert.Equal(50, icl.D0, 9);
            Assert.True(double.IsNaN(icl.Jac1));
        }

        [Fact]
        public void TimePeriodAndMath_SpanTextRoundingDeviation()
        {
            DateTime start = new DateTime(2024, 1, 1, 10, 0, 0);

            Assert.Equal(TimeSpan.FromDays(1), new TimePeriod(start, start.AddDays(1)).TimeSpan);
            Assert.Contains(" - ", new TimePeriod(start, start.AddDays(1)).ToString());
            // A period whose start equals its end prints as a single time, without the " - "
            // separator.
            Assert.DoesNotContain(" - ", new TimePeriod(start, start).ToString());

            // Rounds to the given number of decimals and leaves exact values alone: 1.21 goes up
            // to 1.3, 1.29 goes down to 1.2, and 1.1 stays 1.1 both ways.
            Assert.Equal(new[] { 3, 1.1, 1.3, 3, 1.1, 1.2 },
                new[] { 3.0.RoundUp(0), 1.1.RoundUp(1), 1.21.RoundUp(1), 3.0.RoundDown(0), 1.1.RoundDown(1), 1.29.RoundDown(1) });
            // Equal values must give a standard deviation of exactly zero, even though 0.1 is
            // inexact in binary.
            Assert.Equal(0.0, new[] { 0.1, 0.1, 0.1 }.SDev());
        }

        [Fact]
        public void ExtRichTextBox_KeepsLastLineAndCharacters()
        {
            using (ExtRichTextBox box = new ExtRichTextBox())
            {
                // After Commit, Text must keep the newline, the euro sign, the backslash and the
                // braces literally, all characters that RTF has to escape.
                box.AddFormattedText("a\nb");
                box.AddFormattedText("5 €9", ExtRichTextBox.Bold);
                box.AddFormattedText(@" C:\new {x}");
                box.Commit();

                Assert.Equal("a\nb5 €9 C:\\new {x}", box.Text);
            }
        }

        [Fact]
        public void ListButtonControl_AsksHostForDeleteAndEdit()
        {
            using (ListButtonControl control = new ListButtonControl { EnableViewButton = true })
            {
                // The host refuses delete and answers edit without change, so with an item
                // selected Delete stays disabled and Edit is enabled.
                control.AskDeleteAllowed += (s, e) => e.Allowed = false;
                control.AskEditAllowed += (s, e) => { };
                control.List.Items.Add("one");

                control.List.SelectedIndex = 0;
                Assert.False(control.btnDelete.Enabled);
                Assert.True(control.btnEdit.Enabled);

                // With no selection, Edit and View turn off; selecting again turns View back on.
                control.List.SelectedIndex = -1;
                Assert.False(control.btnEdit.Enabled || control.btnView.Enabled);
                control.List.SelectedIndex = 0;
                Assert.True(control.btnView.Enabled);
            }
        }

        private class Combo : ComboBoxImage
        {
            public void Draw(System.Drawing.Graphics g)
            {
                // Draws item 0 into a 50×16 rectangle with no image list set; the test passes if
                // this does not throw.
                OnDrawItem(new System.Windows.Forms.DrawItemEventArgs(g, Font, new System.Drawing.Rectangle(0, 0, 50, 16), 0, System.Windows.Forms.DrawItemState.None));
            }
        }

        [Fact]
        public void ComboBoxImage_DrawsItemWithoutImageList()
        {
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(50, 16))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            using (Combo combo = new Combo())
            {
                combo.Items.Add(new ComboBoxImageItem(1, "one", 0));
                combo.Draw(g);
            }
        }

        private class Picker : MeldeVex.Core.Forms.DateTimePicker
        {
            public void Drop()
            {
                // After the drop-down, setting Value to today must give the current time, while
                // another day keeps its midnight value.
                OnDropDown(EventArgs.Empty);
            }
        }

        [Fact]
        public void DateTimePicker_PickingTodaySetsCurrentTime()
        {
            using (Picker picker = new Picker())
            {
                picker.Drop();
                DateTime before = DateTime.Now.AddSeconds(-1);
                picker.Value = DateTime.Today;
                Assert.True(picker.Value >= before);

                picker.Value = DateTime.Today.AddDays(-1);
                Assert.Equal(DateTime.Today.AddDays(-1), picker.Value);
            }
        }

        private class Progress : CustomProgressDialog
        {
            /// <summary>
            /// The base dialog reaches its bar and button through these overridden properties, so
            /// free-standing controls are enough here.
            /// </summary>
            private readonly System.Windows.Forms.ProgressBar _Bar = new System.Windows.Forms.ProgressBar();
            private readonly TwoStateButton _Button = new TwoStateButton();

            protected override System.Windows.Forms.ProgressBar ProgressBar { get { return _Bar; } }
            protected override TwoStateButton Button { get { return _Button; } }
            public string ButtonText { get { return _Button.Text; } }

            public void Finish(System.Windows.Forms.DialogResult result)
            {
                Done(result);
            }
        }

        [Fact]
        public void ProgressDialog_DoneShowsButtonFace()
        {
            using (Progress dialog = new Progress { OkText = "Close", CancelText = "Stop" })
            {
                // Done with Cancel shows CancelText and sets progress to 100; Done with OK then
                // shows OkText.
                dialog.Finish(System.Windows.Forms.DialogResult.Cancel);
                Assert.Equal("Stop", dialog.ButtonText);
                Assert.Equal(100, dialog.Progress);

                dialog.Finish(System.Windows.Forms.DialogResult.OK);
                Assert.Equal("Close", dialog.ButtonText);
            }
        }

        [Fact]
        public void Licensing_RefusesMadeUpKey()
        {
            int licenseNo, moduleLevel, probes;
            DateTime expires;

            // A key that does not validate returns false, and every out value takes its sentinel:
            // -1 for the numbers and DateTime.MinValue for the expiry.
            Assert.False(new Licensing().ValidateLicenseKey(new string('0', 40), "FDP", new Version(2, 0), out licenseNo, out moduleLevel, out expires, out probes));
            Assert.Equal(new object[] { -1, -1, -1, DateTime.MinValue }, new object[] { licenseNo, moduleLevel, probes, expires });
        }

        private class EchoTask : Task
        {
            public EchoTask() : base("Echo")
            {
            }

            protected override void Worker()
            {
                // Blocks until one message arrives and sends it back on the message's own reply
                // queue; then Worker returns and the task stops.
                Message message = Input.Wait();
                message.ResponseMbx.Insert(message);
            }
        }

        [Fact]
        public void Threading_TimerSendsTaskAMessageThatComesBack()
        {
            EchoTask task = new EchoTask();
            MessageQueue reply = new MessageQueue();
            Message message = new Message { ResponseMbx = reply };
            int fired = 0;
            // Each firing is counted and sends the same message object to the task.
            Timer timer = new Timer(() => { fired++; task.Input.Insert(message); });

            task.Start();
            timer.Start(60000);
            // Only the 20 ms start can fire within the polling below, which waits at most 200 × 10
            // ms = 2 s for the echo.
            timer.Start(20);
            Message back = null;
            for (int i = 0; i < 200 && back == null; i++)
            {
                System.Threading.Thread.Sleep(10);
                back = reply.Get();
            }

            Assert.Same(message, back);
            // Worker returns after one message, so Join ends and the state reads Stopped.
            task.Join();
            Assert.Equal(TaskState.Stopped, task.TaskState);
            // A further 100 ms of waiting shows the timer fired exactly once and nothing more came
            // back.
            System.Threading.Thread.Sleep(100);
            Assert.Equal(1, fired);
            Assert.Null(reply.Get());
        }
    }
}

/*
 * Unit tests for the driver's request classes that use no serial port. Each test builds a request,
 * reads NextCommand to get the text that would be sent, and feeds canned replies back through the
 * ResponseMessage setter. Reply turns text or raw bytes into a filled ResponseMessage, and Run
 * pairs each reply with one NextCommand read. Block and the lambda in the plot test build binary
 * frames with byte-sum checksums. The assertions check the command texts, the parsed values, and
 * how Error, CommunicationError, UploadFailed and a null NextCommand end a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver;
using MeldeVex.FDP.Driver.Command;
using Xunit;

namespace FDP02.Tests
{
    /// <summary>
    /// Drives the request classes as MainTask does: send NextCommand, collect the reply bytes in a
    /// ResponseMessage as ReaderTask does, hand it to the request.
    /// </summary>
    public class DriverTests
    {
        /// <summary>
        /// Feeds the bytes one at a time to AddDataByte and stops at the first true, so any bytes
        /// after that point never reach the buffer. The 2000-byte buffer becomes Response whether
        /// or not a true was seen.
        /// </summary>
        private static ResponseMessage Reply(ResponseMessage response, byte[] bytes)
        {
            byte[] buffer = new byte[2000];
            foreach (byte b in bytes)
            {
                if (response.AddDataByte(b, buffer))
                {
                    break;
                }
            }
            response.Response = buffer;
            return response;
        }

        /// <summary>
        /// Text replies always go to a plain ResponseMessage built with 3000. Binary replies pass
        /// their own ResponseUpload or ResponsePlotData to the other overload.
        /// </summary>
        private static ResponseMessage Reply(string text)
        {
            return Reply(new ResponseMessage(3000), Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// A reply with no bytes and Timeout set, used to test how each request handles a silent
        /// logger.
        /// </summary>
        private static ResponseMessage Timeout()
        {
            return new ResponseMessage(3000) { Timeout = true };
        }

        /// <summary>
        /// Decodes the bytes of a command as ASCII so tests can compare them with string literals.
        /// </summary>
        private static string Text(BaseCommand command)
        {
            return Encoding.ASCII.GetString(command.Command);
        }

        /// <summary>
        /// Answers each command in turn with the next reply; returns the command texts sent.
        /// </summary>
        private static List<string> Run(RequestMessage request, params string[] replies)
        {
            // The number of replies sets how many commands are read. Each NextCommand is read
            // before its reply is handed over, which matches the send-then-receive order of the
            // real loop.
            List<string> sent = new List<string>();
            foreach (string reply in replies)
            {
                sent.Add(Text(request.NextCommand));
                request.ResponseMessage = Reply(reply);
            }
            return sent;
        }

        /// <summary>
        /// An upload block: length byte, little-endian floats, checksum = length + data bytes.
        /// </summary>
        private static byte[] Block(params float[] values)
        {
            // Two floats give 8 data bytes, so the length byte is 8 and the block is 10 bytes
            // long.
            byte[] data = values.SelectMany(v => BitConverter.GetBytes(v)).ToArray();
            // The checksum starts at the length byte and adds every data byte, wrapping modulo 256
            // because the sum is a byte.
            byte sum = (byte)data.Length;
            foreach (byte b in data)
            {
                sum += b;
            }
            return new[] { (byte)data.Length }.Concat(data).Concat(new[] { sum }).ToArray();
        }

        /// <summary>
        /// Nine replies, one for each command of a connect. LoggerTests expects those commands in
        /// the order baud, echo off, getmeasinfo -s, serialno, configmeas -s, measplan -s, getdcin,
        /// getcalibdate, name -s.
        /// </summary>
        private static readonly string[] ConnectReplies =
        {
            ">", ">", "3 1 1024>", "12345678>", "2.0 25.0>",
            "CONT 60 0 NOW 2026-12-18 10:04 NEVER 2026-12-18 12:00>",
            "3.7>", "--\r\n>", "\"Hall 2\" \"North wall\">"
        };

        [Fact]
        public void Connect_StopsOnBadReplyAndOnTimeout()
        {
            RequestConnect bad = new RequestConnect("ttyFDP0");
            // Cloned so that changing one reply doesn't alter the shared array used by other
            // tests.
            string[] replies = (string[])ConnectReplies.Clone();
            // The last reply answers name -s. Without the quotes around the name, it is treated as
            // a bad reply rather than a communication error.
            replies[8] = "Hall 2>";
            Run(bad, replies);
            Assert.True(bad.Error);
            Assert.False(bad.CommunicationError);
            Assert.Null(bad.NextCommand);

            RequestConnect silent = new RequestConnect("ttyFDP0");
            // A timeout on the very first command is enough to end the connect and set both flags.
            silent.ResponseMessage = Timeout();
            Assert.True(silent.Error);
            Assert.True(silent.CommunicationError);
            Assert.Null(silent.NextCommand);
        }

        [Fact]
        public void PortScan_SkipsSilentPort()
        {
            List<PortInfo> ports = new List<PortInfo> { new PortInfo("ttyS1", "", false, false) };
            RequestPortScan request = new RequestPortScan(ports);

            // NextPortInfo must be called before the reply so the request knows which port is
            // being probed.
            Assert.Equal("ttyS1", request.NextPortInfo().Port);
            request.ResponseMessage = Timeout();
            Assert.Null(request.NextCommand);
            // A port that never answered gets no Settings.
            Assert.Null(ports[0].Settings);
            // With the only port done, the scan has nothing left.
            Assert.Null(request.NextPortInfo());
        }

        [Fact]
        public void ContinueMeasurement_SendsSettingsThenStartContinue()
        {
            DateTime startTime = new DateTime(2026, 12, 18, 10, 5, 0);
            RequestStartMeasurement request = new RequestStartMeasurement(2.0f, 25.0f,
                MeasurementIntervalEnum.Interval, 10, 5, startTime, StartModeEnum.Time, StopModeEnum.Full,
                startTime.AddHours(2), "Hall 2", "North wall", true);

            // Five replies draw out all five commands: time, configmeas, measplan, name and
            // startmeas.
            List<string> sent = Run(request, ">", ">", ">", ">", ">");

            Assert.StartsWith("time ", sent[0]);
            // The plan sends the pause 5 as 4 and the start time 10:05 as 10:04, with the date as
            // two-digit day, month and year. The stop time is sent unchanged.
            Assert.Equal(new[] { "configmeas 2.0 25.0", "measplan INTV 10 4 TIME 18.12.26 10:04 FULL 18.12.26 12:05",
                "name \"Hall 2\" \"North wall\"", "startmeas -c" }, sent.Skip(1));
            Assert.Null(request.NextCommand);
            Assert.False(request.CommunicationError);
        }

        [Fact]
        public void StartMeasurement_RefusalOrTimeoutEndsSequence()
        {
            Func<RequestStartMeasurement> create = () => new RequestStartMeasurement(2.0f, 25.0f,
                MeasurementIntervalEnum.Continuos, 0, 0, DateTime.Now, StartModeEnum.Now, StopModeEnum.Never,
                DateTime.Now, "", "", false);
            RequestStartMeasurement request = create();

            // A timeout on the first command, before any reply, ends the sequence.
            request.ResponseMessage = Timeout();

            Assert.True(request.CommunicationError);
            Assert.Null(request.NextCommand);

            // The logger refuses the configuration: no plan and no start follow.
            RequestStartMeasurement refused = create();
            // The second reply answers configmeas with ERROR.
            Run(refused, ">", "ERROR\r\n>");
            Assert.True(refused.Error);
            Assert.Null(refused.NextCommand);
        }

        [Fact]
        public void MeasurementPlan_ReadsBackWhatSetWrites()
        {
            // The logger answers the plan it was given: dates as it prints them, pause and start
            // time as sent (one less than the user's values).
            GetMeasurementPlan plan = new GetMeasurementPlan();
            // Only Response is used here; GetMeasurementPlan parses the buffer without a request
            // around it.
            plan.Response = Reply("INTV 10 4 TIME 2026-12-18 10:04 TIME 2026-12-18 12:00>").Response;

            Assert.Equal(MeasurementIntervalEnum.Interval, plan.MeasurementInterval);
            Assert.Equal(10, plan.Duration);
            // The logger's 4 reads back as 5, and its 10:04 as 10:05. The stop time 12:00 is kept
            // as printed, so only the pause and the start time are shifted by one.
            Assert.Equal(5, plan.Pause);
            Assert.Equal(StartModeEnum.Time, plan.StartMode);
            Assert.Equal(new DateTime(2026, 12, 18, 10, 5, 0), plan.StartTime);
            Assert.Equal(StopModeEnum.Time, plan.StopMode);
            Assert.Equal(new DateTime(2026, 12, 18, 12, 0, 0), plan.StopTime);
        }

        [Fact]
        public void Catalog_ParsesEachLineUntilPrompt()
        {
            RequestCatalog request = new RequestCatalog();
            Assert.Equal("getmeascat -s", Text(request.NextCommand));

            // Each catalog line arrives as its own reply ending in CR LF and 0x1A. The trailing *
            // on the first line marks a new set.
            request.ResponseMessage = Reply("1 2026-12-18 10:00:00 3.7 4 2.0 *\r\n\x1a");
            // Two spaces between fields must still parse. This line has no *, so New stays false.
            request.ResponseMessage = Reply("2  2026-12-19 08:30:00 3.6 2 0.5\r\n\x1a");
            ResponseMessage last = Reply(">");
            request.ResponseMessage = last;

            // Only the lone prompt completes the reply; the line replies leave the request waiting
            // for more.
            Assert.True(last.Completed);
            Catalog[] catalogs = request.Catalogs;
            Assert.Equal(2, catalogs.Length);
            Assert.Equal(new DateTime(2026, 12, 18, 10, 0, 0), catalogs[0].Time);
            Assert.Equal(3.7, catalogs[0].Voltage);
            Assert.Equal(4, catalogs[0].Count);
            Assert.True(catalogs[0].New);
            // The logger's set 2 gets Index 1, so indices are one less than the numbers in the
            // lines.
            Assert.Equal(1, catalogs[1].Index);
            Assert.Equal(0.5, catalogs[1].SampleRate);
            Assert.False(catalogs[1].New);
        }

        [Fact]
        public void Upload_GathersBlocksOfEachSet()
        {
            Catalog[] catalogs = { new Catalog { Index = 0, Count = 4 }, new Catalog { Index = 2, Count = 2 } };
            RequestUpload request = new RequestUpload(catalogs);

            // The first set has Index 0 and is asked for as 1. This matches the one-based
            // numbering seen in the catalog test.
            Assert.Equal("getmeasdata -b 1", Text(request.NextCommand));
            // The first block follows the echoed prompt and CR LF. Each block here carries two of
            // the set's four values.
            request.ResponseMessage = Reply(new ResponseUpload(), new byte[] { (byte)'>', 13, 10 }.Concat(Block(1f, -2f)).ToArray());
            // None means no new command is sent; the logger only needs the ok acknowledgement to
            // send the next block.
            Assert.IsType<None>(request.NextCommand);
            Assert.Equal("ok", Text(request.AckCommand));
            request.ResponseMessage = Reply(new ResponseUpload(), Block(3f, 4.5f));
            // Four values fill the first set, so the request moves on to the set with Index 2,
            // asked for as 3.
            Assert.Equal("getmeasdata -b 3", Text(request.NextCommand));
            request.ResponseMessage = Reply(new ResponseUpload(), Block(5f, 6f));

            Assert.Null(request.NextCommand);
            Assert.False(request.UploadFailed);
            Assert.Equal(new[] { 1f, -2f, 3f, 4.5f }, catalogs[0].Data);
            Assert.Equal(new[] { 5f, 6f }, catalogs[1].Data);
            // Progress reaches 100 once all six values of both sets are in.
            Assert.Equal(100, request.Progress.Pct);
        }

        [Fact]
        public void Upload_FailsOnBadChecksumAndOnTimeout()
        {
            Catalog[] catalogs = { new Catalog { Index = 0, Count = 2 } };
            RequestUpload bad = new RequestUpload(catalogs);
            byte[] block = Block(1f, 2f);
            // Raising the last byte breaks the checksum while the length and data stay intact.
            block[block.Length - 1]++;
            bad.ResponseMessage = Reply(new ResponseUpload(), block);
            Assert.True(bad.UploadFailed);
            Assert.Null(bad.NextCommand);
            Assert.Null(bad.AckCommand);
            // A failed block leaves Data unset, so no partial set is stored.
            Assert.Null(catalogs[0].Data);

            // The same catalogs are reused; their Data is still null from the failed upload.
            RequestUpload silent = new RequestUpload(catalogs);
            silent.ResponseMessage = new ResponseUpload { Timeout = true };
            Assert.True(silent.UploadFailed);
            Assert.Null(silent.NextCommand);
        }

        [Fact]
        public void StartPlot_ReadsBothChannelsAndKeepsValueOfBadHalf()
        {
            RequestStartPlotter request = new RequestStartPlotter("2.0", "25.0");
            // The range strings are passed through into the command unchanged, followed by 1|2 for
            // the two channels.
            Assert.Equal("startplot -b 2.0 25.0 1|2", Text(request.NextCommand));
            // Each half-frame is a channel byte, four float bytes and a checksum that is the byte
            // sum of those five, cut to 8 bits.
            Func<byte, float, byte[]> half = (channel, value) =>
            {
                byte[] b = new[] { channel }.Concat(BitConverter.GetBytes(value)).ToArray();
                return b.Concat(new[] { (byte)b.Sum(x => x) }).ToArray();
            };

            // The first frame follows the echoed CR LF and prompt. Later frames arrive bare and
            // use the other constructor.
            request.ResponseMessage = Reply(new ResponsePlotData(true), Encoding.ASCII.GetBytes("\r\n>")
                .Concat(half(0, 1.5f)).Concat(half(1, -0.25f)).ToArray());
            Assert.Equal(1.5f, request.ValueChannel1);
            Assert.Equal(-0.25f, request.ValueChannel2);

            byte[] frame = half(0, 2.5f).Concat(half(1, 7f)).ToArray();
            // Each half-frame is 6 bytes, so index 11 is the checksum of channel 2. Channel 1
            // takes its new value, while channel 2 keeps -0.25 from the first frame.
            frame[11]++;
            request.ResponseMessage = Reply(new ResponsePlotData(false, 2000), frame);
            Assert.Equal(2.5f, request.ValueChannel1);
            Assert.Equal(-0.25f, request.ValueChannel2);
        }
    }
}

/*
 * Tests for reading and writing measurement files and for the CSV clip export, each against a
 * temporary file that Dispose deletes. Write102 stores a set through FileSupport.Write.
 * Version101_IsRead instead builds an older header by hand to check that Read still decodes it
 * field by field. The other tests check a file held open by another reader, a file cut by one
 * byte, and the timestamps of the clip export over a span longer than 2^31 ms.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using MeldeVex.FDP.Data;
using Xunit;

namespace FDP02.Tests
{
    public class FileSupportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own temporary file.
        /// </summary>
        private readonly string _File = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_File);
        }

        private void Write102()
        {
            Catalog catalog = new Catalog
            {
                Time = new DateTime(2026, 12, 18, 10, 0, 0, DateTimeKind.Local), Count = 4, SampleRate = 2.0,
                Data = new[] { 1f, -1f, 2.5f, -2.5f }
            };
            // The full version string carries a date after the version number.
            // Version102_KeepsLoggerAndLocation expects that whole string back as FWVersion.
            FDPProperties settings = new FDPProperties("FDP-02", "FDP-02 version 1.05 18.12.2026", "ttyFDP0")
            {
                Ch1InputRange = 25.0f, Name = "Hall 2", Description = "North wall", SerialNumber = "12345678"
            };
            // Write is expected to return true on success; Read is checked the same way in the
            // other tests.
            Assert.True(new FileSupport().Write(catalog, settings, _File));
        }

        [Fact]
        public void Version102_KeepsLoggerAndLocation()
        {
            Write102();
            FileSupport file = new FileSupport();

            // Another program holds the file open for reading only.
            using (new FileStream(_File, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(file.Read(_File));

            Assert.Equal(25.0f, file.Header.Ch1InputRange);
            Assert.Equal("FDP-02 version 1.05 18.12.2026", file.Header.FWVersion);
            Assert.Equal("Hall 2", file.Header.Location);
            Assert.Equal("North wall", file.Header.Description);
            Assert.Equal("12345678", file.Header.SerialNumber);
            // A full version string with nothing after the version number gives an empty FWDate.
            Assert.Equal("", new FDPProperties("FDP-02", "FDP-02 version 1.05", "ttyFDP0").FWDate);
        }

        [Fact]
        public void Version101_IsRead()
        {
            // Layout of the 208-byte version 101 header: start in seconds since 1970 UTC at 8,
            // two counts at 16, strings at 24, 64, 128 and 192, range flag at 56, rate x10 at 60.
            byte[] header = new byte[208];
            // The version and the header length are little-endian ushorts at 0 and 2, as
            // BitConverter writes them on little-endian platforms.
            BitConverter.GetBytes((ushort)101).CopyTo(header, 0);
            BitConverter.GetBytes((ushort)208).CopyTo(header, 2);
            BitConverter.GetBytes(1800000000u).CopyTo(header, 8);
            // Counts 3 and 1 split the four floats that follow: three go to channel 0 and one to
            // channel 1.
            BitConverter.GetBytes(3u).CopyTo(header, 16);
            BitConverter.GetBytes(1u).CopyTo(header, 20);
            Encoding.ASCII.GetBytes("FDP-02 version 1.00").CopyTo(header, 24);
            // 125 stored as rate x10 reads back as 12.5. The range flag at 56 is left at zero,
            // which reads as an input range of 2.5.
            header[60] = 125;
            Encoding.ASCII.GetBytes("Hall 1").CopyTo(header, 64);
            Encoding.ASCII.GetBytes("South").CopyTo(header, 128);
            Encoding.ASCII.GetBytes("87654321").CopyTo(header, 192);
            using (BinaryWriter writer = new BinaryWriter(File.Create(_File)))
            {
                writer.Write(header);
                foreach (float v in new[] { 0.5f, 1.5f, -3f, 7.25f })
                {
                    writer.Write(v);
                }
            }
            FileSupport file = new FileSupport();

            Assert.True(file.Read(_File));

            // The seconds count is read as UTC and converted to local time.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(1800000000).ToLocalTime(),
                file.Header.StartTime);
            Assert.Equal(2.5f, file.Header.Ch1InputRange);
            Assert.Equal(12.5f, file.Header.SampleRate);
            Assert.Equal("FDP-02 version 1.00", file.Header.FWVersion);
            Assert.Equal("Hall 1", file.Header.Location);
            Assert.Equal("South", file.Header.Description);
            Assert.Equal("87654321", file.Header.SerialNumber);
            Assert.Equal(new[] { 0.5f, 1.5f, -3f }, file.Data[0]);
            Assert.Equal(new[] { 7.25f }, file.Data[1]);
        }

        [Fact]
        public void TruncatedFile_IsRefused()
        {
            Write102();
            using (FileStream stream = new FileStream(_File, FileMode.Open))
            {
                // One byte less than Write produced must make Read return false.
                stream.SetLength(stream.Length - 1);
            }

            Assert.False(new FileSupport().Read(_File));
        }

        [Fact]
        public void ClipExport_WritesHeaderBlockAndReadings()
        {
            FileSupport.FDPFileHeader header = new FileSupport.FDPFileHeader
            {
                Count = new uint[] { 2, 2 }, SampleRate = 2.0f, SerialNumber = "12345678"
            };
            DateTime start = new DateTime(2026, 12, 18, 10, 0, 0);

            // At 2.0 Hz the readings are 0.5 s apart. The second channel's 0.0035 is written as
            // 3.50000000, so it is scaled by 1000, and values get eight decimals.
            Assert.True(ClipExport.Write(_File, header, start, new[] { new[] { 1.5, -0.25 }, new[] { 0.002, 0.0035 } }));

            string[] lines = File.ReadAllLines(_File);
            string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            Assert.Equal(13, lines.Length);
            // The third line pairs a header row label with the second reading. The cells are an
            // empty cell, label, value, empty cell, time, channel 1, channel 2 and a final empty
            // cell, joined by the culture's list separator.
            Assert.Equal(string.Join(sep, "", "Logger serial no.", "12345678", "",
                start.AddSeconds(0.5).ToString("dd-MM-yyyy HH:mm:ss.ff"), "-0.25000000", "3.50000000", ""), lines[2]);

            // 25 days at 0.1 Hz: the last reading is more than 2^31 ms after the start.
            double[] readings = new double[216000];
            // 216000 readings at 0.1 Hz are 10 s apart. The last one, index 215999, falls 2159990
            // s after the start, which is 2159990000 ms and above 2^31 - 1 = 2147483647 ms.
            header.Count = new uint[] { 216000, 216000 };
            header.SampleRate = 0.1f;
            Assert.True(ClipExport.Write(_File, header, start, new[] { readings, readings }));
            // Cell 4 of the last line is the timestamp.
            Assert.Equal(start.AddSeconds(2159990).ToString("dd-MM-yyyy HH:mm:ss.ff"), File.ReadLines(_File).Last().Split(new[] { sep }, StringSplitOptions.None)[4]);
        }
    }
}

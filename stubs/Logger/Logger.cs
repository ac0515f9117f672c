/*
 * Stand-in for the FDP-02 data logger: the logger itself, as Program.cs runs it. It keeps in memory
 * what the real logger keeps: sample rate and channel 1 input range, clock, measurement plan,
 * location name and description, state (s stopped, u warming up, w waiting, p paused, m measuring)
 * and the stored measurement sets, and it answers the logger's serial protocol from that state.
 * It starts with one stored set. While measuring it records a generated two-channel signal in
 * volts (channel 1 a sine within the input range, channel 2 a ramp) at the set rate, and while
 * plotting it streams the same signal. Commands are ASCII lines ending in CR; a text reply ends
 * with CR LF and the prompt '>'. The start command is "startmeas" (a new set) or "startmeas -c"
 * (continue the last set); "name -s" answers the name and description as SetName writes them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace FDPLogger
{
    /// <summary>
    /// One stored measurement: channel 1 and channel 2 values in volts, interleaved.
    /// </summary>
    public sealed class StoredSet
    {
        public DateTime Start;
        public Single SampleRate;
        public Single Range;
        public Single Voltage;
        public Boolean Unread = true;
        public List<Single> Data = new List<Single>();
    }

    public sealed class Logger
    {
        private const Int32 MemoryValues = 131072;  // 512 kB of four-byte values
        private const Int32 BlockValues = 60;       // 240 data bytes in one upload block
        private const Int32 WarmUpSeconds = 60;     // a timed start wakes up this long before measuring
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        private readonly Object _Lock = new Object();
        private readonly Stream _Output;
        private readonly String _MuteFile;

        private readonly String _Version = "FDP-02 version 1.05 2025-06-30";
        private readonly String _SerialNumber = "02104711";
        private readonly String _CalibrationDate = "2025-09-15";
        private readonly Single _Battery = 3.62f;

        private Boolean _Echo = true;
        private TimeSpan _ClockOffset = TimeSpan.Zero;
        private Single _SampleRate = 10f;
        private Single _Range = 2.5f;
        private String _Interval = "CONT";
        private Int32 _Duration = 60;
        private Int32 _Pause = 0;
        private String _StartMode = "NOW";
        private DateTime _StartTime;
        private String _StopMode = "NEVER";
        private DateTime _StopTime;
        private String _Name = "";
        private String _Description = "";
        private Char _State = 's';
        private List<StoredSet> _Sets = new List<StoredSet>();

        // Measuring: whether the start continues the last set, the set being recorded, when the
        // present state began and how many samples the set held then.
        private Boolean _Continue;
        private StoredSet _Recording;
        private DateTime _PhaseStart;
        private Int32 _PhaseSamples;

        // Upload: the set being sent and the index of its next value.
        private StoredSet _UploadSet;
        private Int32 _UploadIndex;

        private Thread _PlotThread;
        private volatile Boolean _Plotting;

        public Logger(Stream output, String muteFile)
        {
            _Output = output;
            _MuteFile = muteFile;

            DateTime now = Now;
            _StartTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            _StopTime = _StartTime.AddHours(1);

            // The stored set a new logger holds: one minute at 10 samples per second, yesterday.
            StoredSet first = new StoredSet();
            first.Start = DateTime.Today.AddDays(-1).AddHours(10);
            first.SampleRate = 10f;
            first.Range = 2.5f;
            first.Voltage = 3.65f;
            for (Int32 i = 0; i < 600; i++)
            {
                AddSample(first, i / 10.0);
            }
            _Sets.Add(first);
        }

        private DateTime Now
        {
            get { return DateTime.Now + _ClockOffset; }
        }

        private Boolean Muted
        {
            get { return !String.IsNullOrEmpty(_MuteFile) && File.Exists(_MuteFile); }
        }

        /// <summary>
        /// Reads command lines until the input ends, and runs the clock meanwhile.
        /// </summary>
        public void Run(Stream input)
        {
            Thread clock = new Thread(Tick);
            clock.IsBackground = true;
            clock.Start();

            List<Byte> line = new List<Byte>();
            Byte[] buffer = new Byte[256];
            Int32 count;
            while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (Int32 i = 0; i < count; i++)
                {
                    if (buffer[i] == 13)
                    {
                        String command = Encoding.UTF8.GetString(line.ToArray());
                        line.Clear();
                        if (!Muted)
                        {
                            lock (_Lock)
                            {
                                Execute(command);
                            }
                        }
                    }
                    else if (buffer[i] != 10)
                    {
                        line.Add(buffer[i]);
                    }
                }
            }
            _Plotting = false;
        }

        private void Execute(String command)
        {
            Console.Error.WriteLine("FDPLogger: " + command);
            if (_Echo)
            {
                Write(command + "\r\n");
            }
            String[] words = command.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                Prompt();
                return;
            }
            String option = (words.Length > 1) ? words[1] : "";

            // Any command but the acknowledgement ends an upload.
            if (words[0] != "ok")
            {
                _UploadSet = null;
            }
            Advance();

            switch (words[0])
            {
                case "G00":
                    Prompt();
                    break;
                case "echo":
                    if (option == "on" || option == "off")
                    {
                        _Echo = option == "on";
                        Prompt();
                    }
                    else
                        Error();
                    break;
                case "VERSION_DATE":
                    Reply(_Version);
                    break;
                case "baud":
                    // The pseudo-terminal has no line speed; both speeds of the logger are taken.
                    if (option == "9600" || option == "115200")
                        Prompt();
                    else
                        Error();
                    break;
                case "serialno":
                    Reply(_SerialNumber);
                    break;
                case "getdcin":
                    Reply(_Battery.ToString("0.00", Invariant));
                    break;
                case "getcalibdate":
                    Reply(_CalibrationDate);
                    break;
                case "getstate":
                    if (option == "-s")
                        Reply(_State.ToString());
                    else
                        Error();
                    break;
                case "getmeasinfo":
                    if (option == "-s")
                        Reply(String.Format(Invariant, "{0} {1} {2}", _Sets.Count, _Sets.FindAll(s => s.Unread).Count, FreeValues() * 4 / 1024));
                    else
                        Error();
                    break;
                case "configmeas":
                    Configure(words);
                    break;
                case "measplan":
                    Plan(words);
                    break;
                case "time":
                    SetClock(words);
                    break;
                case "name":
                    SetName(command, option);
                    break;
                case "startmeas":
                    StartMeasuring(option);
                    break;
                case "stopmeas":
                    Stop();
                    Prompt();
                    break;
                case "getmeascat":
                    if (option == "-s")
                        SendCatalog();
                    else
                        Error();
                    break;
                case "getmeasdata":
                    StartUpload(words);
                    break;
                case "ok":
                    if (_UploadSet != null)
                        SendBlock();
                    else
                        Prompt();
                    break;
                case "startplot":
                    StartPlot(words);
                    break;
                case "stopplot":
                    StopPlot();
                    Prompt();
                    break;
                default:
                    Error();
                    break;
            }
        }

        // ---------------- settings ----------------

        private void Configure(String[] words)
        {
            Single rate, range;
            if (words.Length == 2 && words[1] == "-s")
            {
                Reply(_SampleRate.ToString("0.0##", Invariant) + " " + _Range.ToString("0.0##", Invariant));
            }
            else if (words.Length == 3 && ParsePositive(words[1], out rate) && ParsePositive(words[2], out range))
            {
                _SampleRate = rate;
                _Range = range;
                Prompt();
            }
            else
                Error();
        }

        /// <summary>
        /// "measplan INTV|CONT duration pause NOW|POWERUP|TIME dd.MM.yy HH:mm NEVER|FULL|TIME
        /// dd.MM.yy HH:mm" sets the plan; "measplan -s" reads it back with ISO dates.
        /// </summary>
        private void Plan(String[] words)
        {
            Int32 duration, pause;
            DateTime startTime, stopTime;
            if (words.Length == 2 && words[1] == "-s")
            {
                Reply(String.Format(Invariant, "{0} {1} {2} {3} {4:yyyy-MM-dd HH:mm} {5} {6:yyyy-MM-dd HH:mm}",
                    _Interval, _Duration, _Pause, _StartMode, _StartTime, _StopMode, _StopTime));
            }
            else if (words.Length == 10
                && (words[1] == "INTV" || words[1] == "CONT")
                && Int32.TryParse(words[2], NumberStyles.None, Invariant, out duration)
                && Int32.TryParse(words[3], NumberStyles.None, Invariant, out pause)
                && (words[4] == "NOW" || words[4] == "POWERUP" || words[4] == "TIME")
                && DateTime.TryParseExact(words[5] + " " + words[6], "dd.MM.yy HH:mm", Invariant, DateTimeStyles.None, out startTime)
                && (words[7] == "NEVER" || words[7] == "FULL" || words[7] == "TIME")
                && DateTime.TryParseExact(words[8] + " " + words[9], "dd.MM.yy HH:mm", Invariant, DateTimeStyles.None, out stopTime))
            {
                _Interval = words[1];
                _Duration = duration;
                _Pause = pause;
                _StartMode = words[4];
                _StartTime = startTime;
                _StopMode = words[7];
                _StopTime = stopTime;
                Prompt();
            }
            else
                Error();
        }

        private void SetClock(String[] words)
        {
            DateTime time;
            if (words.Length == 3
                && DateTime.TryParseExact(words[1] + " " + words[2], "dd.MM.yy HH:mm:ss", Invariant, DateTimeStyles.None, out time))
            {
                _ClockOffset = time - DateTime.Now;
                Prompt();
            }
            else
                Error();
        }

        /// <summary>
        /// name "location" "description" sets both; "name -s" answers them in the same form.
        /// </summary>
        private void SetName(String command, String option)
        {
            if (option == "-s")
            {
                Reply("\"" + _Name + "\" \"" + _Description + "\"");
                return;
            }
            String[] parts = command.Substring(4).Split('"');
            if (parts.Length == 5 && parts[0].Trim().Length == 0 && parts[2].Trim().Length == 0 && parts[4].Trim().Length == 0)
            {
                _Name = parts[1];
                _Description = parts[3];
                Prompt();
            }
            else
                Error();
        }

        // ---------------- measuring ----------------

        /// <summary>
        /// Starts by the plan's start mode: NOW measures at once, TIME waits for the start time and
        /// then warms up, POWERUP waits for a power-up, which does not come while the PC is
        /// attached.
        /// </summary>
        private void StartMeasuring(String option)
        {
            if (option != "" && option != "-c")
            {
                Error();
                return;
            }
            _Continue = option == "-c";
            _Recording = null;
            if (_StartMode == "NOW")
                Measure(Now);
            else
                Enter('w', Now);
            Prompt();
        }

        private void Stop()
        {
            _State = 's';
            _Recording = null;
        }

        private void Enter(Char state, DateTime from)
        {
            _State = state;
            _PhaseStart = from;
        }

        private void Measure(DateTime from)
        {
            if (_Recording == null)
            {
                StoredSet last = (_Sets.Count > 0) ? _Sets[_Sets.Count - 1] : null;
                if (_Continue && last != null && last.SampleRate == _SampleRate)
                {
                    _Recording = last;
                }
                else
                {
                    _Recording = new StoredSet();
                    _Recording.Start = from;
                    _Recording.SampleRate = _SampleRate;
                    _Recording.Range = _Range;
                    _Recording.Voltage = _Battery;
                    _Sets.Add(_Recording);
                }
            }
            _Recording.Unread = true;
            Enter('m', from);
            _PhaseSamples = _Recording.Data.Count / 2;
        }

        private void Tick()
        {
            while (true)
            {
                Thread.Sleep(100);
                lock (_Lock)
                {
                    Advance();
                }
            }
        }

        /// <summary>
        /// Brings the measurement up to the logger clock's present time.
        /// </summary>
        private void Advance()
        {
            DateTime now = Now;
            Double elapsed = (now - _PhaseStart).TotalSeconds;
            switch (_State)
            {
                case 'w':
                    if (_StartMode == "TIME" && now >= _StartTime)
                        Enter('u', now);
                    break;
                case 'u':
                    if (elapsed >= WarmUpSeconds)
                        Measure(now);
                    break;
                case 'm':
                    Record(now);
                    if (_State != 'm')
                        break;
                    if (_StopMode == "TIME" && now >= _StopTime)
                        Stop();
                    else if (_Interval == "INTV" && elapsed >= _Duration)
                        Enter('p', now);
                    break;
                case 'p':
                    // The plan's pause is one second shorter than the pause the logger makes.
                    if (_StopMode == "TIME" && now >= _StopTime)
                        Stop();
                    else if (elapsed >= _Pause + 1)
                        Measure(now);
                    break;
            }
        }

        /// <summary>
        /// Adds the samples due up to the given time; a full memory ends the measurement.
        /// </summary>
        private void Record(DateTime until)
        {
            Int32 due = _PhaseSamples + (Int32)((until - _PhaseStart).TotalSeconds * _Recording.SampleRate);
            Int32 free = FreeValues();
            while (_Recording.Data.Count / 2 < due)
            {
                if (free < 2)
                {
                    Stop();
                    return;
                }
                AddSample(_Recording, _Recording.Data.Count / 2 / _Recording.SampleRate);
                free -= 2;
            }
        }

        private Int32 FreeValues()
        {
            Int32 used = 0;
            foreach (StoredSet set in _Sets)
            {
                used += set.Data.Count;
            }
            return MemoryValues - used;
        }

        private static void AddSample(StoredSet set, Double t)
        {
            set.Data.Add(Channel1(t, set.Range));
            set.Data.Add(Channel2(t));
        }

        private static Single Channel1(Double t, Single range)
        {
            return (Single)(0.8 * range * Math.Sin(2 * Math.PI * t / 20.0));
        }

        /// <summary>
        /// Channel 2 measures millivolts: a ramp from -2 mV to 2 mV every 30 s.
        /// </summary>
        private static Single Channel2(Double t)
        {
            return (Single)(0.004 * (t % 30.0) / 30.0 - 0.002);
        }

        // ---------------- catalog and upload ----------------

        /// <summary>
        /// One line per set, "n date time volts count rate [*]", each ended by 0x1A, then the
        /// prompt; count is the number of values of both channels, * marks a set not yet read.
        /// </summary>
        private void SendCatalog()
        {
            StringBuilder text = new StringBuilder();
            for (Int32 i = 0; i < _Sets.Count; i++)
            {
                StoredSet set = _Sets[i];
                text.AppendFormat(Invariant, "{0} {1:yyyy-MM-dd HH:mm:ss} {2:0.00} {3} {4:0.0##}{5}\x1A",
                    i + 1, set.Start, set.Voltage, set.Data.Count, set.SampleRate, set.Unread ? " *" : "");
            }
            Reply(text.ToString());
        }

        /// <summary>
        /// "getmeasdata -b N" sends set N (counted from 1) in blocks, the next one after each "ok".
        /// </summary>
        private void StartUpload(String[] words)
        {
            Int32 number;
            if (words.Length == 3 && words[1] == "-b" && Int32.TryParse(words[2], NumberStyles.None, Invariant, out number)
                && number >= 1 && number <= _Sets.Count)
            {
                _UploadSet = _Sets[number - 1];
                _UploadIndex = 0;
                SendBlock();
            }
            else
                Error();
        }

        /// <summary>
        /// A block is [length L][L bytes of little-endian floats][L plus the sum of those bytes].
        /// L is a multiple of four, so never 10, 13 or 62.
        /// </summary>
        private void SendBlock()
        {
            Int32 values = Math.Min(BlockValues, _UploadSet.Data.Count - _UploadIndex);
            Byte[] block = new Byte[values * 4 + 2];
            Byte sum = (Byte)(values * 4);
            block[0] = sum;
            for (Int32 i = 0; i < values; i++)
            {
                Byte[] b = BitConverter.GetBytes(_UploadSet.Data[_UploadIndex + i]);
                for (Int32 j = 0; j < 4; j++)
                {
                    block[1 + i * 4 + j] = b[j];
                    sum += b[j];
                }
            }
            block[block.Length - 1] = sum;
            _UploadIndex += values;
            if (_UploadIndex >= _UploadSet.Data.Count)
            {
                _UploadSet.Unread = false;
                _UploadSet = null;
            }
            Write(block);
        }

        // ---------------- live plot ----------------

        /// <summary>
        /// "startplot -b rate range 1|2" answers the prompt and then sends one 12-byte frame per
        /// sample until "stopplot".
        /// </summary>
        private void StartPlot(String[] words)
        {
            Single rate, range;
            if (words.Length == 5 && words[1] == "-b" && ParsePositive(words[2], out rate) && ParsePositive(words[3], out range))
            {
                StopPlot();
                Prompt();
                _Plotting = true;
                _PlotThread = new Thread(() => Plot(rate, range));
                _PlotThread.IsBackground = true;
                _PlotThread.Start();
            }
            else
                Error();
        }

        private void StopPlot()
        {
            if (_PlotThread != null)
            {
                _Plotting = false;
                _PlotThread.Join();
                _PlotThread = null;
            }
        }

        private void Plot(Single rate, Single range)
        {
            DateTime start = DateTime.Now;
            for (Int64 n = 0; _Plotting; n++)
            {
                DateTime due = start.AddSeconds(n / rate);
                while (_Plotting && DateTime.Now < due)
                {
                    Thread.Sleep((Int32)Math.Min(50, Math.Max(1, (due - DateTime.Now).TotalMilliseconds)));
                }
                if (!_Plotting || Muted)
                    continue;
                Byte[] frame = new Byte[12];
                Frame(frame, 0, 0, Channel1(n / rate, range));
                Frame(frame, 6, 1, Channel2(n / rate));
                Write(frame);
            }
        }

        /// <summary>
        /// Half a frame: [channel][little-endian float][sum of those five bytes].
        /// </summary>
        private static void Frame(Byte[] frame, Int32 offset, Byte channel, Single value)
        {
            Byte[] b = BitConverter.GetBytes(value);
            frame[offset] = channel;
            Byte sum = channel;
            for (Int32 j = 0; j < 4; j++)
            {
                frame[offset + 1 + j] = b[j];
                sum += b[j];
            }
            frame[offset + 5] = sum;
        }

        // ---------------- output ----------------

        private static Boolean ParsePositive(String text, out Single value)
        {
            return Single.TryParse(text, NumberStyles.Float, Invariant, out value) && value > 0;
        }

        private void Reply(String text)
        {
            Write(text + "\r\n>");
        }

        private void Prompt()
        {
            Write("\r\n>");
        }

        private void Error()
        {
            Reply("ERROR");
        }

        private void Write(String text)
        {
            Write(Encoding.UTF8.GetBytes(text));
        }

        private void Write(Byte[] bytes)
        {
            lock (_Output)
            {
                _Output.Write(bytes, 0, bytes.Length);
                _Output.Flush();
            }
        }
    }
}

/*
 * A request that sends one StartPlot built from a sample rate and a channel 1 input range, then
 * exposes the two channel values parsed from its reply.
 */
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    public sealed class RequestStartPlotter : RequestMessage
    {
        private BaseCommand _Command;

        private string _SampleRate;

        private string _Channel1InputRange;

        public RequestStartPlotter(string samplerate, string channel1InputRange)
        {
            _SampleRate = samplerate;
            _Channel1InputRange = channel1InputRange;
        }

        public override BaseCommand NextCommand
        {
            get
            {
                // Reads alternate. The first read creates StartPlot, and the next read clears it
                // and returns null, which ends the request. A third read would start over.
                if (_Command == null)
                {
                    _Command = new StartPlot(_SampleRate, _Channel1InputRange);
                }
                else if (_Command is StartPlot)
                {
                    _Command = null;
                }

                return _Command;
			}
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                // This needs a current command. It is valid only after NextCommand has returned
                // StartPlot and before the next read clears it.
                _Command.Response = value.Response;
            }
        }

        public float ValueChannel1
        {
            // The values are read from the current StartPlot, so they are available only while the
            // command has not yet been cleared.
            get { return (_Command as StartPlot).Value1; }
        }

        public float ValueChannel2
        {
            get { return (_Command as StartPlot).Value2; }
        }
    }
}

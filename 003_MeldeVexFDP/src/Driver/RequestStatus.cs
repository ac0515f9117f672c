using MeldeVex.FDP.Driver.Command;
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Polls the logger with CheckIdle; a "&gt;" reply marks it idle.
    /// </summary>
    public class RequestStatus : RequestMessage
    {
        StateEnum _FDPState;
        BaseCommand _Command;

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null)
                    _Command = new CheckIdle();

                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                if (value.Timeout)
                {
                    _Command = null;
                    CommunicationError = true;

                }
                if (!value.Completed)
                {
                    _Command.Response = value.Response;

                    if (_Command is CheckIdle)
                    {
                        // Any other reply leaves _FDPState as it was, or as set through the
                        // property.
                        if (_Command.Response == ">")
                        {
                            _FDPState = StateEnum.Idle;
                        }

                    }
                 }
            }
        }

        /// <summary>
        /// Public setter so the state can be assigned from outside before the poll.
        /// </summary>
        public StateEnum FDPState {
            set { _FDPState = value;} 
            get { return _FDPState; }
        }
    }
}

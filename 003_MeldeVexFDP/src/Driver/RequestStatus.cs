/*
 * Queries the logger's state with one GetState command and exposes the result as FDPState, which
 * Handler copies into its own state and status text. A timeout reports Stopped and sets
 * CommunicationError. The second constructor builds a request that already holds a state and has
 * no command.
 */
using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    public sealed class RequestStatus : RequestMessage
    {
        private StateEnum _FDPState;

        private BaseCommand _Command;
        
        public RequestStatus()
        {
            _Command = new GetState();
        }

        public RequestStatus(StateEnum state)
        {
            _FDPState = state;
        }

        public StateEnum FDPState
        {
            get
            {
                return _FDPState;
            }
        }

        public override BaseCommand NextCommand
        {
            get
            {
                // A null command is recreated on read, so after a reply or a timeout NextCommand
                // hands out a fresh GetState instead of null.
                if (_Command == null)
                {
                    _Command = new GetState();
                }
                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {

            if (value.Timeout)
            {
                _FDPState = StateEnum.Stopped;
                CommunicationError = true;
                _Command = null;
                return;
            }
            
                if (_Command != null)
                {
                    // The cast relies on the command being a GetState, the only command type this
                    // class creates.
                    _Command.Response = value.Response;
                    _FDPState = (_Command as GetState).FDPState;
                    _Command = null;
                }

            }
        }
    }
}

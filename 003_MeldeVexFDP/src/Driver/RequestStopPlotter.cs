using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Stops live plotting by sending Reset and then Close.
    /// </summary>
    public sealed class RequestStopPlotter : RequestMessage
    {
        BaseCommand _Command;

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null)
                    _Command = new Reset();
                else if (_Command is Reset)
                    _Command = new Close();

                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                if ( value.Timeout )
                {
                    CommunicationError = true;
                    _Command = null;
                }
                if ( !value.Completed )
                {
                    _Command.Response = value.Response;
                }
            }
        }
    }
}

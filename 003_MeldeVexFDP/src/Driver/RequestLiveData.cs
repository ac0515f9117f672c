using System;

using MeldeVex.FDP.Driver.Command;
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Live data: GetLiveData once, then Plot commands until a Plot reports an error.
    /// </summary>
    public sealed class RequestLiveData : RequestMessage
    {
        Boolean _Stopped;
        BaseCommand _Command;

        public RequestLiveData()
        {
            _Stopped = false;
        }

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null && _Stopped != true)
                    _Command = new GetLiveData();

                else if (_Command is GetLiveData)
                    _Command = new Plot();
                else if ((_Command is Plot) && ((_Command as Plot).Data[0] == 0x40))
                    _Command = new Plot();

                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                // A timeout clears the command, so a later non-completed response would
                // dereference null.
                if ( value.Timeout )
                {
                    CommunicationError = true;
                    _Command = null;
                }
                if ( !value.Completed )
                {
                    _Command.Response = value.Response;
                }

                if ( _Command is GetLiveData )
                {
                    GetLiveData g;
                    g = (GetLiveData) _Command;
                    ValueChannel1 = g.ValueChannel1;
                    ValueChannel2 = g.ValueChannel2;
                }

                // A Plot error stops the stream; NextCommand then stops starting a new
                // GetLiveData.
                if (_Command is Plot && _Command.Error == true)
                    _Stopped = true;
            }
        }

        Single _ValueChannel1;
        Single _ValueChannel2;

        public Single ValueChannel1
        {
            get { return _ValueChannel1; } private set { _ValueChannel1 = value; }
        }

        public Single ValueChannel2
        {
            get { return _ValueChannel2; } private set { _ValueChannel2 = value; }
        }
    }
}

using System;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Carries the two live values of one plot frame from MainTask to Handler; it sends no
    /// command.
    /// </summary>
    public sealed class RequestLiveData : RequestMessage
    {
        public override ResponseMessage ResponseMessage
        {
            set { }
        }

        Single _ValueChannel1;
        Single _ValueChannel2;

        public Single ValueChannel1
        {
            get { return _ValueChannel1; } set { _ValueChannel1 = value; }
        }

        public Single ValueChannel2
        {
            get { return _ValueChannel2; } set { _ValueChannel2 = value; }
        }
    }
}

/*
 * A request that carries no device command. NextCommand yields null at once, and any response
 * assigned to it is ignored.
 */
using MeldeVex.FDP.Driver.Command;
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver
{
    public sealed class RequestClose : RequestMessage
    {
        public RequestClose()
        {
        }

        public override BaseCommand NextCommand
        {
            get { return null; }
        }

        public override ResponseMessage ResponseMessage
        {
            set { }
        }
    }
}

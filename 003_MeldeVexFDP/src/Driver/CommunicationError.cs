/*
 * Defines a message type that adds nothing to its base Message.
 */
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver
{
    public class CommunicationError : Message
    {
        public CommunicationError() : base()
        {

        }
    }
}

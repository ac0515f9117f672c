/*
 * Wraps a request byte array and a terminator flag as a message, optionally attaching a queue as
 * ResponseMbx, with Timeout and Aborted flags that both start false.
 */
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver
{
    public sealed class TransmitMessage : Message
    {
        private byte[] _Request;
        private bool _IncludeTerminator;

        public byte[] Request
        {
            get
            {
                return _Request;
            }
        }

        public TransmitMessage(byte[] request, bool terminator)
        {
            Timeout = false;
            Aborted = false;
            _Request = request;
            _IncludeTerminator = terminator;
        }

        /// <summary>
        /// Chains to the two-argument constructor, so both flags are cleared before the queue is
        /// attached.
        /// </summary>
        public TransmitMessage(byte[] request, bool terminator, MessageQueue mq)
            : this(request,terminator)
        {
            _Request = request;
            _IncludeTerminator = terminator;
            ResponseMbx = mq;
        }
        public bool Timeout{get;set;}
        public bool Aborted{get;set;}
    }
}

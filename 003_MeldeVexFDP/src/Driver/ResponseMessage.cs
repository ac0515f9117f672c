using System.Linq;
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Collects one reply byte by byte until the prompt character or 0x1a ends it; the filled
    /// length lives in index.
    /// </summary>
    public class ResponseMessage : Message
    {
        private byte[] _Response;
        private int _ReadTimeout=-1;

        protected int index
        {
            get;
            set;
        }


        ///<summary>
        ///The default constructor that initializes the interanal fileds
        ///</summary>
        public ResponseMessage()
        {
            index = 0;
            Completed = false;
        }
        ///<summary>
        ///Constructor that provides the timeout value to be used while waiting for the response
        ///</summary>
        ///<param name="timeout">Maximum wait value</param>
        public ResponseMessage(int timeout)
            : this()
        {
            _ReadTimeout = timeout;
        }

        public int ReadTimeout
        {
            get
            {
                return _ReadTimeout;
            }
        }

        public byte[] Response
        {
            get
            {
                return _Response;
            }
            set
            {
                // Copies only the first index bytes, so value may be a larger receive buffer;
                // value must hold at least index bytes.
                _Response = new byte[index];
                for (int i = 0; i < index; i++)
                {
                    _Response[i] = value[i];
                }
            }
        }

        public bool Completed;
        public bool Timeout;
        /// <summary>
        /// Line feed, carriage return, prompt and 0x1a are never stored. Returns true when the
        /// reply ends: the prompt sets Completed, 0x1a leaves it false.
        /// </summary>
        public virtual bool AddDataByte(byte datain, byte[] buffer)
        {
            switch (datain)
            {
                case 0x0a:
                    break;
                case 0x0d:
                    break;
                case (byte)'>':
                    break;
                case 0x1a:
                    break;
                default:
                    {
                        // No bound check here; buffer must be large enough for the whole reply or
                        // this throws.
                        buffer[index++] = datain;
                    }
                    break;
            }
            if (datain == '>')
            {
                Completed = true;
                return true;
            }
            if (datain == 0x1a)
            {
                Completed = false;
                return true;

            }
            return false;
        }
        /// <summary>
        /// This field indicates that the data/responsea should be flushed from the buffer
        /// </summary>
        public bool Flush { get; protected set; }
    }
}

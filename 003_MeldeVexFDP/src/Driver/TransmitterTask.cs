/*
 * Runs a loop that takes messages from its input mailbox. It writes each TransmitMessage request
 * to the serial port followed by a carriage return. The message then goes back through its own
 * response mailbox, with Timeout or Aborted set if the send failed. RequestClose ends the loop.
 */
using System;

using MeldeVex.Core.Threading;
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    public sealed class TransmitterTask : Task
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TransmitterTask(System.IO.Ports.SerialPort port) : base("Transmitter") 
        {
            _Port = port;
        }

        System.IO.Ports.SerialPort _Port;

        byte[] buffer = new byte[200];

        /// <summary>
        /// Run task
        /// </summary>
        protected override void Worker()
        {
			// loop until closed
			while (true)
			{
				Message m = Input.Wait();
				if (m is RequestClose)
					return; // stop running
				if (m is TransmitMessage)
				{
					// While the port is closed the message is dropped and no reply is posted.
					if (!_Port.IsOpen)
						continue;
					TransmitMessage t = m as TransmitMessage;
					// If CTS is low, nothing is written and the message is marked Aborted.
					if (_Port.CtsHolding == true)
					{
                        // Each write may block for at most 500 ms before TimeoutException sets the
                        // Timeout flag.
                        _Port.WriteTimeout = 500;
                        try
                        {
                            _Port.Write(t.Request, 0, t.Request.Length);
                            // Byte 13 is ASCII carriage return, which ends the command.
                            _Port.Write(new byte[1] { 13 }, 0, 1);
                        }
                        catch (TimeoutException)
                        {
                            t.Timeout = true;
                        }
					}
					else
						t.Aborted = true;

					// The same message object is posted back, so the sender reads the Timeout and
					// Aborted flags from it.
					if (m.ResponseMbx != null)
						m.ResponseMbx.Insert(m);
				}
			}
        }
    }
}

#region Using directives

using System;
using System.IO.Ports;

using MeldeVex.Core.Threading;

using MeldeVex.FDP.Driver.Command;
using MeldeVex.FDP.Data;

#endregion Using directives

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Task that handles all communication with driver
    /// </summary>
    public sealed class MainTask : Task
    {
        #region Constants

        private const int OpenPortDelay = 1000; // 1 Seconds
        private const int StatusTimeout = 2000; // 2 Seconds
        private const int PortScanTimeout = 1000; // 1 Seconds
        private const int ResponseTimeout = 3000; // 3 Seconds

        #endregion Constants

        #region Singleton

        /// <summary>
        /// Instance of singleton object
        /// </summary>
        private static MainTask _Instance = null;

        #endregion Singleton

        #region Private variables

        /// <summary>
        /// Port
        /// </summary>
        private SerialPort _Port;

        /// <summary>
        /// Reader task
        /// </summary>
        private ReaderTask _ReaderTask;

        /// <summary>
        /// Transmitter task
        /// </summary>
        private TransmitterTask _TransmitterTask;

        /// <summary>
        /// True if connected
        /// </summary>
        private bool _Connected = false;

        /// <summary>
        /// Request messages that are waiting
        /// </summary>
        private MessageQueue _WaitingRequests = new MessageQueue();

        /// <summary>
        /// Current request message
        /// </summary>
        private RequestMessage _CurrentRequest = null;

        #endregion Private variables

        /// <summary>
        /// External response received
        /// </summary>
        public MessageDelegate Response;

        #region Construction and distruction

        /// <summary>
        /// Constructor
        /// </summary>
        private MainTask() : base("Main")
        {
            // The port is configured here so the reader and transmitter tasks can share it before
            // any connect; OpenPort sets these values again for each port it opens.
            _Port = new SerialPort();
            _Port.BaudRate = 9600;
            _Port.DtrEnable = true;
            _Port.RtsEnable = true;

            // A drop of CTS is taken as the instrument being unplugged and is routed back to this
            // task's own input queue, so it is handled on the worker thread.
            _Port.PinChanged += new SerialPinChangedEventHandler(_Port_PinChanged);

            // Create Reader and transmitter tasks
            _ReaderTask = new ReaderTask(_Port, Input);
            _TransmitterTask = new TransmitterTask(_Port);

            // The status timer fires after 2000 ms; it is restarted after each good status reply
            // while connected.
            StatusTimer.Timeout = StatusTimeout;
        }

        /// <summary>
        /// Main worker
        /// </summary>
        protected override void Worker()
        {
            Message message = null;

            _ReaderTask.Start(); // Start reader task
            _TransmitterTask.Start(); // Start transmitter task

            // The loop handles one message per pass, and only RequestClose ends it. Requests,
            // reader responses and transmit confirmations all arrive through the same Input queue.
            while (true)
            {
                message = null;

                // Get waiting request if any
                if (_CurrentRequest == null)
                {

                    // Queued requests are only taken when nothing is running, so each request runs
                    // by itself to completion.
                    message = _WaitingRequests.Get();
                }

                if (message == null) // No waiting request
                {
                    // When nothing is queued, or a request is still running, this blocks until a
                    // new request, a response or a transmit result arrives.
                    message = Input.Wait(); // Wait for new request
                }

                RequestMessage request = message as RequestMessage;
                ResponseMessage responseMessage = message as ResponseMessage;
                TransmitMessage transmitMessage = message as TransmitMessage;


                // An unplug cancels any running request. The running request is reported with
                // Error set before the unplug itself is reported, so the listener sees the failure
                // first.
                if (request is RequestUnplugged)
                {
                    if (_CurrentRequest != null)
                    {
                        _Port.Close();

                        _CurrentRequest.Error = true;
                        OnResponse(_CurrentRequest);

                        _CurrentRequest = null;
                    }

                    OnResponse(request);
                    continue;
                }

                // Reader and transmitter are stopped and joined before the port is closed, so
                // neither is still using the port when it closes.
                if (request is RequestClose)
                {
                    _ReaderTask.Input.Insert(new RequestClose());
                    _TransmitterTask.Input.Insert(new RequestClose());

                    _ReaderTask.Join();
                    _TransmitterTask.Join();

                    ClosePort();

                    OnResponse(request);
                    return;
                }


                if (request != null)
                {

                    // Only StopPlotter may replace a running request, and only when that request
                    // is StartPlotter; otherwise plotting would block every later request.
                    if ((_CurrentRequest == null) ||
                        ((_CurrentRequest is RequestStartPlotter) && (request is RequestStopPlotter)))
                    {
                        // No current request running

                        _CurrentRequest = request;
                        ProcessRequest(request);
                    }
                    else if (request is RequestStatus)
                    {
                        // A status poll that arrives while another request is busy is not queued.
                        // The timer is restarted so the poll is tried again later.
                        StatusTimer.Instance.ReStart();
                    }
                    else
                    {
                        // Other requests wait here. The worker picks them up only after
                        // _CurrentRequest has returned to null.
                        _WaitingRequests.Insert(request);
                    }
                }

                if (responseMessage != null)
                {
                    ProcessResponse(_CurrentRequest, responseMessage);

                }

                if (transmitMessage != null)
                {
                    if (transmitMessage.ResponseMbx != null)
                    {
                        // A transmit that timed out or was aborted marks the running request as
                        // failed; an unplug may already have ended that request.
                        if ((_CurrentRequest != null) && (transmitMessage.Timeout || transmitMessage.Aborted))
                        {
                            _CurrentRequest.Error = true;
                        }

                        ProcessTransmitResponse(_CurrentRequest, transmitMessage);
                    }
                }
            }
        }

        #endregion Construction and distruction

        #region Response functions

        /// <summary>
        /// Returns the request and takes the next waiting request from the queue
        /// </summary>
        /// <param name="request">The request</param>
        private void TerminateRequest(RequestMessage request)
        {
            OnResponse(request);

            // The request taken from the queue here is not used further.
            _WaitingRequests.Get();
        }

        /// <summary>
        /// Emits a response to the listener
        /// </summary>
        /// <param name="response">The response</param>
        private void OnResponse(Message response)
        {
            // Listeners run on the worker thread, so a slow handler delays every later message.
            if (Response != null)
            {
                Response(response);
            }
        }

        #endregion Response functions

        #region Serial port functions

        /// <summary>
        /// Handler for Cd changed in serial port
        /// </summary>
        /// <param name="sender">SerialPort</param>
        /// <param name="e">The arguments</param>
        private void _Port_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            // Only a CTS change to low counts; other pin changes and CTS going high are ignored.
            if (!_Port.CtsHolding && (e.EventType == SerialPinChange.CtsChanged))
            {
                Input.Insert(new RequestUnplugged());
            }
        }

        /// <summary>
        /// Opens serial port
        /// </summary>
        /// <param name="portname">Name of port</param>
        private void OpenPort(string portname)
        {
            // The port settings are reset to 9600 baud with no handshake on every open, because a
            // previous connect may have left the port at 115200 with RTS handshake.
            if (_Port.IsOpen)
            {
                _Port.Close();
                _Port.DtrEnable = true;
            }

            _Port.PortName = portname;
            _Port.BaudRate = 9600;
            // Upload data can arrive in large bursts, so the read buffer is set to 100 KB (1024 *
            // 100 bytes).
            _Port.ReadBufferSize = 1024 * 100;   // 100 KBytes

            // Mono does not implement ReceivedBytesThreshold; the reader does not rely on it.
            try
            {
                _Port.ReceivedBytesThreshold = 100;
            }
            catch (NotImplementedException)
            {
            }

            _Port.DtrEnable = true;
            _Port.RtsEnable = true;

            _Port.Parity = Parity.None;
            _Port.Handshake = Handshake.None;

            _Port.Open();
        }

        /// <summary>
        /// Closes serial port
        /// </summary>
        private void ClosePort()
        {
            // DTR is dropped after closing, which returns the line to the idle state.
            _Port.Close();
            _Port.DtrEnable = false;
        }

        #endregion Serial port functions

        #region Process request functions

        #region Tasks communication functions

        /// <summary>
        /// Sends a command to the transmitter task
        /// </summary>
        /// <param name="transmit">The transmit message</param>
        /// <param name="response">The emmited response</param>
        private void SendCommand(TransmitMessage transmit, ResponseMessage response)
        {
            // The response waiter is queued to the reader before the command goes to the
            // transmitter, so the reader is ready when the reply arrives.
            if (response != null)
            {
                _ReaderTask.Input.Insert(response);
            }

            if (transmit != null)
            {
                _TransmitterTask.Input.Insert(transmit);
            }
        }

        /// <summary>
        /// Sends a command to the transmitter task
        /// </summary>
        /// <param name="command">The command</param>
        /// <param name="response">The emmited response</param>
        private void SendCommand(byte[] command, ResponseMessage response)
        {
            TransmitMessage transmit = null;

            if (command != null)
            {
                // The transmit is built without a response mailbox, so no transmit confirmation
                // comes back for it.
                transmit = new TransmitMessage(command, true);
            }

            SendCommand(transmit, response);
        }

        /// <summary>
        /// Sends the default command that waits for linemarker
        /// </summary>
        /// <param name="command"></param>
        private void SendDefaultCommand(byte[] command)
        {
            // Like the other calls here, the reply is waited for ResponseTimeout at most, so a
            // silent logger cannot stop the driver.
            SendCommand(command, new ResponseMessage(ResponseTimeout));
        }

        /// <summary>
        /// Request status
        /// </summary>
        private void RequestStatus()
        {
            // The status request goes through the singleton's input queue, so it is handled on a
            // later pass of the worker loop rather than inline.
            Instance.Input.Insert(new RequestStatus());
        }

        #endregion Tasks commicating functions

        #region Requests

        /// <summary>
        /// Process request
        /// </summary>
        /// <param name="request">The request</param>
        private void ProcessRequest(RequestMessage request)
        {
            _CurrentRequest = request;

            if (request is RequestPortScan)
            {
                ProcessRequest(request as RequestPortScan);
                return;
            }

            if (request is RequestConnect)
            {
                try
                {
                    OpenPort((request as RequestConnect).PortName);
                }
                catch (Exception)
                {
                    // A port that cannot be opened, e.g. of a logger unplugged since the scan,
                    // fails the connect.
                    request.Error = true;
                    OnResponse(request);
                    _CurrentRequest = null;
                    return;
                }

                // The port is given 1000 ms to settle after opening before the first command is
                // sent.
                Sleep(OpenPortDelay);

                BaseCommand command = request.NextCommand;

                if (command is SetBaud115200)
                {
                    // Only the baud change passes Input as mailbox. This makes the transmit
                    // confirmation come back to this task, which then switches the port speed.
                    SendCommand(new TransmitMessage(command.Command, true, Input), new ResponseMessage(ResponseTimeout));
                }
                else if (command is EchoOff)
                {
                    SendCommand(new TransmitMessage(command.Command, true, null), new ResponseMessage(ResponseTimeout));
                }
                else
                {
                    SendCommand(new TransmitMessage(command.Command, true, null), new ResponseMessage(ResponseTimeout));
                }
                return;
            }

            if (request is RequestDisconnect)
            {
                // The status timer is stopped before the port closes, so no status poll is sent to
                // a closed port.
                StatusTimer.Instance.Stop();

                _Connected = false;
                ClosePort();

                OnResponse(request);

                _CurrentRequest = null;

                return;
            }

            if (request is RequestCatalog)
            {
                BaseCommand command = request.NextCommand;

                SendCommand(command.Command, new ResponseMessage(ResponseTimeout));

                return;
            }

            if (request is RequestStartPlotter)
            {
                ProcessRequest(request as RequestStartPlotter);
                return;
            }

            if (request is RequestStopPlotter)
            {
                ProcessRequest(request as RequestStopPlotter);
                return;
            }


            if (request is RequestUpload)
            {
                // An upload waits on ResponseUpload instead of an ordinary response with a
                // timeout.
                SendCommand(request.NextCommand.Command, new ResponseUpload());
                return;
            }


            if (request is RequestStartMeasurement)
            {
                SendCommand(request.NextCommand.Command, new ResponseMessage(ResponseTimeout));
                return;
            }

            if (request is RequestStopMeasurement)
            {
                SendCommand(request.NextCommand.Command, new ResponseMessage(ResponseTimeout));
                return;
            }

            if (request is RequestStatus)
            {
                SendCommand(request.NextCommand.Command, new ResponseMessage(ResponseTimeout));
                return;
            }   

            // Requests without a special case send their first command with the default waiter.
            SendDefaultCommand(request.NextCommand.Command);
        }

        /// <summary>
        /// Process plotter request
        /// </summary>
        /// <param name="request">The request</param>
        private void ProcessRequest(RequestStartPlotter request)
        {
            _CurrentRequest = request;

            // ResponsePlotData(true) waits for the first reply to the start-plot command.
            SendCommand(request.NextCommand.Command, new ResponsePlotData(true)); // Send startplot command

        }

        /// <summary>
        /// Process stop plotter
        /// </summary>
        /// <param name="request">The request</param>
        private void ProcessRequest(RequestStopPlotter request)
        {
            _CurrentRequest = request;

            // Stop-plot expects no reply line. A flush is sent once the transmit confirmation
            // comes back.
            SendCommand(new TransmitMessage(request.NextCommand.Command, true, Input), null); // Send stopplot command
        }

        /// <summary>
        /// Process scan port request
        /// </summary>
        /// <param name="request">The request</param>
        private void ProcessRequest(RequestPortScan request)
        {
            PortInfo portInfo = request.NextPortInfo();

            // The listener is told which port is being tried before the port is opened.
            OnResponse(new ProgressPortScan(request.Index, request.Ports, portInfo.Port));

            ClosePort();

            try
            {
                OpenPort(portInfo.Port);
            }
            catch (Exception)
            {
                // A port that cannot be opened is passed over like a port that does not answer.
                ProcessResponse(request, new ResponseMessage(PortScanTimeout) { Timeout = true });
                return;
            }

            Sleep(OpenPortDelay);

            // The scan uses a shorter 1000 ms timeout, so a port with no instrument fails quickly.
            SendCommand(request.NextCommand.Command, new ResponseMessage(PortScanTimeout));
        }

        #endregion Requests

        #region Responses

        /// <summary>
        /// Default response for all requests types
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="response">Received response</param>
        private void ProcessResponse(RequestMessage request, ResponseMessage response)
        {

            if (request is RequestPortScan)
            {
                ProcessResponse(request as RequestPortScan, response);
                return;
            }

            if (request is RequestConnect)
            {
                ProcessResponse(request as RequestConnect, response);
                return;
            }

            if (request is RequestCatalog)
            {
                ProcessResponse(request as RequestCatalog, response);
                return;
            }

            if (request is RequestStartPlotter)
            {
                ProcessResponse(request as RequestStartPlotter, response);
                return;
            }

            if (request is RequestStopPlotter)
            {
                ProcessResponse(request as RequestStopPlotter, response);
                return;
            }

            if (request is RequestUpload)
            {
                ProcessResponse(request as RequestUpload, response);
                return;
            } 

            if (request is RequestStatus)
            {
                ProcessResponse(request as RequestStatus, response);
                return;
            }

            if (request != null)
            {
                // Save response and handle timeout or check for next command depending on lineflag
                request.ResponseMessage = response;

                // On a communication error, only a CommunicationError is reported; the request
                // itself is not returned to the listener.
                if (request.CommunicationError)
                {
                    OnResponse(new CommunicationError());
                    _CurrentRequest = null;
                    return;
                }

                BaseCommand command = request.NextCommand;

                if (command == null)
                {
                    OnResponse(request);
                    _CurrentRequest = null;
                    return;
                }

                // Not finished. Send next command
                SendDefaultCommand(command.Command);
            }
        }

        /// <summary>
        /// Process response to plotter request
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="response">Received response</param>
        private void ProcessResponse(RequestStartPlotter request, ResponseMessage response)
        {
            // A timed-out plot response is ignored and _CurrentRequest stays set, so plotting
            // continues until StopPlotter.
            if (!response.Timeout)
            {
                request.ResponseMessage = response;

                RequestLiveData liveMsg = new RequestLiveData();
                liveMsg.ValueChannel1 = request.ValueChannel1;
                liveMsg.ValueChannel2 = request.ValueChannel2;
                OnResponse(liveMsg);
                
                OnResponse(new RequestStatus(StateEnum.Plotting));
            }

            // Each data reply or timeout queues the next waiter, with the 2000 ms timeout, so data
            // keeps streaming also at sample rates slower than one frame in 2 s.
            SendCommand((TransmitMessage)null, new ResponsePlotData(false,StatusTimeout )); // Wait for new data
        }

        /// <summary>
        /// Process response to stop plotter request
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="response">Received response</param>
        private void ProcessResponse(RequestStopPlotter request, ResponseMessage response)
        {
            request.ResponseMessage = response;

            // The stop is complete only after the flush that follows the stop-plot transmit; any
            // earlier response is just stored.
            if (response is ResponseFlush)
            {
                OnResponse(request);

                _CurrentRequest = null;
            }
        }

        /// <summary>
        /// Process response to status request
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="response">Received response</param>
        private void ProcessResponse(RequestStatus request, ResponseMessage response)
        {
            request.ResponseMessage = response;

            if (request.CommunicationError)
            {
                OnResponse(new CommunicationError());
            }
            else
            {
                // OK
                OnResponse(request); // Return request message for statistics

                // Polling stops after a disconnect, because the timer is not restarted while
                // _Connected is false.
                if (_Connected) // Restart only if still connected
                {
                    StatusTimer.Instance.ReStart();
                }
            }

            _CurrentRequest = null;
        }

        /// <summary>
        /// Process response to connect request
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="response">Received response</param>
        private void ProcessResponse(RequestConnect request, ResponseMessage response)
        {
            // The flush after the baud change does not advance the command sequence, but the
            // command after the baud change waits for it, so that the flush cannot drop its reply.
            bool baudReply = request.Command is SetBaud115200;
            if (!(response is ResponseFlush))
            {
                request.ResponseMessage = response;
            }

            if (request.CommunicationError)
            {
                OnResponse(new CommunicationError());
                _CurrentRequest = null;
                return;
            }

            if (baudReply && !request.Error)
                return;

            BaseCommand command = request.NextCommand;

            if (command == null)
            {
                // Last command
                _Connected = !request.Error;

                if (!request.Error)
                {
                    RequestStatus();
                }

                OnResponse(request);
                _CurrentRequest = null;
            }
            else
            {
                ProgressConnect progress = _CurrentRequest.Progress as ProgressConnect;

                if (progress != null)
                {
                    OnResponse(progress);
                }

                // Send next command
                if (command is EchoOff)
                {
                    SendCommand(new TransmitMessage(command.Command, true, null), new ResponseMessage(ResponseTimeout));
                }
                else
                {
                    SendCommand(new TransmitMessage(command.Command, true, null), new ResponseMessage(ResponseTimeout));
                }
            }
        }

        /// <summary>
        /// Process response to catalog request
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="response">Received response</param>
        private void ProcessResponse(RequestCatalog request, ResponseMessage response)
        {
            request.ResponseMessage = response;

            // On error, the partial catalog is returned before the error notice.
            if (request.CommunicationError)
            {
                OnResponse(request);
                OnResponse(new CommunicationError());
                _CurrentRequest = null;
                return;
            }

            if (response.Completed)
            {
                // Last catalog response
                OnResponse(request);
                _CurrentRequest = null;
                return;
            }


            // Each catalog line arrives as a separate response, so a new waiter is queued without
            // sending another command.
            _ReaderTask.Input.Insert(new ResponseMessage(ResponseTimeout)); // Wait for more responses
        }


        /// <summary>
        /// Process response to portscan request
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="response">The emitted response</param>
        private void ProcessResponse(RequestPortScan request, ResponseMessage response)
        {
            request.ResponseMessage = response;

            BaseCommand command = request.NextCommand;

            // When the port's commands run out, the scan moves on to the next port.
            if (command == null)
            {
                // Next port
                PortInfo portInfo = request.NextPortInfo();

                if (portInfo == null)
                {
                    // Last port
                    OnResponse(new ProgressPortScan(request.Ports, request.Ports, "Completed"));

                    OnResponse(request);
                    // The port is closed once every port has been tried; a later connect opens it
                    // again.
                    _Port.Close();
                    _CurrentRequest = null;

                    return;
                }

                OnResponse(new ProgressPortScan(request.Index, request.Ports, portInfo.Port));

                try
                {
                    OpenPort(portInfo.Port);
                }
                catch (Exception)
                {
                    ProcessResponse(request, new ResponseMessage(PortScanTimeout) { Timeout = true });
                    return;
                }

                Sleep(OpenPortDelay);

                command = request.NextCommand;
            }


            SendCommand(command.Command, new ResponseMessage(PortScanTimeout));
        }

        /// <summary>
        /// Process response from connect
        /// </summary>
        /// <param name="request">Current request</param>
        /// <param name="transmit">Transmitted message</param>
        private void ProcessTransmitResponse(RequestMessage request, TransmitMessage transmit)
        {
            RequestConnect connect = request as RequestConnect;
            RequestStopPlotter stopplotter = request as RequestStopPlotter;

            if (connect != null)
            {
                ProcessTransmitResponse(connect, transmit);
                return;
            }
          
            if (stopplotter != null)
            {
                ProcessTransmitResponse(stopplotter, transmit);
            }
        }

        /// <summary>
        /// Process response from connect
        /// </summary>
        /// <param name="request">Current request</param>
        /// <param name="transmit">Transmitted message</param>
        private void ProcessTransmitResponse(RequestConnect request, TransmitMessage transmit)
        {
            // A failed transmit only marks the request. The pending response then ends the
            // sequence with that error.
            if (transmit.Aborted || transmit.Timeout)
            {
                request.Error = true;
                return;
            }

            // Only the baud change's transmit comes back here. Its reply may already have been
            // handled and moved the sequence on to echo off, which then waits for the flush below.
            if (request.Command is SetBaud115200 || request.Command is EchoOff) // setbaud115200
            {

                // The instrument is given 1000 ms to switch speed before the port itself changes
                // to 115200.
                Sleep(1000);

                // Force Rts line on - used for busy line for FDP driver 2.0
                _Port.Handshake = Handshake.RequestToSend;

                _Port.BaudRate = 115200;
                _Port.ReadTimeout = StatusTimeout;

                // A flush clears any bytes received during the speed change.
                SendCommand((TransmitMessage)null, new ResponseFlush());
            }
        }

        /// <summary>
        /// Process response from stopplot
        /// </summary>
        /// <param name="request">Current request</param>
        /// <param name="transmit">Transmitted message</param>
        private void ProcessTransmitResponse(RequestStopPlotter request, TransmitMessage transmit)
        {
            // The instrument is given 1000 ms to stop sending before the leftover plot data is
            // flushed.
            Sleep(1000);

            SendCommand((TransmitMessage)null, new ResponseFlush());
        }

        /// <summary>
        /// Process response from upload
        /// </summary>
        /// <param name="request">Current request</param>
        /// <param name="responseMessage">The response</param>
        private void ProcessResponse(RequestUpload request, ResponseMessage responseMessage)
        {
            // The flush queued at the end of the upload completes the request.
            if (responseMessage is ResponseFlush)
            {
                OnResponse(request);
                _CurrentRequest = null;
                return;
            }

            request.ResponseMessage = responseMessage;

            ProgressUpload progress = request.Progress as ProgressUpload;

            if (progress != null)
            {
                OnResponse(progress);
            }

            BaseCommand command = request.NextCommand;

            // An ack is sent before the next command or waiter, whenever the request supplies one.
            if (request.AckCommand != null)
            {
                // Send Ack
                SendCommand(request.AckCommand.Command, null);
            }

            if (command is GetMeasuredData)
            {
                // Send getdata command
                SendCommand(command.Command, new ResponseUpload());
            }
            else if (command is None)
            {
                // Wait for more data response
                SendCommand((TransmitMessage)null, new ResponseUpload());
            }

            if (command == null)
            {
                // After a 500 ms pause, the flush closes the upload; its arrival returns the
                // request.
                Sleep(500);
                SendCommand((TransmitMessage)null, new ResponseFlush());
            }
        }




        #endregion Responses

        #endregion Process request functions

        #region Singleton

        /// <summary>
        /// Gets the singleton instance of the MainTask
        /// </summary>
        public static MainTask Instance
        {
            get
            {
                // This is not thread-safe; it is meant to be called from a single thread.
                if (_Instance == null)
                {
                    _Instance = new MainTask();
                }

                return (_Instance);
            }
        }

        #endregion Singleton
    }
}

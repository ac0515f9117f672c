/*
 * Acts as the application's front for a serial data logger. Public calls build request messages
 * and insert them into MainTask.Input. Finished messages come back through Response, which routes
 * them by type to the matching RequestResponse overload and then to the public callback fields;
 * any callback left unset is skipped. A typical session calls ScanPorts, waits for DetectCallback,
 * picks an entry from FDPProperties and passes it to Connect; the connect reply fills in that same
 * object, and later status and measurement-info replies keep updating it. _HandlerState tracks the
 * session and _FDPState mirrors the logger's own state; writes through HandlerState raise
 * StateChangedCallback, while direct writes to _HandlerState stay silent.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Collections.Generic;

using Microsoft.Win32;

using MeldeVex.Core.Threading;
using MeldeVex.Core.WinAPI;
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver
{
    public sealed class Handler
    {
        /// <summary>
        /// Session state read by the Is* properties; some transitions write it directly and others
        /// go through HandlerState so listeners are told.
        /// </summary>
        private HandlerStateEnum _HandlerState;
        /// <summary>
        /// Last device state taken from a RequestStatus reply; until the first one arrives it holds
        /// the enum's default value.
        /// </summary>
        private StateEnum _FDPState;
        /// <summary>
        /// The properties object handed to Connect; connect and measurement-info replies write into
        /// it, and a failed connect sets it to null.
        /// </summary>
        private FDPProperties _ConnectedFDP;
        private DataTable _DataTable;
        private Boolean _DetectAllPorts;
        /// <summary>
        /// Ports that opened during the last scan, in the same order as _PortList; RequestPortScan
        /// keeps a reference to this list and stores each found device's settings on its entries,
        /// which FDPProperties reads back.
        /// </summary>
        private List<PortInfo> _PortInfoList;
        private Int32 _CurrentDetectIndex;
        /// <summary>
        /// Names of ports that opened at 9600 baud in the last scan; its count is what ScanPorts
        /// and AvailablePorts return.
        /// </summary>
        List<String> _PortList = new List<String>();

        private PortInfo SelectedPortInfo { get { return _PortInfoList[_CurrentDetectIndex]; } }
        /// <summary>
        /// Shorthand for the shared MainTask.Instance that takes the queued requests and hands back
        /// the replies.
        /// </summary>
        private MainTask MainTask { get { return MainTask.Instance; } }

        /// <summary>
        /// The setter stores the state and then raises StateChangedCallback if it is set; code that
        /// must change state without notifying writes _HandlerState instead.
        /// </summary>
        private HandlerStateEnum HandlerState
        {
            set
            {
                _HandlerState = value;
                if (StateChangedCallback != null)
                {
                    StateChangedCallback();
                }
            }
            get
            {
                return _HandlerState;
            }
        }

        public FDPProperties Settings
        { get; set; }
        public Callback CloseCallback;
        public Callback StateChangedCallback;

        public Callback DetectCallback;
        /// <summary>
        /// Raised after every connect reply, success or failure; after a failure its argument is
        /// null.
        /// </summary>
        public ConnectCallback ConnectCallback;
        public MeasurementInfoCallback MeasurementInfoCallback;
        /// <summary>
        /// Raised when a RequestDisconnect comes back, after the state has been set to Idle through
        /// HandlerState.
        /// </summary>
        public DisconnectedCallback DisconnectedCallback;
        public CatalgsReceivedCallback CatalogsReceivedCallback;
        /// <summary>
        /// Receives the uploaded catalogs with their Data filled, or null when the upload failed.
        /// </summary>
        public CatalgsReceivedCallback UploadsCallback;
        public Callback SettingsReadyCallback;
        public ConnectionProgressCallback ConnectionProgressCallback;
        public StatusChangeCallback StatusChangeCallback;
        public LiveCallback LiveCallback;
        
        public ProgressCallback ProgressConnectCallback;
        public ProgressCallback ProgressUploadCallback;
        /// <summary>
        /// Port-scan progress is the only progress callback that also passes on the message text;
        /// the other two get an empty string.
        /// </summary>
        public ProgressCallback ProgressPortScanCallback;
        public Callback PlotStoppedCallback;
        public Callback CommunicationErrorCallBack;

        public Boolean DetectAllPorts { get { return _DetectAllPorts; } set { _DetectAllPorts = value; } }
        public Object DataSource { get { return _DataTable; } }

        public Boolean IsDisconnected { get { return (_HandlerState == HandlerStateEnum.Idle); } }
        public Boolean IsConnecting { get { return (_HandlerState == HandlerStateEnum.Connecting); } }
        public Boolean IsConnected { get { return (_HandlerState == HandlerStateEnum.Connected); } }
        public Boolean IsScanningPorts { get { return (_HandlerState == HandlerStateEnum.ScanningPorts); } }
        public Boolean IsPlotting { get { return (_FDPState == StateEnum.Plotting); } }
        /// <summary>
        /// Any device state other than Stopped or Plotting counts as measuring.
        /// </summary>
        public Boolean IsMeasuring { get { return ((_FDPState != StateEnum.Stopped) && (_FDPState != StateEnum.Plotting)); } }
        /// <summary>
        /// Reads Ready from Settings, which this class never assigns, so callers must set Settings
        /// before reading this or before connect progress is reported.
        /// </summary>
        public Boolean IsConnectionComplete { get { return Settings.Ready; } }
        
        
        /// <summary>
        /// Attaches Response before starting MainTask; the state field is written directly, so
        /// construction raises no StateChangedCallback.
        /// </summary>
        public Handler()
        {
            MainTask.Response = new MessageDelegate(Response);
            _DataTable = new DataTable();
            _PortInfoList = new List<PortInfo>();
            _HandlerState = HandlerStateEnum.Idle;

            MainTask.Start();

        }

        /// <summary>
        /// Counts ports that opened in the last ScanPorts, not devices that answered; answering
        /// devices appear later through FDPProperties.
        /// </summary>
        public Int32 AvailablePorts()
        {
            return _PortList.Count;
        }

        /// <summary>
        /// Refused unless the session is Connected; true only means the request was queued, and
        /// both strings go unchanged into RequestStartPlotter.
        /// </summary>
        public Boolean StartLive ( String sampleRate, String channelInputRange )
        {
            if (_HandlerState != HandlerStateEnum.Connected)
                return false;
            MainTask.Input.Insert(new RequestStartPlotter(sampleRate, channelInputRange));
            return true;
        }
        /// <summary>
        /// Queues the stop and sets Connected at once, raising StateChangedCallback without waiting
        /// for the reply; PlotStoppedCallback fires later when the RequestStopPlotter comes back
        /// through Response.
        /// </summary>
        public void StopLive ()
        {
            MainTask.Input.Insert(new RequestStopPlotter());
            HandlerState = HandlerStateEnum.Connected;
        }

        /// <summary>
        /// Copies the plan fields from properties into one RequestStartMeasurement; the two public
        /// overloads differ only in the continueMeasurement flag.
        /// </summary>
        private void StartMeasurement ( FDPProperties properties, Boolean continueMeasurement )
        {
            RequestStartMeasurement msg = new RequestStartMeasurement(properties.SampleRate, properties.Ch1InputRange,
                properties.MeasIntervals, properties.MeasDuration, properties.MeasPause,
                properties.StartTime, properties.StartMode, properties.StopMode, properties.StopTime,
                properties.Name, properties.Description, continueMeasurement);
            MainTask.Input.Insert(msg);
        }

        public void ContinueMeasurement(FDPProperties properties)
        {
            StartMeasurement(properties, true);
        }

        public void StartMeasurement(FDPProperties properties)
        {
            StartMeasurement(properties, false);
        }

        /// <summary>
        /// No callback follows: RequestResponse returns without action when a
        /// RequestStopMeasurement comes back.
        /// </summary>
        public void StopMeasurement()
        {
            MainTask.Input.Insert(new RequestStopMeasurement());
        }

        /// <summary>
        /// The reply updates memory and set counts on ConnectedFDP and then raises
        /// MeasurementInfoCallback.
        /// </summary>
        public void GetMeasurementInfo()
        {
            MainTask.Input.Insert(new RequestMeasurementInfo());
        }

        /// <summary>
        /// Lists serial ports from the registry, keeps those that can be opened, and queues a
        /// RequestPortScan to probe them, returning the number of openable ports. When the
        /// SERIALCOMM key is missing or no port opens, it sets Idle, queues nothing and returns 0,
        /// so DetectCallback does not fire; otherwise DetectCallback fires when the scan request
        /// comes back.
        /// </summary>
        public Int32 ScanPorts()
        {
            // A connected session is disconnected first; Disconnect only queues a request, so its
            // reply can arrive while the scan is running.
            if (HandlerState == HandlerStateEnum.Connected)
            {
                Disconnect();
            }
            // Written directly so that no state-change callback fires.
            _HandlerState = HandlerStateEnum.ScanningPorts;
            // Collects the candidates; only the ones that open below are copied to _PortInfoList.
            List<PortInfo> _ports = new List<PortInfo>();
            _PortInfoList.Clear();
            _PortList.Clear();

            RegistryKey serialCommKey = Registry.LocalMachine;
            // Each value under this key maps a serial device name to its port name, such as COM3.
            RegistryKey serialCommPortKey = serialCommKey.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM");

            if (null == serialCommPortKey)
            {
                _HandlerState = HandlerStateEnum.Idle;
                return 0;
            }
            foreach (String serialValueName in serialCommPortKey.GetValueNames())
            {
                if (!serialValueName.Contains(@"BtPort") && !serialValueName.Contains(@"BthModem"))
                {
                    String _portName = (String)serialCommPortKey.GetValue(serialValueName);
                    //Remove trailing non-digit characters from _portname
                    while (_portName.LastIndexOfAny(new Char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }) < (_portName.Length - 1))
                    {
                        _portName = _portName.Remove(_portName.Length - 1);
                    }
 
                    String manufacturer = SetupAPI.GetMFGByPartialFriendlyName(_portName);
                    Boolean vcpPort = false;
                    Boolean isFTDI = false;
                    // Both PortInfo flags are set together, from either the registry value name or
                    // the manufacturer string that SetupAPI reports.
                    if (serialValueName.Contains("VCP0") || manufacturer == "FTDI")
                    {
                        vcpPort = true;
                        isFTDI = true;
                    }
                    _ports.Add(new PortInfo(_portName, "", vcpPort, isFTDI));
                }
            }
            serialCommPortKey.Close();
            foreach (PortInfo port in _ports)
            {
                try
                {
                    // Each candidate is opened at 9600 baud and closed at once; a port whose Open
                    // throws, for example because it is in use or missing, is left out without
                    // notice.
                    SerialPort _serialPort = new SerialPort(port.Port, 9600);
                    _serialPort.Open();
                    _serialPort.Close();

                    _PortList.Add(_serialPort.PortName);
                    _PortInfoList.Add(port);
                }
                catch
                { }
            }
            if (0 == _PortList.Count)
            {
                _HandlerState = HandlerStateEnum.Idle;
                return 0;
            }
            
            // The request holds _PortInfoList itself, not a copy, so the Settings it writes on
            // each entry show up in FDPProperties.
            MainTask.Input.Insert(new RequestPortScan ( _PortInfoList ) );
            
            return AvailablePorts();
        }
        /// <summary>
        /// RequestClose comes back to Response and raises CloseCallback.
        /// </summary>
        public void Close()
        {
            MainTask.Instance.Input.Insert(new RequestClose());
        }

        /// <summary>
        /// Reads _ConnectedFDP first, so it throws NullReferenceException when no Connect has set
        /// it; the true result only means the request was queued, and catalogs arrive through
        /// CatalogsReceivedCallback.
        /// </summary>
        public Boolean GetCatalogs()
        {
            Int32 records = _ConnectedFDP.MeasurementSets;
            MainTask.Input.Insert(new RequestCatalog());
            return (true);
        }

        /// <summary>
        /// When the reply arrives the state returns to Connected, whether the upload failed or not.
        /// </summary>
        public void Upload ( Catalog[] catalogs )
        {
            MainTask.Input.Insert(new RequestUpload(catalogs));
        }
                
        public FDPProperties ConnectedFDP { get { return _ConnectedFDP; } }

        /// <summary>
        /// Builds a new array on each read, holding only ports where RequestPortScan stored
        /// Settings, which happens once a port has answered GetVersionDate.
        /// </summary>
        public FDPProperties[] FDPProperties
        {
            get
            {
                List<FDPProperties> res = new List<FDPProperties>();
                foreach (PortInfo port in _PortInfoList)
                {
                    if (port.Settings != null)
                        res.Add(port.Settings);
                }
                return res.ToArray();
            }
        }

        /// <summary>
        /// Sets Connecting without raising StateChangedCallback and keeps fdp as the object that
        /// the reply fills in; only fdp.Port goes into the request.
        /// </summary>
        public void Connect ( FDPProperties fdp )
        {
            _HandlerState = HandlerStateEnum.Connecting;
            _ConnectedFDP = fdp;
            MainTask.Input.Insert(new RequestConnect(fdp.Port));
        }

        /// <summary>
        /// Sets Disconnecting without notifying; the reply sets Idle through HandlerState and
        /// raises DisconnectedCallback.
        /// </summary>
        public void Disconnect()
        {
            _HandlerState = HandlerStateEnum.Disconnecting;
            MainTask.Input.Insert(new RequestDisconnect());
        }

        // --------------- response ---------------
        private void OnCloseCallback()
        {
            if (CloseCallback != null)
            {
                CloseCallback();
            }
        }

        private void OnLiveCallback ( float valueChannel1, float valueChannel2 )
        {
            if ( LiveCallback != null )
                LiveCallback ( valueChannel1, valueChannel2 );
        }

        private void OnPlotStoppedCallback ()
        {
            if (PlotStoppedCallback != null)
                PlotStoppedCallback();
        }

        private void OnDetectCallback(Object type)
        {
            if (DetectCallback != null)
            {
                DetectCallback();
            }
        }

        private void OnConnectCallback(FDPProperties properties)
        {
            if (ConnectCallback != null)
            {
                ConnectCallback(properties);
            }
        }

        private void OnMeasurementInfoCallback(FDPProperties properties)
        {
            if (this.MeasurementInfoCallback != null)
            {
                this.MeasurementInfoCallback(properties);
            }
        }

        private void OnDisconnectedCallback()
        {
            if (this.DisconnectedCallback != null)
            {
                this.DisconnectedCallback();
            }
        }
        
        private void OnCatalogsReceivedCallback(Catalog[] catalogs)
        {
            if (CatalogsReceivedCallback != null)
            {
                CatalogsReceivedCallback(catalogs);
            }
        }

        private void OnUploadsReceived(Catalog[] catalogs)
        {
            if (UploadsCallback != null)
            {
                UploadsCallback(catalogs);
            }
        }

        private void OnConnectionProgressCallback(Int32 percentDone)
        {
            if ( IsConnectionComplete == false )
                if (this.ConnectionProgressCallback != null)
                {
                    this.ConnectionProgressCallback(percentDone);
                }
        }

        private void OnStatusChangedCallback(FDPProperties status)
        {
            if ( StatusChangeCallback != null )
                StatusChangeCallback (status);
        }

        private void OnSettingsReadyCallback()
        {
            if (SettingsReadyCallback != null)
                SettingsReadyCallback();
        }

        private void OnCommunicationErrorCallBack()
        {
            if (CommunicationErrorCallBack != null)
                CommunicationErrorCallBack();
        }

        /// <summary>
        /// Dispatches a returned message by its runtime type; requests go on to RequestResponse,
        /// progress messages go straight to their callbacks, and types not listed are ignored.
        /// RequestClose is tested before RequestMessage, so it is handled here even if it derives
        /// from RequestMessage.
        /// </summary>
        private void Response(Message response)
        {
            if (response is RequestClose)
            {
                OnCloseCallback();
            }
            else if (response is RequestMessage)
            {
                RequestResponse(response as RequestMessage);
            }
            else if (response is ProgressConnect)
            {
                if (this.ProgressConnectCallback != null)
                    this.ProgressConnectCallback((response as ProgressConnect).Pct, "");
            }
            else if (response is ProgressUpload)
            {
                if (this.ProgressUploadCallback != null)
                    this.ProgressUploadCallback((response as ProgressUpload).Pct, "");
            }
            else if (response is ProgressPortScan)
            {
                if (this.ProgressPortScanCallback != null)
                    this.ProgressPortScanCallback(((Progress)response).Pct, ((Progress)response).Message);
            }
            else if (response is CommunicationError)
            {
                OnCommunicationErrorCallBack();
            }
        }

        /// <summary>
        /// Second-stage dispatch over request types. The as-casts matter, because overload
        /// resolution uses the static type, so without them each call would land back in this
        /// method.
        /// </summary>
        private void RequestResponse(RequestMessage request)
        {
            if (request is RequestPortScan)
            {
                RequestResponse(request as RequestPortScan);
            }
            else if (request is RequestConnect)
            {
                RequestResponse(request as RequestConnect);
            }
            else if (request is RequestMeasurementInfo )
            {
                RequestResponse(request as RequestMeasurementInfo);
            }
            else if (request is RequestDisconnect)
            {
                HandlerState = HandlerStateEnum.Idle;
                OnDisconnectedCallback();
            }
            else if (request is RequestCatalog)
            {
                RequestResponse(request as RequestCatalog);
            }
            else if (request is RequestLiveData)
            {
                RequestResponse(request as RequestLiveData);
            }
            else if (request is RequestStartMeasurement)
            {
                RequestResponse(request as RequestStartMeasurement);
            }
            else if (request is RequestStopMeasurement)
            {
                return;
            }
            else if (request is RequestStatus)
            {
                // Status replies are ignored until Connect has set _ConnectedFDP; after that, the
                // state is stored, turned into text through FDPState and passed to
                // StatusChangeCallback.
                if ( _ConnectedFDP != null )
                {
                    _FDPState = (request as RequestStatus).FDPState;
                    _ConnectedFDP.Status = new FDPState(_FDPState).ToString();
                    OnStatusChangedCallback(_ConnectedFDP);
                }
            }
            else if (request is RequestUpload)
            {
                RequestResponse(request as RequestUpload);
            }
            else if (request is RequestStopPlotter)
            {
                RequestResponse(request as RequestStopPlotter);
            }
            else if (request is RequestUnplugged)
            {
                // An unplugged device goes through the normal Disconnect, so DisconnectedCallback
                // follows when that request comes back.
                Disconnect();
            }
        }


        /// <summary>
        /// Ends the scan: the state returns to Idle without StateChangedCallback, and
        /// DetectCallback signals that FDPProperties can now be read.
        /// </summary>
        private void RequestResponse(RequestPortScan request)
        {
            _HandlerState = HandlerStateEnum.Idle;
            OnDetectCallback(null);
        }

        private void RequestResponse ( RequestCatalog request )
        {
            OnCatalogsReceivedCallback(request.Catalogs);
        }

        /// <summary>
        /// Any upload reply returns the state to Connected without notifying; a failed upload
        /// reports null rather than partial catalogs.
        /// </summary>
        private void RequestResponse ( RequestUpload request )
        {
            _HandlerState = HandlerStateEnum.Connected;
            if (request.UploadFailed)
            {
                OnUploadsReceived(null);
                return;
            }
            OnUploadsReceived(request.Catalogs);
        }

        private void RequestResponse(RequestLiveData request )
        {
            OnLiveCallback ( request.ValueChannel1, request.ValueChannel2 );
        }

        private void RequestResponse(RequestStopPlotter request)
        {
            OnPlotStoppedCallback();
        }

        private void RequestResponse ( RequestStartMeasurement request )
        {
            
        }

        /// <summary>
        /// On error the stored properties are dropped and ConnectCallback gets null. On success
        /// every value read during the connect chain is copied into the object given to Connect,
        /// Connected is set, and that same object is passed on.
        /// </summary>
        private void RequestResponse(RequestConnect request)
        {
            if (request.Error)
            {
                _ConnectedFDP = null;
                HandlerState = HandlerStateEnum.Idle;
            } 
            else
            {
                _ConnectedFDP.AvailableMemory    = request.AvailableMemory;
                _ConnectedFDP.SerialNumber       = request.SerialNumber;
                _ConnectedFDP.UnreadSets         = request.UnreadSets;
                _ConnectedFDP.MeasurementSets    = request.MeasurementSets;
                // Shows the Batteri value with one decimal place in the current culture, so 3.64
                // becomes "3.6".
                _ConnectedFDP.Power              = request.Batteri.ToString("F01");
                _ConnectedFDP.Calibration        = request.Calibration;
                _ConnectedFDP.MeasIntervals      = request.MeasurementInterval;
                _ConnectedFDP.MeasDuration       = request.Duration;
                _ConnectedFDP.MeasPause          = request.Pause;
                _ConnectedFDP.StartMode          = request.StartMode;
                _ConnectedFDP.StartTime          = request.StartTime;
                _ConnectedFDP.StopMode           = request.StopMode;
                _ConnectedFDP.StopTime           = request.StopTime;
                _ConnectedFDP.SampleRate         = request.SampleRate;
                _ConnectedFDP.Ch1InputRange      = request.Channel1InputRange;
                _ConnectedFDP.Description        = request.LocationDescription;
                _ConnectedFDP.Name               = request.LocationName;
                _ConnectedFDP.Connected          = true;
                HandlerState = HandlerStateEnum.Connected;
            }

            OnConnectCallback(_ConnectedFDP);
        }

        /// <summary>
        /// A failed query leaves the old counts in place but still raises MeasurementInfoCallback.
        /// </summary>
        private void RequestResponse(RequestMeasurementInfo request)
        {
            if ( request.Error == false )
            {
                _ConnectedFDP.AvailableMemory    = request.AvailableMemory;
                _ConnectedFDP.UnreadSets         = request.UnreadSets;
                _ConnectedFDP.MeasurementSets    = request.MeasurementSets;
            }

            OnMeasurementInfoCallback(_ConnectedFDP);
        }
    }
}

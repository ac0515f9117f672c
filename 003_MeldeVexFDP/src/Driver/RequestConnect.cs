using System;

using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Reads the logger's identity, memory, battery and settings with one command per value, in a
    /// fixed order.
    /// </summary>
    public sealed class RequestConnect : RequestMessage
    {
        /// <summary>
        /// The port argument is not stored; the connect goes to the port opened on the command
        /// side.
        /// </summary>
        public RequestConnect(String port)
            : this()
        {
        }

        public RequestConnect ( )
        {
            UploadFirmware = false;
        }

        AvailableMemory _AvailableMemory;
        String _Batteri;
        SerialNumber _SerialNumber;
        UInt16 _UnreadSets;
        UInt16 _MeasurementSets;
        String _Calibration;
        String _MeasurementInterval;
        String _Duration;
        String _Pause;
        String _StartMode;
        String _StartTime;
        String _StopMode;
        String _StopTime;
        String _SampleRate;
        String _Channel1InputRange;
        String _LocationName;
        String _LocationDescription;

        /// <summary>
        /// Throws if the memory reply never arrived, because _AvailableMemory is then null.
        /// </summary>
        public UInt32 AvailableMemory { get { return _AvailableMemory.Value; } }
        /// <summary>
        /// Parses using the current culture; a null or malformed voltage string throws.
        /// </summary>
        public Single Batteri { get { return Single.Parse(_Batteri); } }
        public String SerialNumber { get { return _SerialNumber.ToString((SerialFormatEnum)Enum.Parse(typeof(SerialFormatEnum), "D08")); } }
        public UInt16 UnreadSets { get { return _UnreadSets;} }
        public UInt16 MeasurementSets { get { return _MeasurementSets; } }
        public String Calibration { get { return _Calibration; } }
        public String MeasurementInterval { get { return _MeasurementInterval; } }
        public String Duration { get { return _Duration; } }
        public String Pause { get { return _Pause; } }
        public String StartMode { get { return _StartMode; } }
        public String StartTime { get { return _StartTime; } }
        public String StopMode { get { return _StopMode; } }
        public String StopTime { get { return _StopTime; } }
        public String SampleRate { get { return _SampleRate; } }
        public String Channel1InputRange { get { return _Channel1InputRange; } }
        public String LocationName { get { return _LocationName; } }
        public String LocationDescription { get { return _LocationDescription; } }


        BaseCommand _Command;

        public override BaseCommand NextCommand
        {
            get
            {
                // Each step runs only if the one before reported no error; on an error the same
                // command is returned again.
                if (_Command == null)
                    _Command = new GetPartNumberCatalogNumberSerialNumber();
                else if ((_Command is GetPartNumberCatalogNumberSerialNumber) && (_Command.Error == false))
                    _Command = new GetAvailableMemory();
                else if ((_Command is GetAvailableMemory) && (_Command.Error == false))
                    _Command = new GetUnreadSets();
                else if ((_Command is GetUnreadSets) && (_Command.Error == false))
                    _Command = new GetMeasurementCatalogNumber();
                else if ((_Command is GetMeasurementCatalogNumber) && (_Command.Error == false))
                    _Command = new GetBatteryStatus(); 
                else if ((_Command is GetBatteryStatus) && (_Command.Error == false))
                    _Command = new GetCalibrationDate();
                else if ((_Command is GetCalibrationDate) && (_Command.Error == false))
                    _Command = new GetMeasurementInterval();
                else if ((_Command is GetMeasurementInterval) && (_Command.Error == false))
                    _Command = new GetDuration();
                else if ((_Command is GetDuration) && (_Command.Error == false))
                    _Command = new GetPause();
                else if ((_Command is GetPause) && (_Command.Error == false))
                    _Command = new GetStartMode();
                else if ((_Command is GetStartMode) && (_Command.Error == false))
                    _Command = new GetStartTime();
                else if ((_Command is GetStartTime) && (_Command.Error == false))
                    _Command = new GetStopTime();
                else if ((_Command is GetStopTime) && (_Command.Error == false))
                    _Command = new GetStopMode();
                else if ((_Command is GetStopMode) && (_Command.Error == false))
                    _Command = new GetSampleRate();
                else if ((_Command is GetSampleRate) && (_Command.Error == false))
                    _Command = new GetChannel1InputRange();
                else if ((_Command is GetChannel1InputRange) && (_Command.Error == false))
                    _Command = new SetReadConnectionDone();
                else if ((_Command is SetReadConnectionDone) && (_Command.Error == false))
                    _Command = new GetLocationName();
                else if ((_Command is GetLocationName) && (_Command.Error == false))
                    _Command = new GetLocationDescription();
                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                // Clearing the command on timeout means a following non-completed response would
                // dereference null.
                if (value.Timeout)
                {
                    _Command = null;
                    CommunicationError = true;
                }
                if ( !value.Completed )
                {
                    _Command.Response = value.Response;

                    // Values are copied out after each response, so a failed step leaves its field
                    // at its default.
                    if ((object) _Command is GetPartNumberCatalogNumberSerialNumber)
                    {
                        _SerialNumber = (_Command as GetPartNumberCatalogNumberSerialNumber).SerialNumber.Clone();
                    }
                    else if ((object)_Command is GetAvailableMemory)
                    {
                        _AvailableMemory = (_Command as GetAvailableMemory).AvailableMemory.Clone();
                    }
                    else if ((object)_Command is GetUnreadSets)
                    {
                        _UnreadSets = (_Command as GetUnreadSets).UnreadSets;
                    }
                    else if ((object)_Command is GetMeasurementCatalogNumber)
                    {
                        _MeasurementSets = (_Command as GetMeasurementCatalogNumber).Records;
                    }
                    else if ((object)_Command is GetBatteryStatus)
                    {
                        _Batteri = (_Command as GetBatteryStatus).Voltage;
                    }
                    else if ((object)_Command is GetCalibrationDate)
                    {
                        _Calibration = (_Command as GetCalibrationDate).Calibration;
                    }
                    else if ((object)_Command is GetMeasurementInterval)
                    {
                        _MeasurementInterval = (_Command as GetMeasurementInterval).MeasurementInterval;
                    }
                    else if ((object)_Command is GetDuration)
                    {
                        _Duration = (_Command as GetDuration).IntervalTime;
                    }
                    else if ((object)_Command is GetPause)
                    {
                        _Pause = (_Command as GetPause).Pause;
                    }
                    else if ((object)_Command is GetStartTime)
                    {
                        _StartTime = (_Command as GetStartTime).StartTime;
                    }
                    else if ((object)_Command is GetStartMode)
                    {
                        _StartMode = (_Command as GetStartMode).StartMode;
                    }
                    else if ((object)_Command is GetStopMode)
                    {
                        _StopMode = (_Command as GetStopMode).StopMode;
                    }
                    else if ((object)_Command is GetStopTime)
                    {
                        _StopTime = (_Command as GetStopTime).StopTime;
                    }
                    else if ((object)_Command is GetSampleRate)
                    {
                        _SampleRate = (_Command as GetSampleRate).SampleRate;
                    }
                    else if ((object)_Command is GetChannel1InputRange)
                    {
                        _Channel1InputRange = (_Command as GetChannel1InputRange).Channel1InputRange;
                    }
                    else if ((object)_Command is GetLocationName)
                    {
                        _LocationName = (_Command as GetLocationName).LocationName;
                    }
                    else if ((object)_Command is GetLocationDescription)
                    {
                        _LocationDescription = (_Command as GetLocationDescription).LocationDescription;
                    }
                }
            }
        }
    }
}

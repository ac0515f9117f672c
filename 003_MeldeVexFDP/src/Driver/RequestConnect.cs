/*
 * Drives the connect handshake as a fixed chain of nine commands: SetBaud115200, EchoOff,
 * GetMeasuemenrInfo, GetSerialNumber, GetConfiguration, GetMeasurementPlan, GetBatteri,
 * GetCalibrationDate, GetName. Each reply is handed to the current command, its parsed values are
 * copied into this request's properties, and then the next command replaces it; after GetName,
 * NextCommand returns null. A timeout or a command error sets Error and clears the command, so the
 * chain ends early. Handler copies the collected properties into the connected device's settings
 * when the request comes back.
 */
using System;
using System.IO.Ports;
using MeldeVex.FDP.Driver.Command;
using System.Threading;
using MeldeVex.Core;
using MeldeVex.Core.Forms;

namespace MeldeVex.FDP.Driver {
  public sealed class RequestConnect : RequestMessage {
    private BaseCommand _Command;
    private int _Step;
    private string _PortName;

    public RequestConnect(string portname)
      : base() {
      _PortName = portname;
      // The chain starts by switching the baud rate; no other field is set here.
      _Command = new SetBaud115200();
    }

    public BaseCommand Command { get { return _Command; } }
    public string PortName { get { return _PortName; } }

    public override BaseCommand NextCommand {
      get {
        return _Command;
      }
    }

    public float SampleRate { get; set; }
    public float Channel1InputRange { get; set; }
    public string LocationName { get; set; }
    public string LocationDescription { get; set; }

    // Sampling variables
    public MeasurementIntervalEnum MeasurementInterval { get; set; }
    public int Duration { get; set; }
    public int Pause { get; set; }
    public DateTime StartTime { get; set; }
    public StartModeEnum StartMode { get; set; }
    public StopModeEnum StopMode { get; set; }
    public DateTime StopTime { get; set; }
    public string SerialNumber { get; set; }

    public int MeasurementSets { get; set; }
    public int UnreadSets { get; set; }
    public string AvailableMemory { get; set; }
    public float Batteri { get; set; }
    public string Calibration { get; set; }


    public override ResponseMessage ResponseMessage {
      set {
        if (value.Timeout) {
          // A timeout sets both Error and CommunicationError, so Handler treats it as a failed
          // connect and drops the device.
          Error = true;
          CommunicationError = true;
          _Command = null;
          return;
        }

        // This class only ever sets Error to true, so a failure at any step ends the chain and
        // stays reported.
        _Command.Response = value.Response;
        if (_Command.Error)
          Error = true;

        if (Error) {
          _Command = null;
          return;
        }
        // Values are copied out before the command is replaced below, because the replacement
        // discards the parsed reply.
        if (_Command is GetMeasuemenrInfo) {
          var getMeasurementInfo = _Command as GetMeasuemenrInfo;
          MeasurementSets = getMeasurementInfo.MeasurementSets;
          UnreadSets = getMeasurementInfo.UnreadSets;
          AvailableMemory = getMeasurementInfo.AvailableMemory;
        } else if (_Command is GetSerialNumber) {
          var getSN = _Command as GetSerialNumber;
          SerialNumber = getSN.SerialNumber;
        } else if (_Command is GetBatteri)
          Batteri = (_Command as GetBatteri).Vbatt;
        else if (_Command is GetCalibrationDate)
          Calibration = (_Command as GetCalibrationDate).CalibrationDate;
        else if (_Command is GetMeasurementPlan) {
          var getMp = _Command as GetMeasurementPlan;
          MeasurementInterval = getMp.MeasurementInterval;
          Duration = getMp.Duration;
          Pause = getMp.Pause;
          StartTime = getMp.StartTime;
          StartMode = getMp.StartMode;
          StopTime = getMp.StopTime;
          StopMode = getMp.StopMode;
        } else if (_Command is GetName) {
          LocationName = (_Command as GetName).LocationName;
          LocationDescription = (_Command as GetName).LocationDescription;
        } else if (_Command is GetConfiguration) {
          SampleRate = (_Command as GetConfiguration).SampleRate;
          Channel1InputRange = (_Command as GetConfiguration).Channel1InputRange;
        }

        // NEW COMMAND
        if (_Command is SetBaud115200) {
          // The branches give the order in which commands are sent; adding a command means adding
          // a branch here and raising the total of 9 in Progress.
          _Step++;
          _Command = new EchoOff();
        } else if (_Command is EchoOff) {
          _Step++;
          _Command = new GetMeasuemenrInfo();
        } else if (_Command is GetMeasuemenrInfo) {
          _Step++;
          _Command = new GetSerialNumber();
        } else if (_Command is GetSerialNumber) {
          _Step++;
          _Command = new GetConfiguration();
        } else if (_Command is GetConfiguration) {
          _Step++;
          _Command = new GetMeasurementPlan();
        } else if (_Command is GetMeasurementPlan) {
          _Step++;
          _Command = new GetBatteri();
        } else if (_Command is GetBatteri) {
          _Step++;
          _Command = new GetCalibrationDate();
        } else if (_Command is GetCalibrationDate) {
          // GetName, or any command not listed, ends the chain with null, and _Step stays at 8.
          _Step++;
          _Command = new GetName();
        } else
          _Command = null;
      }
    }

    /// <summary>
    /// Example: once EchoOff has completed, _Step is 2, which gives ProgressConnect(2, 9).
    /// </summary>
    public override Progress Progress {
      get {
        // Nine commands: the last is sent at step 8, and the connect's end fills the bar.
        return new ProgressConnect(_Step, 9, "");
      }
    }
  }
}

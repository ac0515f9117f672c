/*
 * Programs and starts a measurement with the chain SetTime, SetConfiguration, SetMeasumentPlan,
 * SetName and StartMeasurement, using the values captured in the constructor. Each step advances
 * only when the logger's reply carries no text. A timeout sets CommunicationError, any reply text
 * sets Error, and either one clears the command so NextCommand returns null. The continue flag and
 * the start mode reach only the final StartMeasurement command.
 */
using System;
using MeldeVex.Core.Data;
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver {
  public sealed class RequestStartMeasurement : RequestMessage {

    private float _SampleRate;
    private float _Channel1InputRange;
    private MeasurementIntervalEnum _Interval;
    private int _Duration;
    private int _Pause;
    private DateTime _StartTime;
    private StartModeEnum _StartMode;
    private StopModeEnum _StopMode;
    private DateTime _StopTime;
    private bool _ContinueMeasurement;
    private string _LocationName;
    private string _LocationDescription;

    public RequestStartMeasurement(
        float sampleRate,
        float channel1InputRange,
        MeasurementIntervalEnum interval,
        int duration,
        int pause,
        DateTime startTime,
        StartModeEnum startMode,
        StopModeEnum stopMode,
        DateTime stopTime,
        string locationName,
        string locationDecsription,
      bool continueMeasurement
      ) {
      _SampleRate = sampleRate;
      _Channel1InputRange = channel1InputRange;
      _Interval = interval;
      _Duration = duration;
      _Pause = pause;
      _StartTime = startTime;
      _StartMode = startMode;
      _StopMode = stopMode;
      _StopTime = stopTime;
      _LocationName = locationName;
      _LocationDescription = locationDecsription;
      _ContinueMeasurement = continueMeasurement;
      // The clock is read when the request is built, not when SetTime is sent, so any wait in the
      // queue appears as an offset in the logger's time.
      _Command = new SetTime(DateTime.Now);
    }

    private BaseCommand _Command;

    public override BaseCommand NextCommand {
      get {
        return _Command;
      }
    }

    public override ResponseMessage ResponseMessage {
      set {
        if (value.Timeout) {
          CommunicationError = true;
          _Command = null;
          return;
        }
        // Each command answers only the prompt; any text is the logger refusing it, which ends
        // the chain.
        _Command.Response = value.Response;
        if (_Command.ResponseText.Length > 0) {
          Error = true;
          _Command = null;
          return;
        }
        // After StartMeasurement, or any command not listed, the chain ends with null.
        if (_Command is SetTime) {
          _Command = new SetConfiguration(_SampleRate,_Channel1InputRange);
        }else if (_Command is SetConfiguration) {
          _Command = new SetMeasumentPlan(_Interval, _Duration, _Pause, _StartTime, _StartMode, _StopMode, _StopTime);
        } else if (_Command is SetMeasumentPlan) {
          _Command = new SetName(_LocationName, _LocationDescription);
        } else if (_Command is SetName)
          _Command = new StartMeasurement(_ContinueMeasurement, _StartMode);
        else
          _Command = null;
      }
    }
  }
}

using System;

using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Writes the measurement settings and then starts the logger; _ContinueMeasurement selects
    /// continuing instead of starting fresh.
    /// </summary>
    public sealed class RequestStartMeasurement : RequestMessage
    {
        String _SampleRate;
        String _ChannelInputRange;
        String _MeasurementInterval;
        String _Duration;
        String _Pause;
        String _StartTime;
        String _StartMode;
        String _StopMode;
        String _StopTime;
        String _LocationName;
        String _LocationDescription;
        Boolean _ContinueMeasurement;

        public RequestStartMeasurement ( 
            String sampleRate, String channelInputRange, String measurementInterval, String duration,
            String pause, String startTime, String startMode, String stopMode, String stopTime,
            String locationName, String locationDescription, Boolean continueMeasurement)
        {
            _SampleRate = sampleRate;
            _ChannelInputRange = channelInputRange;
            _MeasurementInterval = measurementInterval;
            _Duration = duration;
            _Pause = pause;
            _StartTime = startTime;
            _StartMode = startMode;
            _StopMode = stopMode;
            _StopTime = stopTime;
            _LocationName = locationName;
            _LocationDescription = locationDescription;
            _ContinueMeasurement = continueMeasurement;
        }

        BaseCommand _Command;

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null)
                    _Command = new SetMeasurementInterval ( _MeasurementInterval, _Duration, _Pause,
                        _StartTime, _StartMode, _StopMode, _StopTime, _LocationName, _LocationDescription, _ContinueMeasurement);
                else if ( ( (_Command is SetMeasurementInterval ) && ((_Command as SetMeasurementInterval).Finished == false))
                     || _Command is StartMeasurement && (_Command.Error == false) )
                    _Command = new StartMeasurement ( _SampleRate, _ChannelInputRange );

                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                if ( value.Timeout )
                {
                    CommunicationError = true;
                    _Command = null;
                }
                if ( !value.Completed )
                {
                    _Command.Response = value.Response;
                }
            }
        }
    }
}

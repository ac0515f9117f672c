namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Send to the FDP after startup event. It retrieves the measurement information and
    /// determines if there is data on the device and establishes the size of the current
    /// manifest
    /// </summary>
    public sealed class RequestMeasurementInfo: RequestMessage
    {
        private Command.BaseCommand _Command;
       
        /// <summary>
        /// The single command is created up front, so NextCommand returns it until a response has
        /// been handled.
        /// </summary>
        public RequestMeasurementInfo()
        {
            this._Command = new Command.GetMeasuemenrInfo();
            
        }
        public Command.BaseCommand Command { get { return _Command; } }
        // override methods

        public override Command.BaseCommand NextCommand 
        {
            get 
            {
                return _Command;
            }
        }

 
        /// <summary>
        /// A timeout counts as a command error and no response is passed on. On any error Error is
        /// set and the command is dropped, so NextCommand returns null and the counts keep their
        /// old values.
        /// </summary>
        public override ResponseMessage ResponseMessage
        {
            set 
            {
                if (value.Timeout) _Command.Error = true;
                else
                {
                    _Command.Response = value.Response;
                }
                if (_Command.Error)
                {
                    Error = true;
                    _Command = null;
                    return;
                }
                // After a good response the results are copied out and the command is cleared,
                // which ends this request.
                if (_Command is Command.GetMeasuemenrInfo)
                {
                    Command.GetMeasuemenrInfo c = _Command as Command.GetMeasuemenrInfo;
                    MeasurementSets = c.MeasurementSets;
                    UnreadSets = c.UnreadSets;
                    AvailableMemory = c.AvailableMemory;
                    _Command = null;
                }
            }
        }


        // proporties
        public int MeasurementSets { get; set; }
        public int UnreadSets { get; set; }
        /// <summary>
        /// Kept as the text the command delivers, not parsed into a number.
        /// </summary>
        public string AvailableMemory { get; set; }        
    }
}

namespace MeldeVex.FDP.Driver
{

    /// <summary>
    /// A message which can be send to the FDP. A request message can have a post-receipt
    /// command assooctaed with it. Optionally a request message can have an upadteble
    /// Progress class. This UpdatabecProgress class alows the sender of the request
    /// to follow progress of the process started by sending the request message
    /// </summary>
    public abstract class RequestMessage : Core.Threading.Message   
    {
        /// <summary>
        /// Both failure flags start cleared. A derived ResponseMessage setter raises Error when its
        /// command fails or times out.
        /// </summary>
        public RequestMessage()
        {
            this.Error = false;
            this.CommunicationError = false;
        }

        /// <summary>
        /// Null means the request has nothing more to send. Derived requests override these to
        /// supply their own commands.
        /// </summary>
        public virtual Command.BaseCommand NextCommand { get { return null; } }
        public virtual Command.BaseCommand AckCommand { get { return null; } }
        public virtual Progress Progress { get { return null; } }
        public bool Error { get; set; }
        public bool CommunicationError { get; set; }

        public abstract ResponseMessage ResponseMessage { set; }
    }
}

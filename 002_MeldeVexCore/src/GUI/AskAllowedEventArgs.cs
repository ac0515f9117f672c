using System;

namespace MeldeVex.Core.GUI
{
    /// <summary>
    /// Handlers set Allowed to false to veto the requested state change.
    /// </summary>
    public class AskAllowedEventArgs : EventArgs
    {
        /// <summary>
        /// A change is allowed unless a handler says otherwise.
        /// </summary>
        public AskAllowedEventArgs()
        {
            Allowed = true;
        }

        public AskAllowedEventArgs(bool _allowed)
        {
            Allowed = _allowed;
        }

        public bool Allowed { get; set; }
    }

    /// <summary>
    /// Occures when a user wants to change the state of control.
    /// 
    /// Check if state change is allowed, and cancel event if not.
    /// </summary>
    public delegate void AskAllowedEventHandler(object sender, AskAllowedEventArgs e);
}

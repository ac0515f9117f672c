using System.Windows.Forms;

namespace Utils.MessageBoxExLib
{
    public struct MessageBoxExResult
    {
        /// <summary>
        /// String forms of the possible results, including Timeout when the box closes by itself.
        /// </summary>
        public const string Ok = "Ok";
        public const string Cancel = "Cancel";
        public const string Yes = "Yes";
        public const string No = "No";
        public const string Abort = "Abort";
        public const string Retry = "Retry";
        public const string Ignore = "Ignore";
        public const string Timeout = "Timeout";
    }

    /// <summary>
    /// The Message Box Timeout Result
    /// </summary>
    public enum TimeoutResult
    {
        /// <summary>
        /// No Timeout, so the DefaultResult Result was returned.
        /// </summary>
        Default,
        /// <summary>
        /// The User Clicked the 'Cancel' Button
        /// </summary>
        Cancel,
        /// <summary>
        /// The Message Box timed out.
        /// </summary>
        Timeout
    }

    /// <summary>
    /// The Button's to be displayed on the MessageBox
    /// </summary>
    public enum MessageBoxExButtons : int
    {
        /// <summary>
        /// The OK Button Only
        /// </summary>
        Ok = 0,
        /// <summary>
        /// The Cancel Button Only
        /// </summary>
        Cancel = 1,
        /// <summary>
        /// The Yes Button Only
        /// </summary>
        Yes = 2,
        /// <summary>
        /// The No Button Only
        /// </summary>
        No = 4,
        /// <summary>
        /// The Abort Button Only.
        /// </summary>
        Abort = 8,
        /// <summary>
        /// The Retry Button Only.
        /// </summary>
        Retry = 16,
        /// <summary>
        /// The Ignore Button Only.
        /// </summary>
        Ignore = 32
    }

    /// <summary>
    /// Values are sequential, not flags, so only one icon applies.
    /// </summary>
    public enum MessageBoxExIcon : int
    {
        None = 0,
        Asterisk = 1,
        Error = 2,
        Exclamation = 3,
        Hand = 4,
        Information = 5,
        Question = 6,
        Stop = 7,
        Warning = 8
    }
}

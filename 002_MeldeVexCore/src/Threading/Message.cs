/*
 * Holds one settable queue reference, ResponseMbx, on each Message.
 */
using System.Windows.Forms;

namespace MeldeVex.Core.Threading
{
    public class Message
    {
        public MessageQueue ResponseMbx { get; set; }
    } // class Message
} // namespace MeldeVex.Core.Threading

/*
 * Marks a reply as a flush, so the reader discards pending input and answers at once.
 */
using System.IO.Ports;
using MeldeVex.FDP.Driver.Command;
using MeldeVex.Core.Forms;
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver {
  public sealed class ResponseFlush : ResponseMessage {
    public ResponseFlush()
      : base() {
      Flush = true;
    }
  }
}

/*
 * Sends one StopPlot command: the first NextCommand read creates it, the next read returns null,
 * replies are ignored, and Handler raises PlotStoppedCallback when the request comes back.
 */
using System.IO.Ports;
using MeldeVex.FDP.Driver.Command;
using MeldeVex.Core.Forms;
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver {
  public sealed class RequestStopPlotter : RequestMessage {
    private BaseCommand _Command;

    public RequestStopPlotter()
      : base() {
    }

    public override BaseCommand NextCommand {
      get {
        if (_Command == null)
          _Command = new StopPlot();
        else if (_Command is StopPlot)
          _Command = null;
        return _Command;
      }
    }

    public override ResponseMessage ResponseMessage {
      set {
      }
    }
  }
}

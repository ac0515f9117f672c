/*
 * A request whose setter drops any response message, so it carries no reply.
 */
using System.IO.Ports;
using MeldeVex.FDP.Driver.Command;
using MeldeVex.Core.Forms;
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver {
  public sealed class RequestUnplugged : RequestMessage {
    public override ResponseMessage ResponseMessage { set {} }
  }
}

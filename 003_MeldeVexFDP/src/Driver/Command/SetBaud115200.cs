/*
 * Sends the fixed command "baud 115200" with no arguments.
 */
using MeldeVex.Core.Data;
using MeldeVex.Core.Threading;

namespace MeldeVex.FDP.Driver.Command {
  public sealed class SetBaud115200 : BaseCommand {
    public SetBaud115200()
      : base("baud 115200") {
    }
  }
}

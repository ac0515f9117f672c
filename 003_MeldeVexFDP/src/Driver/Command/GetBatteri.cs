/*
 * Sends "getdcin" and parses the reply text as a float with invariant formatting; text that does
 * not parse makes float.Parse throw.
 */
using System.Globalization;

namespace MeldeVex.FDP.Driver.Command {
  public sealed class GetBatteri : BaseCommand {
    private float _Vbatt;
    public GetBatteri() : base("getdcin") { }

    public float Vbatt { get { return _Vbatt; } }

    public override byte[] Response {
      get {
        return base.Response;
      }
      set {
        base.Response = value;
        _Vbatt = float.Parse(ResponseText, NumberFormatInfo.InvariantInfo);
      }
    }
  }
}

/*
 * Reports upload progress as step times 100 over max, using integer division, and 100 once step
 * reaches max.
 */
using MeldeVex.Core.Forms;

namespace MeldeVex.FDP.Driver {
  public class ProgressUpload : Progress {
    private int _MaxSteps;
    private int _Step;

    public override int Pct { get { return _Step < _MaxSteps ? (_Step * 100) / _MaxSteps : 100; } }

    public ProgressUpload(int step, int max)
      : base("") {
      _Step = step;
      _MaxSteps = max;
    }
  }
}

/*
 * Sends a measurement configuration. Command fills the "configmeas" template with the sample rate
 * and channel 1 input range, each given one decimal place with invariant formatting. For example,
 * 10 and 2.5 give "configmeas 10.0 2.5", which is then encoded as UTF-8 bytes.
 */
using System;
using System.Text;
using MeldeVex.Core.Data;
using System.Globalization;

namespace MeldeVex.FDP.Driver.Command {
  public sealed class SetConfiguration : BaseCommand {
    private float _SampleRate;
    private float _Channel1InputRange;

    public float SampleRate { get { return _SampleRate; } }
    public float Channel1InputRange { get { return _Channel1InputRange; } }

    public SetConfiguration(float sampleRate, float channel1InputRange)
      : base("configmeas {0} {1}") {
      _SampleRate = sampleRate;
      _Channel1InputRange = channel1InputRange;
    }

    public override byte[] Command {
      get {
        var command = String.Format(
          CommandString, _SampleRate.ToString("F01", NumberFormatInfo.InvariantInfo),_Channel1InputRange.ToString("F01", NumberFormatInfo.InvariantInfo));
        var encode = new System.Text.UTF8Encoding();
        return encode.GetBytes(command);
      }
    }
  }
}

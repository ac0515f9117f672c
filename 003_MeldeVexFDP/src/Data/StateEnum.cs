/*
 * Measurement states, from stopped through warm-up and calibration to measuring.
 */
namespace MeldeVex.FDP.Data {
  public enum StateEnum { Stopped, WarmingUp, Calibrating, Waiting, Paused, Measuring, Plotting };
}

/*
 * Selects continuous measurement or measurement at intervals.
 */
namespace MeldeVex.FDP.Driver {
  public enum MeasurementIntervalEnum { 
    Continuos,
    Interval
  }
}

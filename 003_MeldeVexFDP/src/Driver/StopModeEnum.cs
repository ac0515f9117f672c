/*
 * Stop options: never, when memory is full, or at a set time.
 */
namespace MeldeVex.FDP.Driver {
  public enum StopModeEnum { 
    Never,
    Full,
    Time
  }
}

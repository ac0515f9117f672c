/*
 * Start options: immediately, at power-up or at a set time.
 */
namespace MeldeVex.FDP.Driver {
  public enum StartModeEnum { 
    Now,
    Powerup,
    Time
  }
}

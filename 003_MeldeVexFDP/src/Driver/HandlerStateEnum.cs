/*
 * Connection handler states, from idle through port scanning to disconnecting.
 */
namespace MeldeVex.FDP.Driver {
  public enum HandlerStateEnum { 
		Idle, 
		ScanningPorts, 
		Connecting, 
		Connected, 
		Disconnecting
	}
}

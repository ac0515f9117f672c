/*
 * Holds a serial port name, a type, two detection flags and settings, which start as null.
 */
using System;

namespace MeldeVex.FDP.Data {
  public class PortInfo {
    public string Port;
    public string Type;
    public bool SlowDetect;
    public bool KeepPort;
    public FDPProperties Settings;
    public PortInfo(string port,string type, bool slowDetect, bool keepPort) {
      Port = port;
      Type = type;
      SlowDetect = slowDetect;
      KeepPort = keepPort;
      Settings = null;
    }
  }
}

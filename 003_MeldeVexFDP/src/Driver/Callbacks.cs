/*
 * Delegate types for driver notifications: status and measurement info as FDPProperties, live
 * readings for two channels, percentage progress with or without a text, received catalogs,
 * connection and disconnection, raw debug strings and queued messages.
 */
using MeldeVex.Core.Threading;
using MeldeVex.FDP.Data;
using System.IO.Ports;
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver {
  public delegate void Callback();
  public delegate void StatusChangeCallback(FDPProperties properties);
  public delegate void LiveCallback(float valueChannel1, float valueChannel2);
  public delegate void ConnectionProgressCallback(int percentDone);
  public delegate void UploadProgressCallback(int percentDone, string msg);
  public delegate void CatalgsReceivedCallback(Catalog[] catalogs);
  public delegate void ConnectCallback(FDPProperties device);
  public delegate void MeasurementInfoCallback(FDPProperties device);
  public delegate void DisconnectedCallback();
  public delegate void DebugCallback(string comString);
  public delegate void ProgressCallback(int pct, string msg);
  public delegate void MessageDelegate(Message message);
}

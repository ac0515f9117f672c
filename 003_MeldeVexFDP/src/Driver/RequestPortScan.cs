using System;
using System.Collections.Generic;

using MeldeVex.FDP.Driver.Command;
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Probes each listed port with Connect and fills in its Settings; returning null ends the
    /// scan.
    /// </summary>
    public class RequestPortScan : RequestMessage
    {
        public RequestPortScan( List<PortInfo> ports )
        {
            CurrentDetectIndex = 0;
            // With an empty list PortInfos stays null, so NextCommand would throw; Handler never
            // queues a scan for an empty list.
            if ( ports.Count > 0 )
                PortInfos = ports;
            
        }
        
        List<PortInfo> PortInfos;
        BaseCommand    _Command;

        private PortInfo SelectedPortInfo { get { return PortInfos[CurrentDetectIndex]; } }
        public Int32 CurrentDetectIndex { get; set; }

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null)
                    _Command = new Connect(SelectedPortInfo.Port);
                else if ((_Command is Connect) && (_Command.Error == false))
                {
                    // Settings for the finished port are flagged after the index moves on, hence
                    // the index minus one.
                    CurrentDetectIndex++;
                    if (CurrentDetectIndex < PortInfos.Count)
                        _Command = new Connect(SelectedPortInfo.Port);
                    PortInfos[CurrentDetectIndex - 1].Settings.Connected = true;
                }
                else if ((_Command is Connect) && (_Command.Error == true))
                {
                    if ((_Command as Connect).PortRemoved == true)
                    {
                        // A removed port is dropped from the list; the index then points at the
                        // next port, but the old command object is kept.
                        PortInfos.Remove(PortInfos[CurrentDetectIndex]);
                    }
                    else
                    {
                       CurrentDetectIndex++;
                       if (CurrentDetectIndex < PortInfos.Count)
                           _Command = new Connect(SelectedPortInfo.Port);
                    }
                }
               
                if (CurrentDetectIndex < PortInfos.Count)
                {
                    ProgressPortScan(null);
                    return (_Command);
                }
                else
                {
                    return null;
                }
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                if (value.Timeout)
                {
                    if (_Command is Connect)
                    {
                        // On timeout a fresh Connect replaces the old one for the same port.
                        _Command = new Connect(SelectedPortInfo.Port);
                    }
                    CommunicationError = true;
                }

                if (!value.Completed)
                {
                    _Command.Response = value.Response;

                    if (_Command is Connect)
                    {
                        if ((_Command as Connect).PortTimedOut == false)
                        { 
                            Connect result = (Connect)_Command;
                            // Settings must already exist on each PortInfo; this only fills in its
                            // fields.
                            FDPProperties properties = PortInfos[CurrentDetectIndex].Settings;
                            properties.Port = SelectedPortInfo.Port;
                            properties.Type = result.Type;
                            properties.Version = result.Version;
                            properties.Status = Enum.GetName(typeof ( StateEnum ), result.FDPState);
                        }
                    }

                }
               
            }
        }

    }
}

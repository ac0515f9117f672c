/*
 * Probes the ports found by Handler.ScanPorts with DeviceDetect, EchoOff and GetVersionDate in
 * turn. NextPortInfo moves to the next port and restarts the chain at DeviceDetect. A timeout
 * drops the current port's chain, and a version reply stores a new FDPProperties on that port's
 * PortInfo.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using MeldeVex.FDP.Driver.Command;
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver
{
	public sealed class RequestPortScan : RequestMessage
	{
		private BaseCommand _Command;

		/// <summary>
		/// -1 means no port is selected yet; reading PortInfo before the first NextPortInfo indexes
		/// -1, which throws.
		/// </summary>
		private int _Index = -1;

		private List<PortInfo> _PortList;

		private RequestPortScan()
		{
		}

		public RequestPortScan(List<PortInfo> portList)
		{
			_Command = new DeviceDetect();
			this._PortList = portList;
		}

		public override ResponseMessage ResponseMessage
		{
			set
			{
				if (!value.Timeout)
				{
					_Command.Response = value.Response;
				}

				if (value.Timeout)
				{
					_Command = null;
				}
				else if (_Command is DeviceDetect)
				{ 
					_Command = new EchoOff();
				}
				else if (_Command is EchoOff)
				{
					_Command = new GetVersionDate();
				}
				else if (_Command is GetVersionDate)
				{
					GetVersionDate vd = _Command as GetVersionDate;
					PortInfo.Settings = new FDPProperties("FDP-02", vd.Version, PortInfo.Port);

					_Command = null;
				}
			}
		}

		public override BaseCommand NextCommand
		{
			get { return _Command; }
		}
		
		public PortInfo PortInfo
		{
			get
			{
				// Past the end it returns null rather than throwing, so NextPortInfo yields null
				// once every port has been visited.
				if (_Index >= _PortList.Count)
				{
					return null;
				}
				return _PortList[_Index];
			}
		}

		public PortInfo NextPortInfo()
		{
			_Index++;
			_Command = new DeviceDetect();
			return PortInfo;
		}

		public int Index
		{
			get
			{
				return _Index;
			}
		}

		public int Ports
		{
			get
			{
				return _PortList.Count;
			}
		}
	}
}

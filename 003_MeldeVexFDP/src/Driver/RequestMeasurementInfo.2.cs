using System;

using MeldeVex.FDP.Driver.Command;



namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Refreshes unread sets, catalog count and free memory after a connection.
    /// </summary>
    public class RequestMeasurementInfo : RequestMessage
    {
        public RequestMeasurementInfo() { }


        UInt16      _UnreadSets;
        UInt16      _MeasurementSets;
        AvailableMemory  _AvailableMemory;

        public UInt16 UnreadSets { get { return _UnreadSets; } }
        public UInt16 MeasurementSets { get { return _MeasurementSets; } }
        /// <summary>
        /// Throws if the memory step never completed.
        /// </summary>
        public UInt32 AvailableMemory { get { return _AvailableMemory.Value; } }

        BaseCommand _Command;

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null)
                    _Command = new GetUnreadSets();
                else if ((_Command is GetUnreadSets) && (_Command.Error == false))
                    _Command = new GetMeasurementCatalogNumber();
                else if ( (_Command is GetMeasurementCatalogNumber) && (_Command.Error == false) )
                    _Command = new GetAvailableMemory();

                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                if (value.Timeout)
                {
                    _Command = null;
                    CommunicationError = true;

                }
                if (!value.Completed)
                {
                    _Command.Response = value.Response;

                    if ((object) _Command is GetAvailableMemory)
                    {
                        _AvailableMemory = (_Command as GetAvailableMemory).AvailableMemory.Clone();
                    }
                    else if ((object)_Command is GetUnreadSets)
                    {
                        _UnreadSets = (_Command as GetUnreadSets).UnreadSets;
                    }
                    else if ((object)_Command is GetMeasurementCatalogNumber)
                    {
                        _MeasurementSets = (_Command as GetMeasurementCatalogNumber).Records;
                    }
                }
            }
        }
    }
}

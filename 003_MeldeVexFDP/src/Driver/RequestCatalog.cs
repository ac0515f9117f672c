/*
 * Reads the logger's measurement catalog with a single GetMeasurementCatalog command. NextCommand
 * hands out that command once and then returns null, and each partial reply is parsed into one
 * more entry, numbered by its position in the list. A timeout sets CommunicationError and makes
 * Catalogs return null.
 */
using System;
using System.Collections.Generic;

using MeldeVex.Core.Threading;
using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    public sealed class RequestCatalog : RequestMessage
    {
        List<Catalog> _Catalogs = new List<Catalog>();

        public RequestCatalog ()
        {
        }

        public Catalog[] Catalogs
        {
            get
            {
                if (_Catalogs != null)
                    return _Catalogs.ToArray();
                else
                    return null;
            }
        }

        private BaseCommand _Command;

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null)
                    _Command = new GetMeasurementCatalog();
                else if (_Command is GetMeasurementCatalog)
                    _Command = null;
                return _Command;
            }
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                //Handle timeouts
                if (value.Timeout)
                {
                    CommunicationError = true;
                    _Catalogs = null;
                    _Command = null;
                }
                else if (value.Completed == false)
                {
                    // Only replies flagged as not Completed are parsed, so the completing reply
                    // adds no entry.
                    _Command.Response = value.Response;
                    if (_Command is GetMeasurementCatalog)
                    {
                        GetMeasurementCatalog getCatalogCommand = _Command as GetMeasurementCatalog;
                        if (getCatalogCommand.Catalog != null)
                        {
                            // Index is the zero-based position in the list, so the third entry
                            // gets 2; RequestUpload adds 1 to it when it asks for that entry's
                            // data.
                            getCatalogCommand.Catalog.Index = _Catalogs.Count;
                            _Catalogs.Add(getCatalogCommand.Catalog);
                        }
                    }
                }
            }
        }
    }
}

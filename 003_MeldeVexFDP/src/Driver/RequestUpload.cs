using System;

using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Uploads each catalog in turn; GetFile and NextFile alternate, and _Reading marks whether the
    /// current GetFile is pulling data.
    /// </summary>
    public sealed class RequestUpload : RequestMessage
    {
        Catalog[] _Catalogs;

        public RequestUpload ( Catalog[] catalogs )
        {
            _Catalogs = catalogs;
            _Progress = false;
        }

        public Catalog[] Catalogs
        {
            get
            {
                return _Catalogs;
            }
        }

        BaseCommand _Command;
        /// <summary>
        /// file is a 1-based counter; the catalog for the current file is _Catalogs[file-1].
        /// </summary>
        UInt16 file;
        Boolean _Reading;

        public override BaseCommand NextCommand
        {
            get
            {
                if (_Command == null)
                {
                    file = 0;
                    _Command = new GetFile();
                    _Reading = false;
                }
                else if (_Command is GetFile)
                {
                    if (_Reading)
                    {
                        file++;
                        // The sequence ends at the first catalog with no data.
                        if ( _Catalogs[file-1].DataSize > 0 )
                            _Command = new GetFile();
                        else
                            _Command = null;
                        _Reading = false;
                    }
                    else
                        _Command = new NextFile();
                }
                else if (_Command is NextFile)
                {
                    _Command = new GetFile();
                    _Reading = true;
                }
                return _Command;
            }
        }
        Boolean _Progress;
        /// <summary>
        /// Returns 100 when a block is complete and 0 otherwise; the caller reads it as a per-step
        /// value, not a running total.
        /// </summary>
        public override Int32 Progress()
        {
            if ( (_Command is GetFile) && (_Reading == false))
            {
                if ( _Catalogs[file-1].FirstBlockToReceive == 0)
                    _Progress = true;
                return (_Progress == true ? 100 : 0);
            }
            else
            if ((_Command is NextFile) && (_Reading == true))
            {
                _Progress = false;
                return 100;
            }
            return 0;
        }

        public override ResponseMessage ResponseMessage
        {
            set
            {
                Boolean endOfFile = false;

                if (value.Timeout)
                {
                    CommunicationError = true;
                    _Catalogs = null;
                    _Command = null;
                }
                if ( !value.Completed )
                {
                    _Command.Response = value.Response;
                    // A command error and an end of file both end the data append for this reply.
                    if ( (_Command.Error == true) || (_Command.EndOfFile == true) )
                        endOfFile = true;
                }
                if (_Command is GetFile && _Reading && (endOfFile == false))
                {
                    UInt32 actualSize;
                    _Catalogs[file-1].AddData((_Command as GetFile).Data, out actualSize);
                    // A full append counts as progress; zero bytes accepted fails the whole
                    // upload.
                    if ((_Command as GetFile).Data.Length == actualSize)
                        _Progress = true;
                    else
                    {
                        if (actualSize == 0)
                        {
                           UploadFailed = true;
                           _Command = null;
                        }
                        else
                            _Progress = false;
                    }
                }
            }
        }
    }
}

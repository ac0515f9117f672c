/*
 * Downloads each given catalog's data in order, asking for the catalog with Index N through
 * GetMeasuredData(N+1). Each good chunk is appended to _Values and acknowledged with Ok. Once a
 * catalog's Count values have arrived, they are stored in its Data and the next catalog is
 * requested; while a catalog is unfinished, None is sent to keep reading. A checksum failure, a
 * command error or a timeout sets UploadFailed and stops, and Progress compares the values
 * received with the sum of all Counts.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Linq;
using MeldeVex.FDP.Driver.Command;
using System.Threading;
using MeldeVex.Core.Forms;
using MeldeVex.Core.Threading;
using MeldeVex.Core.Data;
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver {
  public sealed class RequestUpload : RequestMessage {
    private int _TotalUpload;
    private int _UpLoaded;
    private Catalog[] _Catalogs;
    private GetMeasuredData _CommandGetData;
    private BaseCommand _Command;
    private BaseCommand _AckCommand;
    private List<float> _Values = new List<float>();

    public RequestUpload(Catalog[] catalogs)
      : base() {
      _Catalogs = catalogs;
      UploadFailed = false;
      Index = 0;
      foreach (var cat in catalogs) {
        _TotalUpload += cat.Count;
      }
      // catalogs must hold at least one entry, because index 0 is read here.
      _CommandGetData = new GetMeasuredData(_Catalogs[Index].Index+1);
      _Command = _CommandGetData;
    }
    public int Index { get; set; }
    public float[] Values { get; set; }
    public Catalog[] Catalogs { get { return _Catalogs; } }

    public override BaseCommand AckCommand { get { return _AckCommand; } }

    public override BaseCommand NextCommand {
      get {
        return _Command;
      }
    }

    public override ResponseMessage ResponseMessage {
      set {
        if (!value.Timeout) {
          _CommandGetData.Response = value.Response;
          if (_CommandGetData.ChecksumOk && (! _CommandGetData.Error)) {
            _Values.AddRange(_CommandGetData.Data);
            _UpLoaded += _CommandGetData.Data.Count();
            // Completion needs an exact match: with Count 1000 and chunks of 256, the catalog
            // finishes only when a fourth chunk of 232 brings the total to exactly 1000.
            if (_Catalogs[Index].Count == _Values.Count) {
              _Catalogs[Index].Data = _Values.ToArray();
              _Values.Clear();
              Index++;
              if (_Catalogs.Count() > Index) {
                _CommandGetData = new GetMeasuredData(_Catalogs[Index].Index+1);
                _Command = _CommandGetData;
              } else
                _Command = null;
            } else
              _Command = new None();
            // An Ok acknowledgement is set after every good chunk, including the last one of the
            // last catalog.
            _AckCommand = new Ok();
          } else {
            // Checksum failure or other problems
            UploadFailed = true;
            _Command = null;
            _AckCommand = null;
          }
        } else {
          // Timeout
          UploadFailed = true;
          _Command = null;
          _AckCommand = null;
        }
      }
    }
    public override Progress Progress {
      get { return new ProgressUpload(_UpLoaded, _TotalUpload); }
    }
    public bool UploadFailed { get; set; }
  }
}

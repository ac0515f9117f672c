/*
 * Sends "getcalibdate" to the device and keeps its reply as calibration text. Setting Response
 * also fills CalibrationDate.
 */
using System;
using System.Linq;

namespace MeldeVex.FDP.Driver.Command
{
    public sealed class GetCalibrationDate : BaseCommand
    {
        public GetCalibrationDate() : base("getcalibdate") { }

        /// <summary>
        /// Null until a response has been assigned.
        /// </summary>
        string _Calibrated;

        public string CalibrationDate
        {
            get
            {
                return _Calibrated;
            }
        }
        
        public override byte[] Response
        {
            get
            {
                return base.Response;
            }
            set
            {
                base.Response = value;
                // Any reply containing "--" becomes "Not calibrated". Every other reply is kept
                // unchanged.
                _Calibrated = (ResponseText.Contains("--")) ? "Not calibrated" : ResponseText;
            }
        }
    }
}

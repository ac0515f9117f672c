/*
 * Plain data record for one measurement probe: its number, serial and type, numeric parameters,
 * free text fields, and an Ok flag that starts false.
 */
using System;

namespace MeldeVex.Core.IO
{
    public class Probe
    {
        public byte Number;
        public String SerialNumber;
        public String ProbeType;
        public double Area;
        public double D;
        public double RR;
        public double RC;
        public double Rmax = double.NaN;   // NaN: no upper limit for the Rr and Rc readings

        public String Tag;
        public String Description;
        public bool Ok = false;
    } // class Probe
} // namespace MeldeVex.Core.IO

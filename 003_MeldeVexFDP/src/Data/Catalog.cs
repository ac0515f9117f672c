/*
 * Holds one measurement catalog entry. GetMeasurementCatalog fills its time, voltage, count,
 * sample rate and new flag from the device reply.
 */
using System;

namespace MeldeVex.FDP.Data
{
    public class Catalog
    {
        public int Index;
        public bool New;
        public DateTime Time;
        public int Count;
        public double SampleRate;
        public double Voltage;
        public float[] Data;
    }
}

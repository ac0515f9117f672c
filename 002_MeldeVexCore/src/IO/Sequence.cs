/*
 * Describes one logger run: its start and stop times, its reading count and an Ok flag.
 */
using System;

namespace MeldeVex.Core.IO
{
	public class Sequence
	{
		public DateTime LoggerStarted;
		public DateTime LoggerStopped;
		public UInt32 Readings;
		public bool Ok;
		
		public TimePeriod LoggerPeriod{get{ return new TimePeriod(LoggerStarted, LoggerStopped);}}

        public Sequence()
        {            
        }
    }
}

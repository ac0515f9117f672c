/*
 * Stand-in for the FDP-02 data logger (the two-channel logger hardware behind its FTDI USB serial
 * cable). It talks the logger's serial protocol over its standard input and output; socat joins
 * those to a pseudo-terminal that FDP02 opens as the serial port (see ../run.sh).
 *
 * The environment variable FDP_LOGGER_MUTE names a file: while that file exists the logger reads
 * and drops every command and sends nothing, as a logger that stopped answering.
 */
using System;

namespace FDPLogger
{
    public static class Program
    {
        public static Int32 Main(String[] args)
        {
            Logger logger = new Logger(Console.OpenStandardOutput(), Environment.GetEnvironmentVariable("FDP_LOGGER_MUTE"));
            logger.Run(Console.OpenStandardInput());
            return 0;
        }
    }
}

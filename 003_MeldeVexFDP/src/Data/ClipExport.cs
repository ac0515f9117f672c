/*
 * Writes a logger recording to a delimited text file that places a fixed block of label rows
 * beside one row per sample. Write builds a grid of rows by seven columns. Columns F and G hold
 * the two channel readings, column E holds a computed timestamp, column C holds header values, and
 * the other cells take label text from _ExportHeader. Row 0 holds the column titles, so sample k
 * goes on row k+1. Cells are joined with the current culture's list separator.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

using MeldeVex.FDP.Properties;
using static MeldeVex.FDP.Data.FileSupport;
using MeldeVex.Core.Data;
namespace MeldeVex.FDP.Data {
  public class ClipExport	{
    
    private enum ClipColumn : int { 
      COL_A, COL_B, COL_C, COL_D, COL_E, COL_F, COL_G, COL_NUMER_OF_COLUMNS
    };
    private const ClipColumn FDP_EXP_ADC0_COL = ClipColumn.COL_F;
    private const ClipColumn FDP_EXP_ADC1_COL = ClipColumn.COL_G;
    private const ClipColumn FDP_EXP_DATE_TIME = ClipColumn.COL_E;
    private const ClipColumn FDP_EXP_SETTINGS_COL = ClipColumn.COL_C;
    /// <summary>
    /// Thirteen label rows; rows past them carry only sample columns.
    /// </summary>
    private static int FDP_EXP_NUMBER_OF_ROWS { get { return _ExportHeader.Count(); } }
    private static string[][] _ExportHeader = new string[][] {
      new string[] {"Logger details","","","","Date/time","Ch 1 (V)","Ch 2 (mV)"},
      new string[] {"","Logger type","FDP","","","",""},
      new string[] {"","Logger serial no.","","","","",""},
      new string[] {"","Firmware version","","","","",""},
      new string[] {"","","","","","",""},
      new string[] {"Sequence","","","","","",""},
      new string[] {"","Logger Started","","","","",""},
      new string[] {"","Logger Stopped","","","","",""},
      new string[] {"","Number of readings","","","","",""},
      new string[] {"","Measurement rate","","","","",""},
      new string[] {"","","","","","",""},
      new string[] {"","Location","","","","",""},
      new string[] {"","Description","","","","",""},
     
    };

    private static ValueDefinition ValueDefinitionChannel1 = new ValueDefinition("", "", "V", "F8.3");
    private static ValueDefinition ValueDefinitionChannel2 = new ValueDefinition("", "", "mV", "F8.3", -3);
    public static bool Write(string fileName, FDPFileHeader header, DateTime startTime, double[][] data) {


      // The row count follows channel 1 only, so data[1] must hold at least as many values, since
      // column G indexes it with the same row.
      int numberOfChannel1 = data[0].Count();  // Channel 1

      // Recording length in whole seconds, truncated: 600 readings at 10 per second give 60 s,
      // which is added to the header start for the Logger Stopped row.
      TimeSpan duration = new TimeSpan(0, 0, (int)(header.Count[0] / header.SampleRate));
      string csvstring = "";

      var writer = new StreamWriter(fileName, false, System.Text.Encoding.UTF8);
      var listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;

      NumberFormatInfo nfi = new NumberFormatInfo();
      // With 13 label rows and 20 samples this gives 21 rows; with no samples it gives the 13
      // label rows with empty data columns.
      for (int rowNo = Math.Max(FDP_EXP_NUMBER_OF_ROWS, numberOfChannel1 + 1), i = 0; i < rowNo; i++) {
        // The separator is added in the loop's increment, so every cell, the last included, ends
        // with one, and each continue below still adds it.
        for (ClipColumn col = ClipColumn.COL_A; col < ClipColumn.COL_NUMER_OF_COLUMNS; csvstring += listSeparator, col++)
          if (i > 0 && col == FDP_EXP_ADC0_COL && i - 1 < numberOfChannel1)
            csvstring += ValueDefinitionChannel1.FromSI(data[0][i - 1]).ToString("0.00000000",nfi); // Channel 1
          else if (i > 0 && col == FDP_EXP_ADC1_COL && i - 1 < numberOfChannel1)
            csvstring += ValueDefinitionChannel2.FromSI(data[1][i - 1]).ToString("0.00000000",nfi);
          else {
            // The case numbers match label rows in _ExportHeader; for example, row 2 sits beside
            // "Logger serial no.".
            if (col == FDP_EXP_SETTINGS_COL) {
              switch (i) {
                case 2:
                  csvstring += header.SerialNumber;
                  continue;
                case 3:
                  csvstring += header.FWVersion;
                  continue;
                case 6:
                  csvstring += header.StartTime.ToString();
                  continue;
                case 7:
                  csvstring += (header.StartTime + duration).ToString();
                  continue;
                case 8:
                  csvstring += header.Count[0];
                  continue;
                case 9:
                  csvstring += header.SampleRate;
                  continue;
                case 11:
                  csvstring += header.Location;
                  continue;
                case 12:
                  csvstring += header.Description;
                  continue;
                default:
                  // Past the label block column C stays empty, since _ExportHeader has no row
                  // there.
                  if (i >= FDP_EXP_NUMBER_OF_ROWS)
                    continue;
                  csvstring += _ExportHeader[i][(int)col];
                  continue;
              }
            } else if (i > 0 && col == FDP_EXP_DATE_TIME) {
              // Sample times use the startTime argument, not header.StartTime: row i is i-1 sample
              // periods later, so at 10 samples per second row 3 is 200 ms after the start.
              DateTime dt = (startTime + new TimeSpan((long)((i - 1) * (double)(1000 / header.SampleRate)) * TimeSpan.TicksPerMillisecond));
              csvstring += dt.ToString("dd-MM-yyyy HH:mm:ss.ff");
            } else if (i < FDP_EXP_NUMBER_OF_ROWS)
              csvstring += _ExportHeader[i][(int)col];
          }
        writer.WriteLine(csvstring);
        csvstring = "";
      }
      writer.Close();
      return true;
    }
  }
}

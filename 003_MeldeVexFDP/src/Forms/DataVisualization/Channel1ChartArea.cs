/*
 * Chart area named "Channel1" whose Y axis shows values in volts with format F8.3.
 */
using System.Windows.Forms.DataVisualization.Charting;
using MeldeVex.Core.Data;
using MeldeVex.Core.Forms.DataVisualization;

namespace MeldeVex.FDP.Forms.DataVisualization {
  public class Channel1ChartArea : FDPGraphArea {
    public Channel1ChartArea(Graph graph)
      : base(graph, "Channel1") {

      AxisY.ValueDefinition = new ValueDefinition("", "CHx", "V", "F8.3");

    }
  }
}

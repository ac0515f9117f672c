using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace MeldeVex.Core.Forms.DataVisualization
{
    /// <summary>
    /// Graph axis
    /// </summary>
    public class GraphAxis : System.Windows.Forms.DataVisualization.Charting.Axis
    {
        /// <summary>
        /// Editing allowed, logarithmic scaling disallowed and off, and all auto-scale options on
        /// via Reset.
        /// </summary>
        public GraphAxis()
        {
			AllowEdit = true;
            AllowLogarithmic = false;
			Logarithmic = false;
			Reset();
        }

		/// <summary>
		/// Horizontal or vertical values has changed.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Is the axis logarithmic?
		/// </summary>
        public bool Logarithmic { get; set; }

        /// <summary>
        /// Value definition with name and unit
        /// </summary>
		public Data.ValueDefinition ValueDefinition { get; set; }

		/// <summary>
		/// Unit of data presented on axis.
		/// </summary>
		public string Unit
		{
			get
			{
				if (ValueDefinition != null)
					return ValueDefinition.Unit;
				else
					return "";
			}

			set
			{
				// Creates a definition on first assignment so a unit can be set before any
				// definition exists.
				if (ValueDefinition == null)
					ValueDefinition = new Data.ValueDefinition();
				ValueDefinition.Unit = value;
			}
		}

		/// <summary>
		/// Is the axis allowed to log or change values?
		/// </summary>
		public bool AllowEdit { get; set; }

		/// <summary>
		/// Is the axis allowed to be logarithmic?
		/// </summary>
		public bool AllowLogarithmic { get; set; }

		/// <summary>
		/// Is the crossing allowed to deviate from upper and lower limit?
		/// </summary>
		public bool AllowCrossing { get; set; }

		/// <summary>
		/// Auto scale linear maximum value.
		/// </summary>
		public bool AutoScaleLinearMaximum { get; set; }

		/// <summary>
		/// Auto scale linear minimum value.
		/// </summary>
		public bool AutoScaleLinearMinimum { get; set; }

		/// <summary>
		/// Linear minimum value.
		/// </summary>
        public double LinearMinimum { get; set; }

		/// <summary>
		/// Linear maximum value.
		/// </summary>
		public double LinearMaximum { get; set; }

		/// <summary>
		/// Auto scale logarithmic minimum value.
		/// </summary>
		public bool AutoScaleLogMinimum { get; set; }

		/// <summary>
		/// Auto scale logarithmic maximum value.
		/// </summary>
		public bool AutoScaleLogMaximum { get; set; }

		/// <summary>
		/// Logarithmic minimum value.
		/// </summary>
		private double _LogMinimum;
        public double LogMinimum
        {
            get { return (_LogMinimum); }
            set { _LogMinimum = value; }
        }

		/// <summary>
		/// Logarithmic maximum value.
		/// </summary>
		private double _LogMaximum;
		public double LogMaximum
        {
            get { return (_LogMaximum); }
            set { _LogMaximum = value; }
        }

        public bool AutoScaleCrossing { get; set; }

        public bool AutoScaleMajorGrid { get; set; }

        /// <summary>
        /// Restores automatic scaling; log limits start at 1 because a logarithmic axis cannot
        /// include zero.
        /// </summary>
        public void Reset()
        {
			Logarithmic = false;
			AutoScaleLinearMaximum = true;
			AutoScaleLinearMinimum = true;
            AutoScaleLogMaximum = true;
            AutoScaleLogMinimum = true;
            AutoScaleCrossing = true;
            AutoScaleMajorGrid = true;
            LogMinimum = 1;
            LogMaximum = 1;
			LinearMaximum = 0;
			LinearMinimum = 0;
        }

		/// <summary>
		/// Raised only when called; setting the axis properties does not raise it on its own.
		/// </summary>
		public void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}
    }
}

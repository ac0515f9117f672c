/*
 * Holds one logger record of raw readings for two probes and derives per-probe current densities,
 * a resistance figure and a D value from each probe's Area, RR, RC and D. A missing probe makes
 * its area and constants NaN, which carries through to the derived values.
 */
using System;

namespace MeldeVex.Core.IO
{
	public class ICLLoggerData
	{
		#region Private declarations
		Probe _Probe0;
		Probe _Probe1;
		#endregion

		#region Public declarations
		public double Uac0;
		public double Iac0;
		public double Rc0;
		public double Rr0;
		public double Idc0;
		public double Udc0;

		public double Uac1;
		public double Iac1;
		public double Rc1;
		public double Rr1;
		public double Idc1;
		public double Udc1;

		public double Vdc;

		public ushort Status;

		public DateTime TimeStamp;
		#endregion

		#region Private functions
		private double Area0
		{
			get {return _Probe0!=null ? this._Probe0.Area * 10 : double.NaN; }
		}

		private double Area1
		{
			get {return _Probe1!=null ? this._Probe1.Area * 10 : double.NaN; }
		}

		private double RR0
		{
			get { return _Probe0!=null ? _Probe0.RR : double.NaN; }
		}

		private double RR1
		{
			get { return _Probe1!=null ? _Probe1.RR : double.NaN; }

		}

		private double RC0
		{
			get { return _Probe0!=null ? this._Probe0.RC : double.NaN; }
		}

		private double RC1
		{
			get { return _Probe1!=null ? this._Probe1.RC : double.NaN; }
		}

		private double PD0
		{
			get
			{
				if (this._Probe0 != null)
					return this._Probe0.D;
				else
					return double.NaN;
			}
		}

		private double PD1
		{
			get
			{
				if (this._Probe1 != null)
					return this._Probe1.D;
				else
					return double.NaN;
			}
		}
		#endregion
		#region Constructors
		public ICLLoggerData (Probe probe0, Probe probe1)
		{
			this._Probe0 = probe0;
			this._Probe1 = probe1;
		}
		#endregion
		#region Probe 0 properties

		/// <summary>
		/// Readings of 999.999 or more give NaN; otherwise the current is divided by the probe area
		/// times 10.
		/// </summary>
		public double Jac0
		{
			get { return Iac0 < 999.999 ? Iac0 / Area0 : double.NaN;}
		}

		public double Jdc0
		{
			get { return Idc0 < 999.999 ? Idc0 / Area0 : double.NaN;}
		}

		/// <summary>
		/// Area0 is the probe area times 10, so this equals Uac0 / Iac0 times the probe area; e.g.
		/// 2 / 0.5 with area 3 gives 12.
		/// </summary>
		public double Rs0
		{
			get { return Uac0 / Iac0 * Area0 / 10; }
		}

		/// <summary>
		/// Scales the probe's D by RC/RR and by Rr0/Rc0; e.g. RC 2, RR 1, Rr0 3, Rc0 6 and D 0.5
		/// give 2 * 0.5 * 0.5 = 0.5. Probe constants under their thresholds give 0. With a null
		/// probe the NaN comparisons are false and the result is NaN.
		/// </summary>
		public double D0
		{
			get
			{
				double d;
				if ((this.RR0 < 1e-6) || (this.RC0 < 1e-3))
					d = 0;
				else if (double.IsNaN (this.Rr0) || double.IsNaN (this.Rc0))
					d = double.NaN;
				else
					d = this.RC0/this.RR0 * (this.Rr0/this.Rc0) * this.PD0;
				return d;
			}
		}
		#endregion

		#region Probe 1 properties

		/// <summary>
		/// Probe 1 members follow the same rules as probe 0.
		/// </summary>
		public double Jac1
		{
			get { return Iac1 < 999.999 ? Iac1  / Area1 : double.NaN;}
		}

		public double Jdc1
		{
			get { return Idc1 < 999.999 ? Idc1 / Area1 : double.NaN;}
		}

		public double Rs1
		{
			get { return Uac1 / Iac1 * Area1 / 10; }
		}

		public double D1
		{
			get
			{
				double d;
				if ((this.RR1 < 1e-6) || (this.RC1 < 1e-3))
					d = 0;
				else if (double.IsNaN (this.Rr1) || double.IsNaN (this.Rc1))
					d = double.NaN;
				else
					d = this.RC1/this.RR1 * (this.Rr1/this.Rc1) * this.PD1;
				return d;
			}
		}
		#endregion
	}
}

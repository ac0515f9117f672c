/*
 * Holds one logger record for two probes and derives current densities, a resistance figure and a
 * D value per probe. Conversions go through value definitions, so results use the units of the
 * shared MLDValueDefinitionSet. Rr and Rc sit behind properties that read an unset zero as NaN,
 * and a missing probe makes its area and constants NaN.
 */
using System;
using MeldeVex.Core.Data;

namespace MeldeVex.Core.IO
{
    public class MLDLoggerData
	{
		#region Private declarations
		private Probe _Probe0;
		private Probe _Probe1;

		private double _Rr0;
		private double _Rc0;
		private double _Rr1;
		private double _Rc1;
		#endregion

		#region Public declarations
		public double Uac0;
		public double Iac0;
		public double Idc0;
		public double Udc0;

		public double Uac1;
		public double Iac1;
		public double Idc1;
		public double Udc1;

		public double Vdc;

		public ushort Status;

		public DateTime TimeStamp;
		#endregion

		#region Private functions
		/// <summary>
		/// Instance of runtime value definition set
		/// </summary>
		private MLDValueDefinitionSet MLDvds
		{
			// Fetched from the set's Instance on every use rather than stored.
			get { return MLDValueDefinitionSet.Instance; }
		}

		/// <summary>
		/// Describes the probe area in cm2 and is used only for its ToSI conversion.
		/// </summary>
		ValueDefinition AreaVd = new ValueDefinition("", "", "cm2", "F8.3", -4, "", "");
		private double Area0
		{
			get 
			{
				if (_Probe0 != null)
					return AreaVd.ToSI(_Probe0.Area);
				else
					return double.NaN;
			}
		}

		private double Area1
		{
			get
			{
				if (_Probe1 != null)
					return AreaVd.ToSI(_Probe1.Area);
				else
					return double.NaN;
			}
		}

		private double RR0
		{
			get
			{
				if (this._Probe0 != null)
					return this._Probe0.RR;
				else
					return double.NaN;
			}
		}

		private double RR1
		{
			get
			{
				if (this._Probe1 != null)
					return this._Probe1.RR;
				else
					return double.NaN;
			}
		}

		private double RC0
		{
			get
			{
				if (this._Probe0 != null)
					return this._Probe0.RC;
				else
					return double.NaN;
			}
		}

		private double RC1
		{
			get
			{
				if (this._Probe1 != null)
					return this._Probe1.RC;
				else
					return double.NaN;
			}
		}

		private double PD0
		{
			get
			{
				if (this._Probe0 != null)
					return _Probe0.D;
				else
					return double.NaN;
			}
		}

		private double PD1
		{
			get
			{
				if (this._Probe1 != null)
					return _Probe1.D;
				else
					return double.NaN;
			}
		}
		#endregion
		#region Constructors
		public MLDLoggerData (Probe probe0, Probe probe1)
		{
			this._Probe0 = probe0;
			this._Probe1 = probe1;
		}
		#endregion

		#region Probe 0 properties
		/// <summary>
		/// Zero, including the default before any set, reads as NaN, so D0 treats it as missing.
		/// </summary>
		public double Rc0
		{
			get 
			{
				if (this._Rc0 != 0.0)
					return this._Rc0;
				else
					return double.NaN;}
			set {this._Rc0 = value;}
		}

		public double Rr0
		{
			get 
			{ 
				if (this._Rr0 != 0.0)
					return this._Rr0;
				else
					return double.NaN;
			}
			set { this._Rr0 = value; }
		}

		/// <summary>
		/// Converts the current to SI, divides by the SI area, and converts the density back to the
		/// JAC unit; readings of 999.999 or more give NaN.
		/// </summary>
		public double Jac0
		{
			get { return Iac0 < 999.999 ?  MLDvds.JAC.FromSI (MLDvds.IAC.ToSI (Iac0) / Area0) : double.NaN; }
		}

		public double Jdc0
		{
			get { return Idc0 < 999.999 ?  MLDvds.JDC.FromSI (MLDvds.IDC.ToSI (Idc0) / Area0) : double.NaN; }
		}

		/// <summary>
		/// Divides the voltage by the density, so it is NaN whenever Jac0 is, including for a
		/// missing probe.
		/// </summary>
		public double Rs0
		{
			get { return Uac0/this.Jac0; }
		}

		/// <summary>
		/// NaN when the probe is missing, checked first so Rmax is never read from null. Also NaN
		/// when RR or RC is below 1e-6, when Rr0 or Rc0 is unset, or when either reaches a set
		/// Rmax. Otherwise the probe D is scaled by RC/RR and Rr0/Rc0; e.g. RC 2, RR 1, Rr0 3, Rc0
		/// 6 and D 0.5 give 0.5.
		/// </summary>
		public double D0
		{
			get
			{
				if (this._Probe0 == null || (this.RR0 < 1e-06) || (this.RC0 < 1e-06) || double.IsNaN (this.Rr0) || double.IsNaN (this.Rc0) ||
                    ((!double.IsNaN(_Probe0.Rmax)) && ((this.Rr0 >= this._Probe0.Rmax) || (this.Rc0 >= this._Probe0.Rmax))) ||
					this.Rc0 == 0)
					return double.NaN;
				return this.RC0/this.RR0 * (this.Rr0/this.Rc0) * this.PD0;
			}
		}
		#endregion

		#region Probe 1 properties
		/// <summary>
		/// Probe 1 members follow the same rules as probe 0.
		/// </summary>
		public double Rc1
		{
			get 
			{
				if (this._Rc1 != 0.0)
					return this._Rc1;
				else
					return double.NaN;
			}
			set { this._Rc1 = value; }
		}

		public double Rr1
		{
			get 
			{ 
				if (this._Rr1 != 0.0)
					return this._Rr1;
				else
					return double.NaN;
			}
			set { this._Rr1 = value; }
		}

		public double Jac1
		{
			get { return Iac1 < 999.999 ?  MLDvds.JAC.FromSI (MLDvds.IAC.ToSI (Iac1) / Area1) : double.NaN; }
		}

		public double Jdc1
		{
			get { return Idc1 < 999.999 ?  MLDvds.JDC.FromSI (MLDvds.IDC.ToSI (Idc1) / Area1) : double.NaN; }
		}

		public double Rs1
		{
			get { return this.Uac1/this.Jac1; }
		}

		public double D1
		{
			get
			{
                if (this._Probe1 == null || (this.RR1 < 1e-06) || (this.RC1 < 1e-06) || double.IsNaN(this.Rr1) || double.IsNaN(this.Rc1) ||
                    ((!double.IsNaN(_Probe1.Rmax)) && ((this.Rr1 >= this._Probe1.Rmax) || (this.Rc1 >= this._Probe1.Rmax))) ||
                    this.Rc1 == 0)
					return double.NaN;
				return this.RC1/this.RR1 * (this.Rr1/this.Rc1) * this.PD1;
			}
		}
		#endregion
	}
}

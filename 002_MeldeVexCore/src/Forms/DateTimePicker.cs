/*
 * Date picker that shows the current culture's short date and short time, and that turns a pick of
 * today into the current date and time while its calendar is dropped down.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
	public class DateTimePicker : System.Windows.Forms.DateTimePicker
	{
		bool dateValueTimeIsDroppedDown = false;

		private System.ComponentModel.IContainer components;

		public DateTimePicker() : base ()
		{
			InitializeComponent();
			CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + Application.CurrentCulture.DateTimeFormat.ShortTimePattern;
			Format = DateTimePickerFormat.Custom;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}

		protected override void OnValueChanged(EventArgs eventargs)
		{
			// The flag is cleared around the assignment so the nested OnValueChanged it triggers
			// does not set the value again. Dates other than today keep their existing time.
			if (dateValueTimeIsDroppedDown)
			{
				DateTime dt = Value;
				if (dt.Date == System.DateTime.Now.Date)
				{
					dateValueTimeIsDroppedDown = false;
					Value = DateTime.Now;
					dateValueTimeIsDroppedDown = true;
				}
			}

			base.OnValueChanged(eventargs);
		}

		protected override void OnCloseUp(EventArgs eventargs)
		{
			dateValueTimeIsDroppedDown = false;
			base.OnCloseUp(eventargs);		
		}

		protected override void OnDropDown(EventArgs eventargs)
		{
			dateValueTimeIsDroppedDown = true;
			base.OnDropDown(eventargs);		
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}

/*
 * Holds a snapshot of one FDP instrument's details for display in a property grid. The constructor
 * takes the device type, full version text and port, and derives the short version and firmware
 * date from the version text. The component-model attributes decide which properties the grid
 * shows, their labels and categories, and whether they can be edited there. The properties marked
 * Browsable(false) keep measurement settings in code without showing them in the grid.
 */
using System;
using System.ComponentModel;
using MeldeVex.FDP.Driver;

namespace MeldeVex.FDP.Data
{
	/// <summary>
	/// Used to "copy" properties from an FDP instrument to GUI property grids
	/// </summary>
	public class FDPProperties
	{
		public FDPProperties(string type, string fullVersion, string port)
		{
			this.Type = type;
			this.FullVersion = fullVersion;
			this.Port = port;
			// Version is the third space-separated word, e.g. "a b 1.2 x" gives "1.2". An empty
			// string gives "", a non-empty string with fewer than three words throws
			// IndexOutOfRangeException, and a null string throws at Length.
			this.Version = (fullVersion.Length == 0) ? "" : fullVersion.Split(' ')[2];

			// Stays "-" until a caller sets a real serial number.
			this.SerialNumber = "-";

			// The date is the text after the version and one following character, up to the next
			// double quote; e.g. version 1.2 followed by "x 2015" gives 2015 when the quote ends
			// there. Strings under four characters, or ending with the version, give an empty date.
			this.FWDate = (fullVersion.Length < 4) ? "" : fullVersion.Substring(Math.Min(fullVersion.Length, fullVersion.IndexOf(Version) + Version.Length + 1)).Split('"')[0];

			// Nothing here sets Connected to true; callers must update it.
			Connected = false;
		}


		/// <summary>
		/// Has no attributes, so the grid shows it as an editable entry under its default category.
		/// </summary>
		public bool Connected { get; set; }


		/// <summary>
		/// ReadOnly(true) only stops editing in the grid; code can still set the value.
		/// </summary>
		[ReadOnly(true)]
		[Description("Firmware release date")]
		[DisplayName("FW Date")]
		[Category("Device")]
		public string FWDate { get; set; }


		/// <summary>
		/// DefaultValue does not initialise the property, so FileName starts as null and Ready as
		/// false. Both are virtual so subclasses can override them.
		/// </summary>
		[Browsable(false)]
		[DefaultValue("")]
		public virtual string FileName { get; set; }

		[Browsable(false)]
		[DefaultValue(false)]
		public virtual bool Ready { get; set; }

		[ReadOnly(true)]
		[Description("Type of attached device")]
		[DisplayName("Device type")]
		[Category("Device")]
		public string Type { get; set; }


		[Description("Firmware version in attached device")]
		[Category("Device")]
		[ReadOnly(true)]
		[DisplayName("FW Version")]
		public string Version { get; set; }


		[Browsable(false)]
		[Description("Complete firmware version in attached device")]
		public string FullVersion { get; set; }


		[ReadOnly(true)]
		[Description("Serial communication port device is attached to")]
		[DisplayName("Port")]
		[Category("Device")]
		public string Port { get; set; }


		/// <summary>
		/// SampleRate and Ch1InputRange have the float types that GetConfiguration returns.
		/// </summary>
		[Browsable(false)]
		public float SampleRate { get; set; }

		[Browsable(false)]
		public float Ch1InputRange { get; set; }

		[Browsable(false)]
		public int MeasDuration { get; set; }

		[Browsable(false)]
		public int MeasPause { get; set; }

		[Browsable(false)]
		public StartModeEnum StartMode { get; set; }

		[Browsable(false)]
		public DateTime StartTime { get; set; }

		[Browsable(false)]
		public StopModeEnum StopMode { get; set; }

		[Browsable(false)]
		public DateTime StopTime { get; set; }

		[Browsable(false)]
		public MeasurementIntervalEnum MeasIntervals { get; set; }


		/// <summary>
		/// Has no Category, so the grid lists it in its default miscellaneous group.
		/// </summary>
		[Description("Serial number of connected device")]
		[ReadOnly(true)]
		[DisplayName("Serial number")]
		public string SerialNumber { get; set; }


		/// <summary>
		/// Stored as text, so any units or formatting come from whoever sets it.
		/// </summary>
		[Description("Remaining available memory")]
		[ReadOnly(true)]
		[DisplayName("Free memory")]
		[Category("Measurements")]
		public string AvailableMemory { get; set; }


		[DisplayName("Available sets")]
		[ReadOnly(true)]
		[Description("Number of measurement sets in device")]
		[Category("Measurements")]
		public int MeasurementSets { get; set; }


		[ReadOnly(true)]
		[Description("Number of unread measurement sets in device")]
		[DisplayName("Unread sets")]
		[Category("Measurements")]
		public int UnreadSets { get; set; }


		/// <summary>
		/// Browsable(false) hides it, so its DisplayName and Category have no visible effect.
		/// </summary>
		[DisplayName("Capacity")]
		[Description("Device datalogging capacity")]
		[Browsable(false)]
		[Category("Measurements")]
		[ReadOnly(true)]
		public int MeasCapacity { get; set; }


		[ReadOnly(true)]
		[Description("Current status of device")]
		[DisplayName("Status")]
		[Category("Status")]
		public string Status { get; set; }


		[Description("Name of device location")]
		[ReadOnly(true)]
		[DisplayName("Name")]
		[Category("Location")]
		[Browsable(false)]
		public string Name { get; set; }


		[ReadOnly(true)]
		[Browsable(false)]
		[Description("Description of device location")]
		[DisplayName("Description")]
		[Category("Location")]
		public string Description { get; set; }

		/// <summary>
		/// Stored as a string, so it can hold either a date or text such as "Not calibrated".
		/// </summary>
		[DisplayName("Calibration")]
		[ReadOnly(true)]
		[Description("Date of latest calibration")]
		[Category("Measurements")]
		public string Calibration { get; set; }

		[Description("Voltage of connected power source")]
		[Category("Status")]
		[ReadOnly(true)]
		[DisplayName("Power")]
		public string Power { get; set; }
	}
}

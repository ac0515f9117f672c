/*
 * Binding that pushes source changes to the control as soon as a property changes, writes control
 * edits back on validation, and formats shown values with the given format string.
 */
using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
	[Obsolete ("To be removed")]
	public class BindingWithFormat : Binding
	{
		public BindingWithFormat(string propertyName, object dataSource, string dataMember, string format) : base (propertyName, dataSource, dataMember)
		{
			ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
			DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			FormatString = format;
			FormattingEnabled = true;
		}
	}
}

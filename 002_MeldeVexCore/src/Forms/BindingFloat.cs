/*
 * Binding that applies the given format string and refreshes the control whenever the source
 * property changes. Control edits are written back only when the control validates.
 */
using System;
using System.Windows.Forms;

#region BINDING OVERLOADS

namespace MeldeVex.Core.Forms
{
    [Obsolete("To be removed", false)]
    public class BindingFloat : Binding
    {
        public BindingFloat(string propertyName, object dataSource, string dataMember, string format)
            : base(propertyName, dataSource, dataMember)
        {
            this.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
            this.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
            this.FormatString = format;
            this.FormattingEnabled = true;
        }
    }
}
#endregion

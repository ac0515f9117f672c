using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
    /// <summary>
    /// User control base; with FontOverride set it keeps its own font when a BaseForm loads.
    /// </summary>
    public class BaseControl : UserControl
    {
        public bool FontOverride { get; set; }
    }
}

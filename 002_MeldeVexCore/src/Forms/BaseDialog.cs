using System;

namespace MeldeVex.Core.Forms
{
    /// <summary>
    /// Base of the library's dialogs.
    /// </summary>
    public class BaseDialog : BaseForm
    {
    }
}

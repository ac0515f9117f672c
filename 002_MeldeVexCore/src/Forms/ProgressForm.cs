/*
 * Declares the callback signatures used to report progress: bar style, an integer amount, text, a
 * flag and a final dialog result.
 */
using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
	/// <summary>
	/// Progress reporting delegates.
	/// </summary>
    public delegate void ProgressBarStyleDelegate(ProgressBarStyle style);
    public delegate void ProgressDelegate(int progress);
    public delegate void TextDelegate(string text);
    public delegate void BoolDelegate(bool value);
    public delegate void DoneDelegate(DialogResult result);
}

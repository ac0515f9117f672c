/*
 * Gives every derived window one shared font, picked once per process: Tahoma 9 pt on Windows NT
 * major version 5, otherwise the system message box font. The constructor sets it on the form, and
 * loading then pushes it down to small child controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
    public class BaseForm : Form
    {
        private const float StandardFontSize = 9.0f; // From Microsoft Sizing Guidelines: http://msdn2.microsoft.com/en-us/library/aa511279.aspx
        /// <summary>
        /// Initialised once, when the type is first used, so all forms share this one Font object.
        /// </summary>
        public static Font FormFont = _BestFont;

        private static Font _BestFont
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5)
                {   // Windows XP: Use IE, Media player and Windows Explorer font.
                    return new Font("Tahoma", StandardFontSize);
                }
                else
                {
                    return SystemFonts.MessageBoxFont;
                }
            }
        }

        public BaseForm()
        {
            // Keeps the style the form already has while taking the family and size from FormFont.
            Font = new Font(FormFont, Font.Style);
        }

        private void SetFontRecursive(Font font, Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (!(c is BaseControl) || !((BaseControl)c).FontOverride)
                {
                    // Controls above 9 pt and rich text boxes keep their font, and their children
                    // are not visited either.
                    if (c.Font.SizeInPoints <= StandardFontSize && !(c is RichTextBox))
                    {
                        c.Font = new Font(Font, c.Font.Style);

                        if (c.Controls.Count > 0)
                        {
                            SetFontRecursive(font, c);
                        }
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad so Load handlers already see the final fonts.
            SetFontRecursive(Font, this);
            base.OnLoad(e);
        }
    } // class BaseForm
} // namespace MeldeVex.Core.Forms

using System;
using System.Windows.Forms;
using System.Linq;

namespace MeldeVex.Core.GUI
{
    /// <summary>
    /// A RichTextBox with protection against loss of RTF formatting
    /// </summary>
    public class ExtRichTextBox : RichTextBox
    {
        public ExtRichTextBox()
        {
        }

        /// <summary>
        /// Bold style flag for AddFormattedText
        /// </summary>        
        public const string Bold = @"\b";
        /// <summary>
        /// Italic style flag for AddFormattedText
        /// </summary>  
        public const string Italic = @"\i";
        /// <summary>
        /// Blue color style flag for AddFormattedText
        /// </summary>  
        public const string Blue = @"\cf1";
        /// <summary>
        /// Green color style flag for AddFormattedText
        /// </summary>  
        public const string Green = @"\cf2";

        /// <summary>
        /// Cached formatted RTF text
        /// </summary>
        private string _RTF;

        /// <summary>
        /// Last committed, formatted RTF text
        /// </summary>
        private string _FormattedRTF;

        /// <summary>
        /// Append formatted text
        /// </summary>
        /// <param name="text">Text to append</param>
        public void AddFormattedText(string text)
        {
            AddFormattedText(text, null);
        }

        /// <summary>
        /// Append formatted text
        /// </summary>
        /// <param name="text">Text to append</param>
        /// <param name="style">Style such as bold, italic, blue, or green</param>
        public void AddFormattedText(string text, string style)
        {
            // Backslashes and braces are escaped so they show as text, not as RTF.
            text = text.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
            // Text without a newline is kept whole. Otherwise each line but the last ends in
            // \par: "a\nb" gives "a\par b".
            var plainText = text.Contains('\n') ? "" : text;
            var rtf = _RTF;

            var lines = text.Split('\n');
            int i;
            for (i = 0; i < lines.Count() - 1; i++)
            {
                plainText = plainText + lines[i] + @"\par ";
            }
            if (text.Contains('\n'))
                plainText = plainText + lines[i];

            bool needsConvert = true;
            while (needsConvert)
            {
                needsConvert = false;
                for (int j = 0; j < plainText.Length; j++)
                {
                    if (plainText[j] > 255)
                    {
                        string str = plainText.Substring(0, j);
                        // With \uc1 in the header, readers skip the '?' fallback after \uN.
                        str = str + @"\u" + (int)plainText[j] + "?";
                        str = str + plainText.Substring(j + 1);
                        plainText = str;
                        needsConvert = true;
                        break;
                    }
                }
            }
            if (style == null || style == "")
            {
                rtf = rtf + plainText;
            }
            else
            {
                // A style such as @"\b\cf1" is split on backslashes; the first part is empty, so
                // the loop starts at 1.
                var styleParts = style.Split('\\');
                // The space ends the control word so that the text does not merge with it.
                rtf = rtf + style + " " + plainText;
                for (int j = 1; j < styleParts.Count(); j++)
                {
                    // Any colour part is closed with \cf0, which resets to the default colour.
                    // Other flags are closed by appending 0, for example \b becomes \b0.
                    if (styleParts[j].Contains("cf")) styleParts[j] = "cf";
                    rtf = rtf + @"\" + styleParts[j] + "0 ";
                }
            }
            _RTF = rtf;
        }

        /// <summary>
        /// Resets all text in the text box. Also clears the RTF text.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            // Only the pending text is reset; the last committed text stays available for
            // LoadFormattedText.
            _RTF = "";
        }

        /// <summary>
        /// Resets formatted RTF text
        /// </summary>
        public void ClearFormatted()
        {
            _RTF = "";
        }

        /// <summary>
        /// Commits the RTF valued set by <see cref="AddFormattedText"/>
        /// </summary>
        public void Commit()
        {
            if (!string.IsNullOrEmpty(_RTF))
            {
                // Colour table entry 1 is blue (0,0,255) and entry 2 is green (0,128,0). These
                // match the Blue (\cf1) and Green (\cf2) flags. Entry 0 is the default colour.
                Rtf = @"{\rtf1\ansicpg1252\uc1{\colortbl ;\red0\green0\blue255;\red0\green128\blue0;}" + _RTF + "}";
                _FormattedRTF = _RTF;
                // After commit, new calls to AddFormattedText start an empty document, and the
                // control shows only what was committed.
                _RTF = "";
            }
        }

        /// <summary>
        /// Loads previous formatted text
        /// </summary>
        public void LoadFormattedText()
        {
            // Makes the committed text pending again, so later additions append to it before the
            // next Commit.
            _RTF = _FormattedRTF;
        }
    }
}

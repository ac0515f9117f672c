/*
 * Runs the Windows Forms app with a single main window, kept in a static field so the exception
 * handlers can reach it. Both handlers report the exception as fatal and then end the message loop
 * and the application.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using MeldeVex.Core;
using MeldeVex.FDP;
using MeldeVex.FDP.GUI;

namespace FDP02
{
    public static class Program
    {
        #region Static fields
        /// <summary>
        /// Set in Main before Application.Run starts the loop; Application_ThreadException uses it
        /// to close the window.
        /// </summary>
        public static MainForm Parent;
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main ()
        {
            Application.EnableVisualStyles ();
            Application.SetCompatibleTextRenderingDefault (false);

            // ThreadException receives exceptions from the UI thread's message loop, while
            // UnhandledException receives those from other threads.
            Application.ThreadException += new ThreadExceptionEventHandler (Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler (CurrentDomain_UnhandledException);

            Program.Parent = new MainForm ();
            Application.Run (Program.Parent);
        }

        static void CurrentDomain_UnhandledException (object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                ExceptionHandling.ReportFatalException ((Exception) e.ExceptionObject);
            }
            finally
            {
                // Placed in finally so shutdown still happens if reporting the exception throws.
                Application.ExitThread ();
                Application.Exit ();
            }
        }

        static void Application_ThreadException (object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                ExceptionHandling.ReportFatalException (e.Exception);
            }
            finally
            {
                // Closing the main window ends the driver's threads (MainForm.OnFormClosed),
                // which ExitThread and Exit skip under Mono.
                Program.Parent.Close ();
                Application.ExitThread ();
                Application.Exit ();
            }
        }
    }
}

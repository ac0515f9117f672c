/*
 * Starts one main window on its own single-threaded-apartment thread that runs a message loop, and
 * blocks until the window is shown. Tests call into the window through Run and WaitFor, which
 * marshal work onto that UI thread with Invoke. Find and OpenForm search the control tree and the
 * open forms. The xUnit collection "App" shares this fixture across its test classes, and Dispose
 * closes the window and joins the thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using MeldeVex.FDP.GUI;
using Xunit;

namespace FDP02.Tests
{
    /// <summary>
    /// One main window for the GUI tests, run on its own UI thread as the program runs it; the
    /// driver behind it is a singleton, so a process has only one.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private readonly Thread _Thread;

        public MainForm Form { get; private set; }

        public AppFixture()
        {
            // Set from the Shown handler on the UI thread, so the constructor returns only after
            // the window exists and is displayed; after 30 seconds the assert fails the fixture
            // instead of hanging.
            ManualResetEvent shown = new ManualResetEvent(false);
            _Thread = new Thread(delegate ()
            {
                Form = new MainForm();
                Form.Shown += delegate { shown.Set(); };
                Application.Run(Form);
            });
            _Thread.SetApartmentState(ApartmentState.STA);
            _Thread.IsBackground = true;
            _Thread.Start();
            Assert.True(shown.WaitOne(30000));
        }

        public T Run<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        public void Run(Action action)
        {
            Form.Invoke(action);
        }

        /// <summary>
        /// Waits until the condition, checked on the UI thread, holds.
        /// </summary>
        public void WaitFor(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // Each check runs on the UI thread; the loop polls every 100 ms and fails once the
            // deadline passes.
            while (!Run(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                // Depth-first search: a matching T is taken, otherwise its children are searched,
                // and the first hit ends the loop.
                T found = c is T && (match == null || match((T)c)) ? (T)c : Find<T>(c, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault();
        }

        public static Form OpenForm(string text)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == text);
        }

        public void Dispose()
        {
            Run(delegate { Form.Close(); });
            _Thread.Join(15000);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}

/*
 * Keeps the application to a single running instance by claiming a named mutex at startup. A
 * second launch brings the running copies' windows forward and shuts itself down instead of
 * starting. The static constructor hooks assembly resolution before any instance code runs. OnExit
 * gives the mutex back only when this process took it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Threading;
using System.Runtime.InteropServices;
using DiagnosticTool;

namespace FeedbackApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static string appName = "FeedbackApp";
        private bool isNewInstance;
        /// <summary>
        /// The mutex is created without an owner, so ownership comes only from the WaitOne in
        /// OnStartup.
        /// </summary>
        private static readonly Mutex appMutex = new Mutex(false, appName);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        static App()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(DLLResolver.Resolver);
        }


        protected override void OnStartup(StartupEventArgs e)
        {
            // A zero timeout makes this a test, not a wait: true when this process gets the mutex,
            // false at once while another instance holds it.
            isNewInstance = appMutex.WaitOne(TimeSpan.Zero, true);
            if (!isNewInstance)
            {
                var runningProcesses = Process.GetProcessesByName(appName);
                foreach (var process in runningProcesses)
                {
                    SetForegroundWindow(process.MainWindowHandle);
                }
                //As it is a another instance, we currently don't want to show a new window. Hence shuting down the same.
                App.Current.Shutdown();
                // Returning here skips base.OnStartup, so the Startup event is never raised for
                // this instance.
                return;
            }

            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // ReleaseMutex throws when called by a thread that does not own the mutex, so this
            // flag guards it.
            if (isNewInstance)
            {
                appMutex.ReleaseMutex();
                appMutex.Dispose();
            }
            base.OnExit(e);
        }
    }
}

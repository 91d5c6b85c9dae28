/*
 * Lets only one instance of the app run by using a named system mutex. The first instance creates
 * the main window and shows it, or starts it hidden in the tray when "-hide" is among the
 * arguments. A later instance shows a warning and exits at once.
 */
using System;
using System.Windows;
using System.Threading;

namespace GalvoRa
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Every instance uses this name, so it is what ties them together.
        /// </summary>
        private const string MutexName = "MUTEX-4A657375732050617373776F72642034";
        /// <summary>
        /// The static field keeps the owned mutex referenced for the whole life of the process.
        /// </summary>
        private static Mutex mutex;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (IsSingleInstance())
            {
                MainWindow mw = new MainWindow();
                // "-hide" is found in any argument position.
                if (Array.IndexOf(e.Args, "-hide") >= 0) mw.HideWindow();
                else mw.Show();
            }
            else
            {
                MessageBox.Show("App is launch!", "Warning", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, MessageBoxOptions.ServiceNotification);
                Environment.Exit(0);
            }
        }
        private static bool IsSingleInstance()
        {
            try
            {
                // OpenExisting succeeds when another instance already made the mutex, so the
                // method returns false. It throws when none exists, and the catch then creates and
                // owns the mutex and returns true.
                Mutex.OpenExisting(MutexName);
            }
            catch
            {
                mutex = new Mutex(true, MutexName);
                return true;
            }
            return false;
        }
    }
}

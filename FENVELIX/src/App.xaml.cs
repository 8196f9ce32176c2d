/*
 * Handles exceptions that escape the WPF dispatcher by marking one COM error code as handled and
 * writing the message and stack trace of every exception to the console, including suppressed
 * ones.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace FENVELIX
{
    public partial class App : Application
    {
        /// <summary>
        /// Any other exception leaves Handled unset, so WPF's default unhandled-exception behavior
        /// still follows the console output.
        /// </summary>
        private void Application_DispatcherUnhandledException(
            object sender,
            DispatcherUnhandledExceptionEventArgs e)
        {
            // Check if we have a COM Exception
            var win32 = e.Exception as COMException;

            // Hide that filthy thing
            if (win32 != null && win32.ErrorCode == -2147221040)
                e.Handled = true;

            // Write a message
            Console.WriteLine("Message");
            Console.WriteLine("{0}", e.Exception.Message);
            Console.WriteLine("StackTrace");
            Console.WriteLine("{0}", e.Exception.StackTrace);
        }
    }
}

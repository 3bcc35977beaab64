/*
 * Holds the logging switch and writes the latest activity message to the main window's status
 * label, posting the update to the UI thread without waiting for it.
 */
using System;
using System.Collections.Concurrent;

namespace Proxy_Checker
{
    public static class Logger
    {
        public static BlockingCollection<LoggerEntry> ActivityLogList = new BlockingCollection<LoggerEntry>();
        public static bool LoggerOn = true;
        public static DateTime LastUpdate = DateTime.UtcNow;

        public static void AddToActivityLog(string MessageToAddToLog)
        {

            // When LoggerOn is false, the message is dropped entirely.
            if (!Logger.LoggerOn)
            {
                return;
            }

            // BeginInvoke queues the label update and returns at once, so worker threads that call
            // this are not blocked.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MainWindow MainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                MainWindow.CurrentActivityLabel.Content = "Current activity: " + MessageToAddToLog;
            }));
        }
    }

    public class LoggerEntry
    {
        public string EventTime { get; set; }
        public string EventMessage { get; set; }
    }
}

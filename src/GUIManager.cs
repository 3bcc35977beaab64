/*
 * Shared counters and UI updates for a proxy check run, called from worker threads.
 * DisableGUIForCheck locks the controls and clears the results grid at the start of a run.
 * AddResultToDataGrid records each finished proxy, and EnableGUIForCheck unlocks the controls at
 * the end. The counters are static and are not reset here, and the caller must set
 * TotalProxiesToCheck before results arrive for the progress bar to mean anything.
 */
using System;

namespace Proxy_Checker
{
    public static class GUIManager
    {
        /// <summary>
        /// Guards the counters and serializes grid updates, so concurrent results get distinct row
        /// IDs.
        /// </summary>
        public static object LockObject = new object();
        public static int ProxiesChecked = 0;
        public static int FailedProxies = 0;
        public static int WorkingProxies = 0;
        public static int TotalProxiesToCheck = 0;

        public static void AddResultToDataGrid(MainWindow MainWindow, string Proxy, string PassOrFail, System.Diagnostics.Stopwatch Timer)
        {
            // Stops the per-proxy stopwatch and rounds its time to two decimals, so 1.23456
            // seconds becomes "1.23".
            Timer.Stop();
            TimeSpan elapsed = Timer.Elapsed;
            string Seconds = Math.Round(elapsed.TotalSeconds, 2).ToString();

            lock (LockObject)
            {
                ProxiesChecked++;

                // Only the exact strings "Fail" and "Pass" change a tally; any other value still
                // counts as checked.
                if (PassOrFail == "Fail")
                {
                    FailedProxies++;
                }

                if (PassOrFail == "Pass")
                {
                    WorkingProxies++;
                }

                // Invoke runs the update on the UI thread and waits for it while the lock is still
                // held, which keeps the displayed counts and row IDs in step.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ProxiesCheckedLabel.Content = "Proxies checked: " + ProxiesChecked;
                    MainWindow.FailedProxiesLabel.Content = "Failed proxies: " + FailedProxies;
                    MainWindow.WorkingProxiesLabel.Content = "Working proxies: " + WorkingProxies;

                    // IDs follow the grid's row count, so they start at 1 after DisableGUIForCheck
                    // has cleared the grid.
                    int ID = MainWindow.ProxyResultsGrid.Items.Count + 1;
                    MainWindow.ProxyResultsGrid.Items.Add(new ProxyResult() { ID = ID, PassOrFail = PassOrFail, Proxy = Proxy, ConnectionTime = Seconds });
                    MainWindow.ProxyResultsGrid.Items.Refresh();

                    // The cast to double avoids integer division, so 3 of 8 gives 37.5, which
                    // rounds to 38 on the bar. If TotalProxiesToCheck is 0, the division yields
                    // infinity rather than throwing.
                    double ProxyCheckPercentageComplete = (((double)ProxiesChecked / TotalProxiesToCheck) * 100);

                    MainWindow.CheckProgress.Value = Math.Round(ProxyCheckPercentageComplete);
                }));
            }
        }

        public static void DisableGUIForCheck(MainWindow MainWindow)
        {
            // Turns activity logging on so that status messages appear during the run.
            Proxy_Checker.Logger.LoggerOn = true;

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow.StartCheckButton.IsEnabled = false;
                MainWindow.EndCheckButton.IsEnabled = true;
                MainWindow.MainMenu.IsEnabled = false;
                MainWindow.ProxiesToCheckTextBox.IsEnabled = false;
                MainWindow.ConfigCheckButton.IsEnabled = false;
                MainWindow.ProxyResultsGrid.Items.Clear();

            }));
        }

        public static void EnableGUIForCheck(MainWindow MainWindow)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Strips any trailing newline characters from the proxy list box before it is
                // re-enabled.
                MainWindow.ProxiesToCheckTextBox.Text = MainWindow.ProxiesToCheckTextBox.Text.TrimEnd(Environment.NewLine.ToCharArray());
                MainWindow.StartCheckButton.IsEnabled = true;
                MainWindow.EndCheckButton.IsEnabled = false;
                MainWindow.MainMenu.IsEnabled = true;
                MainWindow.ProxiesToCheckTextBox.IsEnabled = true;
                MainWindow.ConfigCheckButton.IsEnabled = true;

            }));
        }
    }
}

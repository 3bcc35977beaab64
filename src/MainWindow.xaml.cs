/*
 * Takes proxies from the text box, one per line, and checks them in parallel on worker threads,
 * judging each by a single GET sent through it. The start handler resets the shared counters under
 * GUIManager.LockObject, runs the check, and re-enables the GUI once the run ends, whether it
 * completed or was stopped. CheckProxy reads the saved settings on each call, so a change made in
 * a dialog applies to the next proxy checked.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace Proxy_Checker
{
    public partial class MainWindow : MetroWindow
    {
        // Set by EndCheckButton; the run then starts no further proxy, and those under way finish.
        private volatile bool CheckStopped = false;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void OptionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new ShowOptions(this);
        }

        private void SubmitBugMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new SubmitBug(this);
        }

        private void ConfigCheckButton_Click(object sender, RoutedEventArgs e)
        {
            ConfigCheckButton.ContextMenu.PlacementTarget = ConfigCheckButton;
            ConfigCheckButton.ContextMenu.IsOpen = true;
        }

        private void BasicHTTPConnectCheckMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new ConfigBasicHTTPConnectCheck(this);
        }

        private void HTMLCheckMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new ConfigHTMLCheck(this);
        }

        private void HTTPResponseCodeCheckMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new ConfigHTTPResponseCodeCheck(this);
        }

        /// <summary>
        /// Checks the non-blank lines in parallel off the UI thread; the handler awaits the run, so
        /// the UI thread never waits on it.
        /// </summary>
        private async void StartCheckButton_Click(object sender, RoutedEventArgs e)
        {
            // Trim also strips the '\r' of CRLF input, and blank lines are then dropped:
            // "a:1\r\n\r\nb:2" gives ["a:1", "b:2"].
            List<string> ProxiesToCheck = ProxiesToCheckTextBox.Text.Split('\n').Select(Line => Line.Trim()).Where(Line => Line.Length > 0).ToList();

            lock (GUIManager.LockObject)
            {
                GUIManager.ProxiesChecked = 0;
                GUIManager.FailedProxies = 0;
                GUIManager.WorkingProxies = 0;
                GUIManager.TotalProxiesToCheck = ProxiesToCheck.Count;
            }

            // Cleared on each start, or a stop from the previous run would end this one at once.
            CheckStopped = false;
            GUIManager.DisableGUIForCheck(this);

            // The await resumes on the UI thread, so EnableGUIForCheck runs only after every
            // started iteration has returned.
            await Task.Run(() => Parallel.ForEach(ProxiesToCheck, (Proxy, LoopState) =>
            {
                // Checked once per proxy before it starts; Stop prevents new iterations but lets
                // those already under way finish.
                if (CheckStopped)
                {
                    LoopState.Stop();
                    return;
                }

                Logger.AddToActivityLog("Checking " + Proxy);
                // Started before CheckProxy, so the timer passed on covers the whole request,
                // including a timeout.
                Stopwatch Timer = Stopwatch.StartNew();
                GUIManager.AddResultToDataGrid(this, Proxy, CheckProxy(Proxy) ? "Pass" : "Fail", Timer);
            }));

            Logger.AddToActivityLog("Check finished");
            GUIManager.EnableGUIForCheck(this);
        }

        private void EndCheckButton_Click(object sender, RoutedEventArgs e)
        {
            CheckStopped = true;
            Logger.LoggerOn = false;
        }

        /// <summary>
        /// Sends one GET through the proxy and judges it by the selected check type. Any exception,
        /// such as a timeout, a refused connection or a bad address, is a fail.
        /// </summary>
        private static bool CheckProxy(string Proxy)
        {
            Properties.Settings Settings = Properties.Settings.Default;

            try
            {
                // WebProxy throws on an address it cannot parse, and the catch below turns that
                // into a fail.
                HttpClientHandler Handler = new HttpClientHandler { Proxy = new WebProxy(Proxy), UseProxy = true };

                // Each proxy gets its own client and handler, and disposing the client also
                // disposes the handler.
                using (HttpClient Client = new HttpClient(Handler))
                {
                    // The setting is in whole seconds, 10 by default.
                    Client.Timeout = TimeSpan.FromSeconds(Settings.ProxyTimeout);

                    // The names must match exactly; any other value, including "Basic HTTP connect
                    // check", takes the default branch.
                    switch (Settings.SelectedCheckType)
                    {
                        case "HTML check":
                            // The synchronous Send blocks only the worker thread that
                            // Parallel.ForEach gave this proxy.
                            HttpResponseMessage HTMLResponse = Client.Send(new HttpRequestMessage(HttpMethod.Get, Settings.FullURLToRequestHTML));
                            // Contains is ordinal and case-sensitive over the whole body; the
                            // default target is "<html".
                            bool HTMLFound = new StreamReader(HTMLResponse.Content.ReadAsStream()).ReadToEnd().Contains(Settings.HTMLToCheckFor);
                            // Any HTMLCheckType other than "Does not contain" is treated as
                            // "Contains".
                            return Settings.HTMLCheckType == "Does not contain" ? !HTMLFound : HTMLFound;

                        case "HTTP response code check":
                            HttpResponseMessage CodeResponse = Client.Send(new HttpRequestMessage(HttpMethod.Get, Settings.FullURLToRequestHTTP));
                            // For example, a 404 reply with "Does not equal" and 200 passes; with
                            // "Equals" it fails.
                            bool CodeMatches = (int)CodeResponse.StatusCode == Settings.HTTPCodeToCheckFor;
                            return Settings.HTTPCodeCheckType == "Does not equal" ? !CodeMatches : CodeMatches;

                        default:
                            // Passes on any status from 200 to 299.
                            return Client.Send(new HttpRequestMessage(HttpMethod.Get, Settings.FullURLToRequestBasic)).IsSuccessStatusCode;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
    }
}

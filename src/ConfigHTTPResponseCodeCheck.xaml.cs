/*
 * Edits the settings for the HTTP response code check. The constructor copies the current settings
 * into the fields and then blocks in a modal dialog. Save checks the URL, the timeout and the
 * expected code in that order, writing each one to the settings as it passes. Only when all three
 * pass does it record the check type, persist the settings and close. If a later check fails, the
 * values already written stay changed in memory even though Save is not called.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Proxy_Checker
{
    public partial class ConfigHTTPResponseCodeCheck : MetroWindow
    {
        public MainWindow _mainWindow;

        /// <summary>
        /// Shows the dialog modally from the constructor; returns after it closes.
        /// </summary>
        public ConfigHTTPResponseCodeCheck(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;

            ProxyTimeoutValue.Text = Properties.Settings.Default.ProxyTimeout.ToString();
            HTTPCodeToCheckFor.Text = Properties.Settings.Default.HTTPCodeToCheckFor.ToString();

            CheckTypeCombobox.Text = Properties.Settings.Default.HTTPCodeCheckType;
            FullURLToRequest.Text = Properties.Settings.Default.FullURLToRequestHTTP;

            // The owner is set before ShowDialog so that CenterOwner can place the dialog over the
            // main window.
            this.Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowDialog();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (FullURLToRequest.Text.Length == 0)
                {
                    new ShowErrors(new List<string> { "Please specify full URL to grab" });
                    return;
                }

                // Prefix test only, case-insensitive, so "https" also passes.
                if (!FullURLToRequest.Text.ToLower().StartsWith("http"))
                {
                    new ShowErrors(new List<string> { "Please specify full URL to grab including http" });
                    return;
                }

                Properties.Settings.Default.FullURLToRequestHTTP = FullURLToRequest.Text;
            }
            catch (Exception)
            {
                new ShowErrors(new List<string> { "Please enter a valid url" });
                return;
            }


            try
            {
                // Both bounds are inclusive. For example, "2" and "60" pass, "1" and "61" show the
                // range error, and "abc" throws a FormatException that lands in the catch.
                if (int.Parse(ProxyTimeoutValue.Text) < 2 || int.Parse(ProxyTimeoutValue.Text) > 60)
                {
                    new ShowErrors(new List<string> { "Timeout must be between 2-60" });
                    return;
                }

                // This is written before the HTTP code is validated, so a rejected code still
                // leaves the new timeout in memory.
                Properties.Settings.Default.ProxyTimeout = int.Parse(ProxyTimeoutValue.Text);
            }
            catch (Exception)
            {
                new ShowErrors(new List<string> { "Please enter a valid timeout in seconds" });
                return;
            }

            try
            {
                // Accepted codes run from 200 to 999 inclusive; non-numeric or overflowing input
                // throws and reaches the catch.
                if(int.Parse(HTTPCodeToCheckFor.Text) < 200 || int.Parse(HTTPCodeToCheckFor.Text) > 999)
                {
                    new ShowErrors(new List<string> { "HTTP code must be between 200-999" });
                    return;
                }

                Properties.Settings.Default.HTTPCodeToCheckFor = int.Parse(HTTPCodeToCheckFor.Text);
            }
            catch (Exception)
            {
                new ShowErrors(new List<string> { "Please enter valid HTTP code to check for" });
                return;
            }

            // The combo text is stored without any check against the list entries.
            Properties.Settings.Default.HTTPCodeCheckType = CheckTypeCombobox.Text;
            // Must match exactly the value used elsewhere to pick the check type.
            Properties.Settings.Default.SelectedCheckType = "HTTP response code check";
            // Save persists every setting, including the three values written earlier in this
            // handler.
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel does not restore values written to memory by an earlier failed Save attempt.
            this.Close();
        }
    }
}

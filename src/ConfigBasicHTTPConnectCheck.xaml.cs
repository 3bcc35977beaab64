/*
 * Modal settings dialog for the basic HTTP connect check. The constructor fills its text boxes
 * from the stored application settings and then blocks in ShowDialog until the window closes.
 * Saving checks the timeout first and then the URL, and stops at the first failure with an error
 * dialog. Only when both pass does it mark this check type as selected and persist the settings;
 * Cancel closes without saving.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Proxy_Checker
{
    public partial class ConfigBasicHTTPConnectCheck : MetroWindow
    {
        public MainWindow _mainWindow;

        public ConfigBasicHTTPConnectCheck(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;

            ProxyTimeoutValue.Text = Properties.Settings.Default.ProxyTimeout.ToString();
            FullURLToRequest.Text = Properties.Settings.Default.FullURLToRequestBasic;

            this.Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog runs inside the constructor, so creating the window with new both shows
            // it and returns only after it has closed.
            this.ShowDialog();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Timeouts outside 2 to 60 seconds are rejected. Non-numeric text makes int.Parse
                // throw and lands in the catch below, so "abc" gets the valid-timeout message
                // while "90" gets the range message.
                if (int.Parse(ProxyTimeoutValue.Text) < 2 || int.Parse(ProxyTimeoutValue.Text) > 60)
                {
                    new ShowErrors(new List<string> { "Timeout must be between 2-60" });
                    return;
                }

                Properties.Settings.Default.ProxyTimeout = int.Parse(ProxyTimeoutValue.Text);
            }
            catch (Exception)
            {
                new ShowErrors(new List<string> { "Please enter a valid timeout in seconds" });
                return;
            }

            try
            {
                if (FullURLToRequest.Text.Length == 0)
                {
                    new ShowErrors(new List<string> { "Please specify full URL to grab" });
                    return;
                }

                if (!FullURLToRequest.Text.ToLower().StartsWith("http"))
                {
                    new ShowErrors(new List<string> { "Please specify full URL to grab including http" });
                    return;
                }

                Properties.Settings.Default.FullURLToRequestBasic = FullURLToRequest.Text;
            }
            catch (Exception)
            {
                new ShowErrors(new List<string> { "Please enter a valid url" });
                return;
            }

            // Save is reached only after both fields have passed, and it records this check type
            // as the active one.
            Properties.Settings.Default.SelectedCheckType = "Basic HTTP connect check";
            Properties.Settings.Default.Save();
            this.Close();
        }
    }
}

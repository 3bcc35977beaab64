/*
 * Modal settings dialog for the HTML check, which adds a match mode and the HTML text to look for
 * to the URL and timeout fields. The constructor loads all four fields from the stored settings
 * and blocks in ShowDialog until the window closes. Saving checks the URL, then the timeout, then
 * the HTML text, and stops at the first failing field with an error dialog. Only when all three
 * pass are the match mode and selected check type set and the settings persisted.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Proxy_Checker
{
    public partial class ConfigHTMLCheck : MetroWindow
    {
        public MainWindow _mainWindow;

        public ConfigHTMLCheck(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;

            CheckTypeCombobox.Text = Properties.Settings.Default.HTMLCheckType;
            HTMLToCheckFor.Text = Properties.Settings.Default.HTMLToCheckFor;
            ProxyTimeoutValue.Text = Properties.Settings.Default.ProxyTimeout.ToString();
            FullURLToRequest.Text = Properties.Settings.Default.FullURLToRequestHTML;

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

                if (!FullURLToRequest.Text.ToLower().StartsWith("http"))
                {
                    new ShowErrors(new List<string> { "Please specify full URL to grab including http" });
                    return;
                }

                Properties.Settings.Default.FullURLToRequestHTML = FullURLToRequest.Text;
            }
            catch (Exception)
            {
                new ShowErrors(new List<string> { "Please enter a valid url" });
                return;
            }

            try
            {
                // The range is the same 2 to 60 seconds as in the other settings dialogs. Text
                // such as "5s" throws in int.Parse and gets the valid-timeout message from the
                // catch.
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
                // Any non-empty text is accepted, including a single space, because the length is
                // taken without trimming.
                if(HTMLToCheckFor.Text.Length == 0)
                {
                    new ShowErrors(new List<string> { "Please enter valid html to check for" });
                    return;
                }

                Properties.Settings.Default.HTMLToCheckFor = HTMLToCheckFor.Text;
            }
            catch (Exception)
            {
                new ShowErrors(new List<string> { "Please enter valid html to check for" });
                return;
            }

            // The match mode is copied from the combobox without any check, and only after every
            // field above has passed.
            Properties.Settings.Default.HTMLCheckType = CheckTypeCombobox.Text;
            Properties.Settings.Default.SelectedCheckType = "HTML check";
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

/*
 * Modal options dialog that edits only the proxy timeout. It loads the timeout from the stored
 * settings and blocks in ShowDialog until the window closes.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Proxy_Checker
{
    public partial class ShowOptions : MetroWindow
    {
        public MainWindow _mainWindow;

        public ShowOptions(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;

            ProxyTimeoutValue.Text = Properties.Settings.Default.ProxyTimeout.ToString();

            this.Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowDialog();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Accepts 2 to 60 inclusive, so "1" gets the range message, while "ten" throws in
                // int.Parse and gets the valid-timeout message.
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

            // Unlike the check configuration dialogs, saving here leaves the selected check type
            // unchanged.
            Properties.Settings.Default.Save();
            this.Close();

        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

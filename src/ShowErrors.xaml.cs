/*
 * Modal error dialog that shows each message on its own line. Creating it with new blocks until
 * the user closes it.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Proxy_Checker
{
    public partial class ShowErrors : MetroWindow
    {        
        public ShowErrors(List<string> ErrorsToShow)
        {
            InitializeComponent();
            ErrorToShowLabel.Text = string.Join(Environment.NewLine, ErrorsToShow);

            // Centering on the main window is only attempted. Any exception here is swallowed, so
            // the dialog still shows, just without an owner.
            try
            {
                this.Owner = Window.GetWindow(Application.Current.MainWindow);
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch
            {

            }

            this.ShowDialog();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

/*
 * Modal bug report dialog that posts its three text fields, tagged with an application name, as
 * form-encoded data to a report endpoint. A failed request or a non-success status shows an error
 * and leaves the dialog open so the user can try again. A successful post shows a thank-you
 * message and closes the dialog.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;

namespace Proxy_Checker
{
    public partial class SubmitBug : MetroWindow
    {
        public object _mainWindow;

        public SubmitBug(object mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;

            // The owner arrives typed as object and is cast with dynamic, so the Window.GetWindow
            // call is bound at run time.
            this.Owner = Window.GetWindow((dynamic)mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowDialog();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private async void SubmitBugClick(object sender, RoutedEventArgs e)
        {
            // The client is disposed when this block ends, which is after the awaited post has
            // completed.
            using (var client = new HttpClient())
            {
                var values = new Dictionary<string, string>
                    {
                        { "ExpectedOutcome", ExpectedOutcome.Text },
                        { "Application", "proxy-checker" },
                        { "DataEntered", DataEntered.Text },
                        { "ActualOutcome", ActualOutcome.Text },
                    };

                var content = new FormUrlEncodedContent(values);
                try
                {
                    var response = await client.PostAsync("http://bugreports.example/submit-bug", content);
                    // Non-success status codes throw here, so they reach the same error message as
                    // network failures.
                    response.EnsureSuccessStatusCode();
                }
                catch (Exception)
                {
                    new ShowErrors(new List<string> { "Could not send the report, please try again later" });
                    return;
                }
            }
            MessageBox.Show("Thanks, I'll take a look!", "Report sent");
            this.Close();
        }
    }
}

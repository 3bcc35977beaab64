/*
 * Intro window that shows a local Intro.html from the application folder in a browser control.
 * When it closes, whether by its button or any other way, the application's main window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Proxy_Checker
{
    public partial class IntroWindow : Window
    {
        public IntroWindow()
        {
            InitializeComponent();
            IntroBrowser.Navigate(new Uri(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Intro.html")));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Show();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

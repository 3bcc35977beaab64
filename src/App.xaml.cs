using System.Windows;

namespace Proxy_Checker
{
    public partial class App : Application
    {
        /// <summary>
        /// The main window is created first but stays hidden; IntroWindow shows it once it closes.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.MainWindow = new MainWindow();
            new IntroWindow().Show();
        }
    }
}

// Stand-in for MahApps.Metro, which the package registry does not serve: MetroWindow is a plain
// Window, and the library's XAML namespace maps to MahApps.Metro.Controls.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}

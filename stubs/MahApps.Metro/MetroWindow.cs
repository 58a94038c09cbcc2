// Stand-in for MahApps.Metro (the Metro-styled WPF window of N2YWindow): a plain WPF Window, since
// n2ywindow.xaml uses no Metro-specific member.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}

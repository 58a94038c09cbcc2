using System;
using System.Windows;

namespace dalrebex
{
    /// <summary>
    /// The window App.xaml starts: it loads the symbol library and hosts DALREBEXControl. The key code
    /// for N2YCore is the first command-line argument; without the right key, or without n2y\n2y.zip,
    /// the library stays empty and the window says so and closes.
    /// </summary>
    public partial class DALREBEXWindow : Window
    {
        private N2YCore n2yCore;

        public DALREBEXWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string[] args = Environment.GetCommandLineArgs();
            n2yCore = new N2YCore(args.Length > 1 ? args[1] : string.Empty);
            if (n2yCore.Nederlands == null)
            {
                MessageBox.Show("De SymbolStix bibliotheek kon niet geladen worden: geen geldige sleutel of geen n2y\\n2y.zip gevonden.",
                    "SymbolStix", MessageBoxButton.OK, MessageBoxImage.Warning);
                Close();
                return;
            }
            ControlHost.Content = new DALREBEXControl(n2yCore);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (n2yCore != null)
                n2yCore.Close();
        }
    }
}

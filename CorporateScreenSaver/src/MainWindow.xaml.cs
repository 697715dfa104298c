/*
 * Code-behind for the main window: the constructor builds the XAML content, Loaded is routed to
 * MainWindow_OnLoaded, and _mode starts at Stretched.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CorporateScreenSaver
{
    public partial class MainWindow
    {
        private DisplayMode _mode = DisplayMode.Stretched;
        
        public MainWindow()
        {
            InitializeComponent();
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}

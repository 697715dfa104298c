/*
 * Shows one Flash movie inside this WPF window. It hosts the ActiveX Flash control through a
 * WindowsFormsHost placed in grid1 with a 50-unit left margin. The context menu is turned off, the
 * start_volume=0 flash variable is passed, and the given media path plays at once.
 */
namespace CorporateScreenSaver
{
    #region Using Directives
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    using AxShockwaveFlashObjects;

    #endregion

    public partial class FlashWindow
    {
        private AxShockwaveFlash _axShockwaveFlash = new AxShockwaveFlash();

        public FlashWindow(string media)
        {
            InitializeComponent();
            var host = new WindowsFormsHost();
            _axShockwaveFlash = new AxShockwaveFlash();
            host.Child = _axShockwaveFlash;
            host.Margin = new Thickness(50, 0, 0, 0);
            // The host goes into the grid before CreateControl, and the control is created before
            // Menu, FlashVars and Movie are set.
            grid1.Children.Add(host);

            _axShockwaveFlash.BeginInit();
            _axShockwaveFlash.CreateControl();

            _axShockwaveFlash.Menu = false;
            _axShockwaveFlash.FlashVars = "start_volume=0";
            _axShockwaveFlash.Movie = media;
            _axShockwaveFlash.Play();
        }
    }
}

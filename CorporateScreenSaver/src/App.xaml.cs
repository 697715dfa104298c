/*
 * Picks what to run from the first command-line argument, following the Windows screen saver
 * switches: "/p" preview, "/s" full-screen run and "/c" settings. An unknown switch, or no
 * argument at all, shows a message box and shuts the application down. For "/s", the DisplayMode
 * from configuration chooses the layout. Primary covers the first screen with a
 * MediaContainerWindow and, when BlankSecondMonitor is set, covers the second with a Blank window.
 * Stretched sizes one window across the combined width of the first two screens.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Rectangle = System.Drawing.Rectangle;
using StartupEventArgs = System.Windows.StartupEventArgs;

namespace CorporateScreenSaver
{
    public partial class App
    {
        /// <summary>
        /// Read when the App instance is constructed, before App_OnStartup runs, so every branch
        /// below sees the same configuration snapshot.
        /// </summary>
        private readonly Data.Xml.ApplicationConfiguration _config = Global.AppConfig();

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            //when no arguments are passed, close program
            if (e.Args.Length > 0)
            {
                // The argument is lower-cased and then prefix-matched, so "/P" and "/p" with
                // trailing characters both take this branch.
                if (e.Args[0].ToLower().StartsWith("/p"))
                {


                    Global.LogDebug("Loading elvoNo with param " + e.Args[0]);

                    // The second argument is parsed as a number and cast to a native handle passed
                    // to the window; "/p 1234" gives handle 1234. A missing or non-numeric second
                    // argument throws here, and nothing in this method catches it.
                    var screen = new MediaContainerWindow(100, 100, (System.IntPtr) long.Parse(e.Args[1]));

                    screen.Show();
                }
                else if (e.Args[0].ToLower().StartsWith("/s"))
                {
                    Global.LogDebug("Loading elvoNo with param " + e.Args[0]);

                    // Only "/s" looks at DisplayMode; the preview and settings branches ignore it.
                    switch (_config.DisplayMode)
                    {
                        case DisplayMode.Primary:


                            //Multiple Monitors
                            for (var i = Screen.AllScreens.GetLowerBound(0);
                                i <= Screen.AllScreens.GetUpperBound(0);
                                i++)
                            {
                                // AllScreens[0] is used as the main screen on every pass. The loop
                                // visits every screen, but only indices 0 and 1 create windows, so
                                // a third monitor is left as it is.
                                Rectangle mainScreen = Screen.AllScreens[0].Bounds;
                                Rectangle workingScreen = Screen.AllScreens[i].Bounds;

                                // The size is passed to the constructor and also set again through
                                // Width and Height, with Left and Top placing the window on the
                                // screen's bounds.
                                if (i == 0)
                                {
                                    //Working Screen
                                    var screen0 = new MediaContainerWindow(mainScreen.Width, mainScreen.Height,
                                        IntPtr.Zero) {
                                            Left = mainScreen.Left,
                                            Top = mainScreen.Top,
                                            Width = mainScreen.Width,
                                            Height = mainScreen.Height,
                                            Topmost = true,
                                            ShowInTaskbar = false,
                                            WindowState = System.Windows.WindowState.Normal
                                        };
                                    screen0.Show();
                                }


                                // The second screen is covered only when it exists and
                                // BlankSecondMonitor is true; otherwise it keeps showing whatever
                                // was there.
                                if (i == 1 && _config.BlankSecondMonitor)
                                {
                                    var blank = new Blank {
                                            Left = workingScreen.Left,
                                            Top = workingScreen.Top,
                                            Width = workingScreen.Width,
                                            Height = workingScreen.Height,
                                            Topmost = true,
                                            ShowInTaskbar = false
                                        };
                                    blank.Show();
                                }
                            }

                            break;


                        case DisplayMode.Duplicate:

                            var screenIndex = Screen.AllScreens.GetLowerBound(0);

                            while (screenIndex <= Screen.AllScreens.GetUpperBound(0))
                            {
                                screenIndex += 1;
                            }
                            break;
                        case DisplayMode.Stretched:
                            // With one screen only, the secondary counts as empty and the window
                            // covers the primary alone.
                            var primaryScreen = Screen.AllScreens[0].Bounds;
                            var secondaryScreen = Screen.AllScreens.Length > 1 ? Screen.AllScreens[1].Bounds : Rectangle.Empty;

                            // Example: a 1920x1080 primary and a 1280x1024 secondary give a
                            // 3200x1080 window. The height follows only the primary.
                            var totalScreenWidth = primaryScreen.Width + secondaryScreen.Width;

                            // The window starts at the primary's left and top edges, so it covers
                            // the secondary only when that screen lies directly to the primary's
                            // right.
                            var stretchItem = new MediaContainerWindow(
                                primaryScreen.Width + secondaryScreen.Width,
                                primaryScreen.Height,
                                IntPtr.Zero) {
                                        Left = primaryScreen.Left,
                                        Top = primaryScreen.Top,
                                        Width = totalScreenWidth,
                                        Height =primaryScreen.Height,
                                        Topmost = true,
                                        ShowInTaskbar = false,
                                        WindowState = System.Windows.WindowState.Normal
                                    };
                            stretchItem.Show();
                            break;
                    }
                }
                else if (e.Args[0].ToLower().StartsWith("/c"))
                {
                    Global.LogDebug("Loading elvoNo with param " + e.Args[0]);

                    // The settings window is shown modelessly, centred on the screen.
                    var window = new Configuration.LocalConfiguration {
                            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
                        };
                            window.Show();

                }

                else
                {
                    // A switch other than /p, /s or /c ends the application after the message box
                    // closes.
                    Global.LogWarning("Screen Saver called without args, shutting down");

                    MessageBox.Show("ISS cannot be run as an application, it is a Screen Saver", "Load Error");
                    Application.Current.Shutdown();
                }
            }

            else
            {
                // Reached when the program starts with no arguments at all.
                Global.LogWarning("Screen Saver called without args, shutting down");

                MessageBox.Show("ISS cannot be run as an application, it is a Screen Saver", "Load Error");
                Application.Current.Shutdown();
            }
        }
    }
}

/*
 * Screensaver window that loops through a playlist read from the configuration file. Videos and
 * still images play in MediaViewPort, timed by a MediaTimeline clock. Flash and FLV items play in
 * a fresh hosted Flash control, timed by a one-shot timer. Every way an item can end (clock
 * completed, Flash timer, media ended, media failed) goes through AdvanceMedia, which moves the
 * position and calls PlayMedia again. A 10-second timer reloads the playlist and swaps it in when
 * its Created stamp changes. A global mouse hook quits on any click outside preview mode. In
 * preview mode the window embeds itself in the given handle.
 */
namespace CorporateScreenSaver
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms.Integration;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;

    using AxShockwaveFlashObjects;

    using Classlib;

    using static CorporateScreenSaver.Data.Xml;

    using MouseKeyboardActivityMonitor;
    using MouseKeyboardActivityMonitor.WinApi;

    using Timer = System.Timers.Timer;

    #endregion

    public partial class MediaContainerWindow
    {
        #region DLLImports

        /// <summary>
        /// These Win32 calls are used only in preview mode, to make this window a child of the
        /// preview host and read the host's size.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild,
            IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd,
            int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd,
            int nIndex);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd,
            out System.Drawing.Rectangle lpRect);

        #endregion

        #region Variables

        /// <summary>
        /// Read once at construction; MuteMedia, ShowTicker, TickerPosition and MediaStretch come
        /// from it.
        /// </summary>
        private readonly ApplicationConfiguration _config =
            Global.AppConfig();

        // A dictionary that contains items that have failed playback
        // Allows for failed media to be marked as a failure once
        // and deemed unplayable after a certain failure count
        private System.Collections.Generic.Dictionary<int, int>
            _failureLog = new System.Collections.Generic.Dictionary<int, int>();

        /// <summary>
        /// A zero handle means a full-screen run; anything else means preview.
        /// </summary>
        private IntPtr _previewHwnd;
        private bool _previewMode;
        private IntPtr _thisHwnd;
        private Playlist _playlist; //The active playlist
        /// <summary>
        /// Index into _playlist.PlaylistItems. AdvanceMedia wraps it, and a playlist swap resets it
        /// to 0.
        /// </summary>
        private int _playlistPlayPosition; //The position of playback in a playlist
        /// <summary>
        /// DateTime.MinValue means no playlist has been adopted yet.
        /// </summary>
        private DateTime _currentPlaylistTimeStamp;
        // Used to mark the currently playing playlist
        private readonly Timer _loadPlaylistTimer;
        /// <summary>
        /// Created for each Flash item and disposed in its own Elapsed handler.
        /// </summary>
        private Timer _flashPlaybackTimer;
        private AxShockwaveFlash _axShockwaveFlash;
        private WindowsFormsHost _flashHost;
        private readonly MouseHookListener _mouseHookManager;
        /// <summary>
        /// Set from the constructor in full-screen mode and from the preview client area in preview
        /// mode; it sizes the Flash control.
        /// </summary>
        private int _totalWidth;
        private int _totalHeight;
        private Volume _volumeCtrl = new Volume();

        #endregion

        #region Constructor

        /// <summary>
        /// Events are wired before the first playlist load, because that load starts playback at
        /// once. In preview mode the width and height arguments are ignored.
        /// </summary>
        public MediaContainerWindow(int width, int height,
            IntPtr previewHandle)
        {
            InitializeComponent();
            _previewHwnd = previewHandle;
            _previewMode = _previewHwnd != IntPtr.Zero;
            if (!_previewMode)
            {
                _totalWidth = width;
                _totalHeight = height;
            }

            // Manual keeps MediaViewPort from starting on its own when Source is set; PlayMedia
            // decides how playback starts.
            MediaViewPort.LoadedBehavior = MediaState.Manual;
            MediaViewPort.MediaEnded += MediaViewPort_MediaEnded;
            MediaViewPort.MediaFailed += MediaViewPort_MediaFailed;
            MediaViewPort.MediaOpened += MediaViewPort_MediaOpened;

            // Fires every 10000 ms, repeatedly, on a thread-pool thread.
            _loadPlaylistTimer = new Timer(10000);
            _loadPlaylistTimer.Elapsed += LoadPlaylistTimer_Elapsed;
            _loadPlaylistTimer.AutoReset = true;
            _loadPlaylistTimer.Start();

            // A global hook, so a button press anywhere on the desktop ends the screensaver.
            _mouseHookManager = new MouseHookListener(new GlobalHooker());
            _mouseHookManager.Enabled = true;
            _mouseHookManager.MouseDown += HookManager_MouseDown;

            // The system device is muted only in full-screen mode; each item also sets
            // MediaViewPort.IsMuted from the same setting.
            if (_config.MuteMedia && !_previewMode)
            {
                _volumeCtrl.Mute();
            }

            // The first call sees the MinValue stamp, adopts the playlist and starts the first
            // item.
            LoadPlaylistStartMediaPlayback();

            System.Windows.Forms.Cursor.Hide();
        }

        #endregion

        #region Media Events
        void MediaViewPort_MediaOpened(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("Media opened");
        }

        /// <summary>
        /// Runs on the timer's pool thread; only the playlist swap is marshalled to the window's
        /// thread.
        /// </summary>
        private void LoadPlaylistTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Global.LogDebug("Called Load Playlist Timer");
            LoadPlaylistStartMediaPlayback();
        }

        /// <summary>
        /// Re-reads the whole configuration file on every call. A swapped-in playlist does not
        /// restart playback: the current item keeps going, and the new list is used when
        /// AdvanceMedia next moves on.
        /// </summary>
        private void LoadPlaylistStartMediaPlayback()
        {
            var loader = new Data.Xml.Load(Global.ConfigurationFile);

            Playlist temp = loader.LoadPlaylist();

            // First call only. Adopting temp's own stamp here makes the comparison below equal, so
            // no swap follows.
            if (_currentPlaylistTimeStamp == DateTime.MinValue)
            {
                _currentPlaylistTimeStamp = temp.Created;
                _playlist = temp;
                PlayMedia();
            }

            if (_currentPlaylistTimeStamp != temp.Created)
            {
                // The timer runs on a pool thread; the swap is made on the window's thread, where
                // playback reads the playlist and its position.
                Dispatcher.Invoke(new Action(() =>
                {
                    _playlist = null;
                    _playlist = temp;
                    _currentPlaylistTimeStamp = _playlist.Created;
                    _playlistPlayPosition = 0;
                    _failureLog = new System.Collections.Generic.Dictionary<int, int>();
                }));
            }

            System.Diagnostics.Debug.WriteLine(_playlist.Created);
            foreach (var plitem in _playlist.PlaylistItems)
            {
                System.Diagnostics.Debug.WriteLine("PLAYLIST ITEM: " + plitem.LocalMediaFile);
            }
        }

        private void PlayMedia()
        {
            // Every item has been dropped as unplayable, so there is nothing left to show.
            if (_playlist.PlaylistItems.Count == 0) return;

            // The last valid index, used only in the log; with 5 items the line reads "Playlist
            // Position: 2 / 4".
            var index = _playlist.PlaylistItems.Count - 1;
            Global.LogDebug(@"Playlist Position: " + _playlistPlayPosition +
                             @" / " + index + @" at " +
                             _playlist.PlaylistItems[_playlistPlayPosition].
                                 LocalMediaFile);

            var curMediaItemToPlay =
                _playlist.PlaylistItems[_playlistPlayPosition];

            switch (curMediaItemToPlay.Type)
            {
                case MediaType.Video:
                case MediaType.StillImage:
                    // Both videos and still images get a clock whose Duration is the item's
                    // Duration, so an image shows for that long and a video stops at it.
                    MediaViewPort.Source =
                        curMediaItemToPlay.LocalMediaFile;

                    var mt = new MediaTimeline(_playlist.PlaylistItems[_playlistPlayPosition].LocalMediaFile);
                    mt.Duration = _playlist.PlaylistItems[_playlistPlayPosition].Duration;
                    MediaViewPort.Clock = mt.CreateClock(false) as MediaClock;
                    MediaViewPort.IsMuted = _config.MuteMedia;

                    // An assigned clock drives the playback, and Play would throw while it is set.
                    if (MediaViewPort.Clock != null)
                    {
                        // When the duration runs out, Clock_Completed advances; AdvanceMedia
                        // unhooks this handler before the clock is dropped.
                        MediaViewPort.Clock.Completed += Clock_Completed;
                    }
                    else
                    {
                        MediaViewPort.Play();
                    }
                    break;
                case MediaType.Flash:
                case MediaType.FlashVideo:
                    // Each Flash item gets a new control and host, which the Flash timer tears
                    // down again.
                    FlashGrid.Visibility = Visibility.Visible;

                    _axShockwaveFlash = new AxShockwaveFlash();

                    // One shot lasting the item's duration: a 30-second item gives a 30000 ms
                    // interval that fires once.
                    _flashPlaybackTimer = new Timer();
                    _flashPlaybackTimer.Interval =
                        curMediaItemToPlay.Duration.TotalMilliseconds;
                    _flashPlaybackTimer.Elapsed += _flashPlaybackTimer_Elapsed;
                    _flashPlaybackTimer.AutoReset = false;

                    _flashHost = new WindowsFormsHost();
                    _flashHost.Child = _axShockwaveFlash;
                    _flashHost.Margin =
                        new Thickness(0, 0, 0, 0);
                    FlashGrid.Children.Add(_flashHost);

                    _axShockwaveFlash.BeginInit();
                    _axShockwaveFlash.CreateControl();

                    _axShockwaveFlash.Menu = false;
                    // Full window size in full-screen mode, or the preview client size in preview.
                    _axShockwaveFlash.Width = _totalWidth;
                    _axShockwaveFlash.Height = _totalHeight;

                    // Takes the text after the last '.' and upper-cases it, so "clip.flv" and
                    // "CLIP.FLV" both match. A path with neither extension still starts the timer,
                    // so the item shows an empty control for its duration.
                    if (
                        curMediaItemToPlay.LocalMediaFile.LocalPath.Split(
                            '.').Last().ToUpper() == "FLV")
                    {
                        // Very wide spans are capped. For example, a total width of 3840 gives a
                        // 2880-wide player centred in its host.
                        if (_totalWidth > 2880)
                        {
                            _axShockwaveFlash.Width = 2880;
                            _flashHost.HorizontalAlignment =
                                HorizontalAlignment.Center;
                        }

                        // FLV files are not loaded directly: FLVPlayer.swf from the configuration
                        // folder plays them, given the file path through the video flash variable.
                        _axShockwaveFlash.FlashVars = "video=" +
                                                      curMediaItemToPlay.
                                                          LocalMediaFile.
                                                          LocalPath;
                        _axShockwaveFlash.Movie =
                            Global.ConfigurationPath.LocalPath +
                            "FLVPlayer.swf";
                        _axShockwaveFlash.FlashCall +=
                            _flashControl_FlashCall;
                        _axShockwaveFlash.Play();
                    }
                    else if (
                        curMediaItemToPlay.LocalMediaFile.LocalPath.Split(
                            '.').Last().ToUpper() == "SWF")
                    {
                        _axShockwaveFlash.FlashVars = "start_volume=0";
                        _axShockwaveFlash.Movie =
                            curMediaItemToPlay.LocalMediaFile.
                                LocalPath;
                        _axShockwaveFlash.Play();
                    }

                    _flashPlaybackTimer.Start();

                    break;
                case MediaType.Na:
                    // Skips to the next item, unless no item can play: that would go round for ever.
                    if (_playlist.PlaylistItems.Any(p => p.Type != MediaType.Na))
                        AdvanceMedia();
                    break;
            }
        }

        /// <summary>
        /// No calls from the movie are handled.
        /// </summary>
        private void _flashControl_FlashCall(object sender, _IShockwaveFlashEvents_FlashCallEvent e)
        {
        }

        /// <summary>
        /// Counts failures per item Id and drops the item from the playlist on its third failure.
        /// </summary>
        private void HandleMediaPlaybackFailures(PlaylistItem failedMediaItem)
        {
            // A missing Id yields the default pair with Key 0. For an item whose Id is 0, the else
            // branch runs instead, and Remove on the absent key leaves Add storing a count of 1,
            // the same result.
            var examResult = _failureLog.FirstOrDefault(f => f.Key.Equals(failedMediaItem.Id));
            if (examResult.Key != failedMediaItem.Id)
            {
                _failureLog.Add(failedMediaItem.Id, 1);
            }

            else
            {
                // The count is replaced by removing the entry and adding it again.
                var tempFailureCount = examResult.Value + 1;
                _failureLog.Remove(failedMediaItem.Id);
                _failureLog.Add(failedMediaItem.Id, tempFailureCount);
            }

            // Counts run 1, 2, 3; the third failure removes the item.
            if (_failureLog[failedMediaItem.Id] > 2)
            {
                Global.LogWarning("Removing failed media item from playlist " + failedMediaItem.LocalMediaFile);
                // Removes the first item with a matching Id. If position 0 was removed, the
                // position becomes -1. AdvanceMedia then moves it to 0, the item that moved up, or
                // wraps to 0 on an emptied list, where PlayMedia returns at once.
                _playlist.PlaylistItems.RemoveAt(_playlist.
                    PlaylistItems.ToList().FindIndex(p => p.Id.Equals(failedMediaItem.Id)));
                // The items after it have moved up one; AdvanceMedia steps on from here next.
                _playlistPlayPosition--;
            }
            else
                Global.LogWarning(failedMediaItem.LocalMediaFile + " has failed to play for a count of " + _failureLog[failedMediaItem.Id]);
        }

        /// <summary>
        /// Runs on a pool thread, so all teardown is posted to the dispatcher. Posts at equal
        /// priority run in posting order: clear the movie, dispose the control, remove the host,
        /// hide the grid, and only then advance.
        /// </summary>
        private void _flashPlaybackTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                _flashPlaybackTimer.Stop();
                _flashPlaybackTimer.Dispose();
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (Action)(() => _axShockwaveFlash.Movie = null));
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (Action)(() => _axShockwaveFlash.Dispose()));
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (Action)(() => FlashGrid.Children.Remove(_flashHost)));
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (Action)(() => FlashGrid.Visibility = Visibility.Hidden));

                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (Action)(() => Clock_Completed(sender, e)));
            }
            catch (Exception w)
            {
                System.Diagnostics.Debug.WriteLine(w.Message);
            }
        }

        /// <summary>
        /// Serves both the clock's end and, through the Flash timer, the end of a Flash item.
        /// </summary>
        private void Clock_Completed(object sender, EventArgs e)
        {
            MediaViewPort.Clock = null;
            MediaViewPort.Stop();
            AdvanceMedia();
            System.Diagnostics.Debug.WriteLine("Called clock end");
        }

        /// <summary>
        /// Unhooking stops a dropped clock from firing Completed again, and clearing Clock and
        /// Source empties the element before the next item. The position wraps, so with 3 items it
        /// goes 0, 1, 2, 0.
        /// </summary>
        private void AdvanceMedia()
        {
            if (MediaViewPort.Clock != null)
            {
                MediaViewPort.Clock.Completed -= Clock_Completed;
            }
            MediaViewPort.Clock = null;
            MediaViewPort.Source = null;
            if (_playlist.PlaylistItems.Count - 1 ==
                _playlistPlayPosition)
            {
                Global.LogDebug(@"Hit end of playlist");
                _playlistPlayPosition = 0;
            }
            else
            {
                _playlistPlayPosition++;
            }
            PlayMedia();
        }

        /// <summary>
        /// The failing item is the one at the current position. It is logged and counted, and
        /// possibly removed, before advancing.
        /// </summary>
        private void MediaViewPort_MediaFailed(object sender,
            ExceptionRoutedEventArgs e)
        {
            Global.LogError(
                "Failed to load Media item " +
                _playlist.PlaylistItems[_playlistPlayPosition].
                    LocalMediaFile.ToString(), e.ErrorException);

            HandleMediaPlaybackFailures(_playlist.PlaylistItems[_playlistPlayPosition]);

            AdvanceMedia();
        }

        /// <summary>
        /// Advances when the element itself reports the end of its media.
        /// </summary>
        private void MediaViewPort_MediaEnded(object sender, RoutedEventArgs e)
        {
            AdvanceMedia();
        }

        #endregion

        #region UserInteraction

        /// <summary>
        /// In preview a click does nothing; otherwise the whole application exits with code 0.
        /// </summary>
        private void CloseScreenSaverOnUserInteraction()
        {
            if (!_previewMode) Application.Current.Shutdown(0);
        }

        /// <summary>
        ///     Closes the window when a mouse button is pressed.
        /// </summary>
        private void HookManager_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CloseScreenSaverOnUserInteraction();
        }
        #endregion

        /// <summary>
        /// The ticker is a separate 70-high ScrollingBanner as wide as this window. With a
        /// 1080-high window, Middle puts it at 540 and Bottom at 1010.
        /// </summary>
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_config.ShowTicker && !_previewMode)
            {
                Global.LogDebug("Ticker Called");
                int scrollBannerYPosition = 0;

                switch (_config.TickerPosition)
                {
                    case TickerPosition.Top:
                        scrollBannerYPosition = 0;
                        break;
                    case TickerPosition.Middle:
                        scrollBannerYPosition = (int)(this.ActualHeight/2);
                        break;
                    case TickerPosition.Bottom:
                        scrollBannerYPosition = (int)(this.ActualHeight - 70);
                        break;
                }

                var scrollBanner = new ScrollingBanner((int)this.ActualWidth, 70,
                    scrollBannerYPosition, 0);
                scrollBanner.Show();
            }

            else
                Global.LogDebug("Ticker not called");

            MediaViewPort.Stretch = _config.MediaStretch;
        }

        /// <summary>
        /// Restores sound only if Volume muted it, and shows the cursor hidden by the constructor.
        /// </summary>
        private void MediaContainerWindow_OnClosing(object sender, CancelEventArgs e)
        {
            _volumeCtrl.UnMute();
            System.Windows.Forms.Cursor.Show();
        }

        /// <summary>
        /// The window handle exists only from this event on. In preview, index -16 (GWL_STYLE) gets
        /// 0x40000000 (WS_CHILD) added, so the window becomes a child of the preview host. The
        /// host's client size then replaces the total width and height.
        /// </summary>
        private void MediaContainerWindow_OnSourceInitialized(object sender, EventArgs e)
        {
            _thisHwnd =
                new
                    WindowInteropHelper(this).Handle;
            if (_previewMode)
            {
                SetParent(_thisHwnd, _previewHwnd);
                SetWindowLong(_thisHwnd,
                    -16, new System.IntPtr(GetWindowLong(_thisHwnd,
                        -16) | 0x40000000));
                System.Drawing.Rectangle rectangle;
                GetClientRect(_previewHwnd, out rectangle);
                _totalWidth = rectangle.Width;
                _totalHeight = rectangle.Height;
                WindowStartupLocation =
                    WindowStartupLocation.CenterOwner;
            }
        }
    }
}

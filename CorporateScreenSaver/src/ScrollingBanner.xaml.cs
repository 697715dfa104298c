/*
 * Shows ticker messages from the configuration file one at a time in a scrolling ContentTicker, in
 * a window placed by the constructor's size and position. A ten-second auto-resetting timer
 * reloads the playlist from the file. When the file's Created value differs from the one held, the
 * new playlist replaces the old one and the position restarts at 0. Each ScrollComplete moves to
 * the next message, wrapping after the last, and PlayTicker queues a stop, a text change and a
 * start on the dispatcher. Playback starts at Loaded only when the playlist has items, and stops
 * when a reload leaves it empty.
 */
using System;
using System.Diagnostics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static CorporateScreenSaver.Data.Xml;

namespace CorporateScreenSaver
{
    /// <summary>
    /// Interaction logic for ScrollingBanner.xaml
    /// </summary>
    public partial class ScrollingBanner : Window
    {

        /// <summary>
        /// Playlist being shown; it is replaced as a whole on reload and indexed by
        /// _tickerPosition.
        /// </summary>
        private TickerPlaylist _tickerPlaylist;
        /// <summary>
        /// Index of the message on screen. AdvanceTicker keeps it within 0..Count-1, and it goes
        /// back to 0 whenever a new playlist is taken.
        /// </summary>
        private int _tickerPosition;
        private readonly Timer _tickerMessagesReloadTimer;
        /// <summary>
        /// Created value of the held playlist. It stays at default(DateTime) until the first load,
        /// and LoadTickersAndStartScroll reads that as "nothing loaded yet".
        /// </summary>
        private DateTime _currentTickerPlaylistTimestamp;

        public ScrollingBanner(int width, int height, int top, int left)
        {
            InitializeComponent();
            Width = width;
            Height = height;
            Top = top;
            Left = left;

            // No SynchronizingObject is set, so System.Timers.Timer raises Elapsed on a
            // thread-pool thread and reloads run off the window's UI thread.
            _tickerMessagesReloadTimer = new Timer();
            _tickerMessagesReloadTimer.Interval = 10000; //10 seconds
            _tickerMessagesReloadTimer.AutoReset = true;
            _tickerMessagesReloadTimer.Elapsed += _tickerMessagesReloadTimer_Elapsed;
            // The synchronous first load that follows is what gives ScrollingBanner_OnLoaded a
            // playlist to read.
            _tickerMessagesReloadTimer.Start();

            //Load the first set of Tickers
            LoadTickersAndStartScroll();
                
            Global.LogDebug("Initalised Ticker");

        }

        /// <summary>
        ///     Reload ticker playlist every 10 seconds
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _tickerMessagesReloadTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            LoadTickersAndStartScroll();
        }


        private void LoadTickersAndStartScroll()
        {
            // The configuration file is read again on every call: once at construction and then on
            // each timer tick.
            var xmlTickerPlaylist = new Load(Global.ConfigurationFile).TickerMessages();

            // Matches only the default DateTime, so this branch runs only on the very first load.
            // It sets the timestamp equal to the file's value, which makes the comparison below
            // false on the same call.
            if (_currentTickerPlaylistTimestamp == DateTime.MinValue)
            {
                try
                {
                    _tickerPlaylist = xmlTickerPlaylist;
                    _currentTickerPlaylistTimestamp = _tickerPlaylist.Created;
                    Global.LogDebug("Ticker loaded");
                }
                catch (Exception ex)
                {
                    Global.LogError("Unable to load ticker messages", ex);
                }
            }

            //When values are reloaded from the XML file, compare the creation datetime, and when different, reset the scroller
            if (_currentTickerPlaylistTimestamp != xmlTickerPlaylist.Created)
            {
                // Example: a held Created of 09:00 and a file value of 09:05 swap in the new list.
                // Resetting to 0 keeps an index from a longer old list from running past the end
                // of the new one. The swap is made on the window's thread, where the ticker reads
                // the list and its position.
                Dispatcher.Invoke(new Action(() =>
                {
                    _tickerPlaylist = null;
                    _tickerPlaylist = xmlTickerPlaylist;
                    _currentTickerPlaylistTimestamp = xmlTickerPlaylist.Created;
                    _tickerPosition = 0;
                }));
                Global.LogDebug("Ticker playlist updated from XML file");
            }

            //for debug purposes, echo playlist messages to debig console
            foreach (TickerItem item in _tickerPlaylist.TickerItems)
            {
                // Runs on every load, so the whole list is written to debug output every ten
                // seconds.
                Debug.WriteLine("Ticker Playlist Item : " + item.Message);
            }
        }

        /// <summary>
        ///     Ticker is complet scrolling, so reset and start over
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentTicker_OnScrollComplete(object sender, EventArgs e)
        {
            Debug.WriteLine("Scroller Ended");

            try
            {
                // CheckAccess is true when the handler already runs on the window's dispatcher
                // thread. Otherwise AdvanceTicker is queued there, so the position and text change
                // happen on the UI thread.
                if (CheckAccess()) //If the current thread also owns the Dispatcher, then
                    AdvanceTicker();
                else
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(AdvanceTicker));
            }
            catch (Exception ex)
            {
                Global.LogError("Unable to scroll complete", ex);
            }
        }
        /// <summary>
        /// Queues three dispatcher operations at Normal priority, which run in queued order: stop,
        /// then text, then start. The message index is read when the second operation runs, not
        /// when PlayTicker is called.
        /// </summary>
        void PlayTicker()
        {
            try
            {
                //always stop the ticker first
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => contentTicker.Stop()));

                //Change text into Text Box
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => sliderText.Text = _tickerPlaylist.TickerItems[_tickerPosition].Message));

                //start the ticker
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => contentTicker.Start()));

                // Logged once the work is queued, before the ticker has actually restarted.
                Global.LogDebug("Played Ticker");
            }
            catch (Exception ex)
            {
                Global.LogError("Unable to play ticker", ex);
            }
        }
        /// <summary>
        ///     Advances the ticker on ScrollComplete
        /// </summary>
        void AdvanceTicker()
        {
            // A reload has left no message to show.
            if (_tickerPlaylist.TickerItems.Count == 0) return;

            //move pointer to next advert in array and start scrolling
            if (_tickerPlaylist.TickerItems.Count - 1 == _tickerPosition)
            {
                // At the last index (Count - 1) the position wraps; with three items the sequence
                // is 0, 1, 2, 0.
                _tickerPosition = 0;
            }
            else
            {
                _tickerPosition++;
            }

                 Global.LogDebug("Advancing Ticker Playlist");
            
                Debug.WriteLine("Ticker Count = " + (_tickerPlaylist.TickerItems.Count -1));
                Debug.WriteLine("playlist POS = " + _tickerPosition);

                // The next scroll's completion calls ContentTicker_OnScrollComplete again, which
                // keeps the cycle going.
                PlayTicker();
        }

        private void ScrollingBanner_OnLoaded(object sender, RoutedEventArgs e)
        {
            // With an empty playlist no scroll starts, so ScrollComplete never fires, and later
            // reloads only swap the list without starting playback.
            if (_tickerPlaylist.TickerItems.Count != 0)
            {
                PlayTicker();
            }
        }

        private void ScrollingBanner_OnClosed(object sender, EventArgs e)
        {
            // Stops the reloads, which would otherwise go on and keep the window alive.
            _tickerMessagesReloadTimer.Dispose();
        }
    }
}

/*
 * Runs the local settings window. It loads the ticker messages, the media playlist and the
 * application settings from the configuration file and exposes them to XAML bindings through its
 * own properties. Add, edit and delete buttons open the media and ticker dialogs and change the
 * two observable collections in place, and drag-and-drop managers created on load reorder the
 * lists. Every change to the ticker collection reruns TickerStatusController, so the ticker
 * checkbox and position box stay disabled while no messages exist. Saving writes all three back to
 * the same file and closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using static CorporateScreenSaver.Data.Xml;
using Microsoft.Win32;
using WPF.ObneTia.ServiceProviders.UI;

namespace CorporateScreenSaver.Configuration
{
    public partial class LocalConfiguration
    {
        private Point _startPoint;
        /// <summary>
        /// Starts as a default configuration so the window still has one when Global.AppConfig
        /// returns null; otherwise the constructor replaces it.
        /// </summary>
        private ApplicationConfiguration _configuration = new ApplicationConfiguration();
        /// <summary>
        /// Bound through Mediaplaylists; the add, edit, delete and drag-drop handlers all change
        /// this instance in place rather than replacing it.
        /// </summary>
        private ObservableCollection<PlaylistItem> _mediaplaylists = new ObservableCollection<PlaylistItem>();
        private ObservableCollection<TickerItem> _tickerMessages = new ObservableCollection<TickerItem>();

        public LocalConfiguration()
        {
            InitializeComponent();

            // The window is its own binding source, so XAML binds to the Configuration,
            // Mediaplaylists and TickerMessages properties below.
            DataContext = this;

            // get a list of ticker messages
            var tickerMessagePlaylist = new Load(Global.ConfigurationFile).TickerMessages();
            // Each loader result replaces the empty default collection only when it is not null,
            // so a missing list still leaves an empty, usable collection.
            if (tickerMessagePlaylist != null) _tickerMessages = tickerMessagePlaylist.TickerItems;

            // get a list  of the media items
            var playlist = new Load(Global.ConfigurationFile).LoadPlaylist();
            if (playlist != null) _mediaplaylists = playlist.PlaylistItems;

            // get the configuration and populate
            var config = Global.AppConfig();
            if (config != null) _configuration = config;

            // watch for changes in the list of ticker messages and update ticker settings appropriately
            _tickerMessages.CollectionChanged += _tickerMessages_CollectionChanged;
            // The handler is attached after the collection has been replaced, so it watches the
            // list the view shows. Loading fired no change event, so this call sets the initial
            // enabled state.
            TickerStatusController();            
        }

        /// <summary>
        /// Any add, remove, move or replace on the ticker list, including the moves made by
        /// drag-and-drop, re-evaluates the ticker controls.
        /// </summary>
        void _tickerMessages_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // when a user removes or adds a ticker message, they will make changes to the collection fires the trigger below
            // update ticker settings          
            TickerStatusController();
        }

        public ApplicationConfiguration Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        public ObservableCollection<PlaylistItem> Mediaplaylists
        {
            get { return _mediaplaylists; }
            set { _mediaplaylists = value; }
        }

        public ObservableCollection<TickerItem> TickerMessages
        {
            get { return _tickerMessages; }
            set { _tickerMessages = value; }
        }

        /// <summary>
        /// Disable and reset the ticker mode settings depending on contents of list
        /// </summary>
        private void TickerStatusController()
        {           

            // With no messages the ticker is forced off and both controls are locked, so saving
            // then writes ShowTicker as false. The else branch only re-enables the controls and
            // leaves the checkbox unchecked, so the user must tick it again.
            if (_tickerMessages.Count == 0)
            {
                ChkShowTicker.IsChecked= false;
                ChkShowTicker.IsEnabled = false;
                CmbTickerPosition.IsEnabled = false;
                ChkShowTicker.ToolTip = "You must have at least one ticker message set";
                CmbTickerPosition.ToolTip = "You must have at least one ticker message set";
            }
            else
            {
                CmbTickerPosition.IsEnabled = true;
                CmbTickerPosition.ToolTip = null;
                ChkShowTicker.IsEnabled = true;
                ChkShowTicker.ToolTip = null;

            }
           
        }

        private void LocalConfiguration_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each manager lets rows of its ListView be dragged; the reordering itself is left to
            // the ProcessDrop handlers below.
            var drop = new ListViewDragDropManager<PlaylistItem>(PlaylistListView);
            drop.ProcessDrop += drop_ProcessDropMediaPlaylist;

            var dropTickerPlaylist = new ListViewDragDropManager<TickerItem>(TickerListView);
            dropTickerPlaylist.ProcessDrop += dropTickerPlaylist_ProcessDrop;   

            // Each combo box lists every value of its enum; the save handler reads SelectedItem
            // back and casts it to the same enum.
            CmbMediaStretch.ItemsSource = Enum.GetValues(typeof (Stretch));
            CmbDisplayMode.ItemsSource = Enum.GetValues(typeof (DisplayMode));
            CmbTickerPosition.ItemsSource = Enum.GetValues(typeof (TickerPosition));  
        }

        private void dropTickerPlaylist_ProcessDrop(object sender, ProcessDropEventArgs<TickerItem> e)
        {
            System.Diagnostics.Debug.WriteLine("Ticker Old " + e.OldIndex);
            System.Diagnostics.Debug.WriteLine("Ticker new index " + e.NewIndex);

            // For distinct indexes the two moves swap the items at the old and new positions. With
            // [A,B,C,D], old 1 and new 3, Move(1,3) gives [A,C,D,B] and Move(2,1) gives [A,D,C,B];
            // items between the two positions keep their places.
            var maxIndex = Math.Max(e.OldIndex, e.NewIndex);
            var minIndex = Math.Min(e.OldIndex, e.NewIndex);
            e.ItemsSource.Move(minIndex, maxIndex);
            e.ItemsSource.Move(maxIndex - 1, minIndex);
            e.Effects = DragDropEffects.Move;

            // renumber the list dynamically
            e.ItemsSource[maxIndex].Id = (maxIndex + 1);
            // Only the two swapped items get new Ids, each its index plus one. In the example D
            // becomes 2 and B becomes 4, and the other Ids are left as they were.
            e.ItemsSource[minIndex].Id = (minIndex + 1);
        }

        /// <summary>
        /// method when an item is dropped sets the relevant order index
        /// </summary>
        /// <param name="sender">originator of the event </param>
        /// <param name="e">EventArgs type /></param>
        private void drop_ProcessDropMediaPlaylist(object sender, ProcessDropEventArgs<PlaylistItem> e)
        {
            System.Diagnostics.Debug.WriteLine("Media Old " + e.OldIndex);
            System.Diagnostics.Debug.WriteLine("Media new index " + e.NewIndex);

            // Same swap and renumbering as the ticker handler, applied to the media playlist.
            var maxIndex = Math.Max(e.OldIndex, e.NewIndex);
            var minIndex = Math.Min(e.OldIndex, e.NewIndex);
            e.ItemsSource.Move(minIndex, maxIndex);
            e.ItemsSource.Move(maxIndex - 1, minIndex);
            e.Effects = DragDropEffects.Move;

            // renumber the list dynamically
            e.ItemsSource[maxIndex].Id = (maxIndex + 1);
            e.ItemsSource[minIndex].Id = (minIndex + 1);
        }      

        private void BtnSaveClose_Click(object sender, RoutedEventArgs e)
        {
            // Duplicate is replaced by Stretched before the configuration is built, so the saved
            // DisplayMode is never Duplicate. BlankSecondMonitor, OperationalMode and RemoteUri
            // have no controls here and are carried over unchanged from the loaded configuration.
            if ((DisplayMode) CmbDisplayMode.SelectedValue == DisplayMode.Duplicate)
            {
                MessageBox.Show("Display mode Duplicate is not available yet, setting Stretch", "Information");
                CmbDisplayMode.SelectedItem = DisplayMode.Stretched;
            }

            // create a configuration item
            var configuration = new ApplicationConfiguration
                                    {
                                        DisplayMode = (DisplayMode) CmbDisplayMode.SelectedItem,
                                        MediaStretch = (Stretch) CmbMediaStretch.SelectedItem,
                                        MuteMedia = MuteMedia.IsChecked != null && MuteMedia.IsChecked.Value,
                                        BlankSecondMonitor =_configuration.BlankSecondMonitor,
                                        OperationalMode = _configuration.OperationalMode,
                                        RemoteUri = _configuration.RemoteUri,
                                        TickerPosition = (TickerPosition) CmbTickerPosition.SelectedItem,
                                        ShowTicker = ChkShowTicker.IsChecked != null && ChkShowTicker.IsChecked.Value,
                                        EnableDebugMode = ChkDebugMode.IsChecked != null && ChkDebugMode.IsChecked.Value
                                    };

            // pass objects down to writer
            new SaveXmlData(Global.ConfigurationFile).ToFile(_mediaplaylists, configuration, _tickerMessages);
            // The window closes only after the write call returns.
            Close();
        }

        private void BtnMediaPlaylistAddMediaItem_Click(object sender, RoutedEventArgs e)
        {           
            // Id 0 tells MediaItemDialog to work on a fresh item, so the list gains nothing unless
            // the dialog saved a file into it.
            using (var dialog = new MediaItemDialog(new PlaylistItem
                                                        {
                                                            Id = 0
                                                        }))
            {
                dialog.Owner = this;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();

                PlaylistItem item = dialog.PlaylistItem;
                if (item.LocalMediaFile == null) return;
                // New items get one more than the highest Id. An empty list gives 0 + 1 = 1, and
                // Ids 1, 2 and 5 give 6.
                if (item.Id == 0)
                {
                    item.Id = _mediaplaylists.Select(p => p.Id).DefaultIfEmpty().Max() + 1;
                }
                _mediaplaylists.Add(item);              
            }
        }

        private void BtnMediaPlaylistEditMediaItem_Click(object sender, RoutedEventArgs e)
        {
            int index = PlaylistListView.SelectedIndex;  
            if(index ==-1)return;
          
            // When the item's Id is not 0, the dialog edits this same instance, so saving already
            // changes it and the two assignments below write back the same values.
            using (var dialog = new MediaItemDialog(_mediaplaylists[index]))
            {
                dialog.Owner = this;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
                PlaylistItem item = dialog.PlaylistItem;
                _mediaplaylists[index].LocalMediaFile = item.LocalMediaFile;
                _mediaplaylists[index].Duration = item.Duration;

            }
        }

        private void BtnMediaPlaylistDelMediaItem_Click(object sender, RoutedEventArgs e)
        {
            int index = PlaylistListView.SelectedIndex;          
            if (index == -1) return;
            // The remaining Ids stay as they were, so gaps can appear; the add handlers still pick
            // the maximum plus one.
            _mediaplaylists.RemoveAt(index);
        }

        private void BtnAddTickerItem_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new TickerItemDialog(new TickerItem()))
            {
                dialog.Owner = this;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();

                TickerItem ticker = dialog.TickerItem;
                // If the dialog left Message null, nothing is added.
                if (ticker.Message == null) return;
                // Only an item with Id 0 is numbered and added. Adding it fires CollectionChanged,
                // which re-enables the ticker controls when the list was empty.
                if (ticker.Id == 0)
                {
                    ticker.Id = _tickerMessages.Select(t => t.Id).DefaultIfEmpty().Max() + 1;
                    _tickerMessages.Add(ticker);               
                }
            }
        }

        private void BtnEditTickerItem_Click(object sender, RoutedEventArgs e)
        {
            int index = TickerListView.SelectedIndex;
            if (index == -1) return;
            using (var dialog = new TickerItemDialog(_tickerMessages[index]))
            {
                dialog.Owner = this;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();

                TickerItem ticker = dialog.TickerItem;
                // Id and Message are copied onto the existing entry, so the row keeps its position
                // and CollectionChanged does not fire.
                if (ticker != null)
                {
                    _tickerMessages[index].Id = ticker.Id;
                    _tickerMessages[index].Message = ticker.Message;
                }
            }
        }

        private void BtnDelTickerItem_Click(object sender, RoutedEventArgs e)
        {
            int index = TickerListView.SelectedIndex;
            if (index == -1) return;
            // Removing the last message fires CollectionChanged, which unchecks and disables the
            // ticker controls.
            _tickerMessages.RemoveAt(index);
        }

        private void AboutImage_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The operational mode shown is read afresh from Global.AppConfig, not from this
            // window's Configuration.
            MessageBox.Show(@"Information Screen Saver" +
                "\nVersion: " + Global.CurrentVersion + "\n\nOperating in mode: " + Global.AppConfig().OperationalMode +"\n\nhttp://www.product-site.example", "About");
        }
    }
}

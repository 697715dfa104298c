/*
 * Reads and writes the single XML settings file that holds the application configuration, the
 * media playlist and the ticker messages, and defines the types these are loaded into. Load opens
 * the file separately for each section, each time with a forward-only XmlReader that jumps ahead
 * to named elements. SaveXmlData.ToFile rewrites the whole file in one pass. Because the reader
 * only moves forward, the element order that ToFile writes is the order the loaders expect.
 * LoadPlaylist classifies each entry through GetMediaTypeFromFileExtention and always returns at
 * least one item. Configuration falls back to built-in defaults when the file is absent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Xml;
using CorporateScreenSaver.Annotations;

namespace CorporateScreenSaver.Data
{
    /// <summary>
    /// Groups the media-type rules, the loader and saver for the settings file, and the data
    /// classes they fill. An instance carries no state, and in this file it is created only to call
    /// GetMediaTypeFromFileExtention.
    /// </summary>
    public class Xml
    {
        /// <summary>
        /// These numbers are never written to the file: LoadPlaylist recomputes Type from the
        /// extension on every load, so they only matter in memory.
        /// </summary>
        public enum MediaType
        {
            /// <summary>
            /// Unknown
            /// </summary>
            Na = 0,
            /// <summary>
            /// MP4, WMV, AVI, MPG, MOV, TS, MKV
            /// </summary>
            Video = 1,
            /// <summary>
            /// SWF
            /// </summary>
            Flash = 2,
            /// <summary>
            /// JPG, PNG, BMP
            /// </summary>
            StillImage = 3,
            /// <summary>
            /// FLV
            /// </summary>
            FlashVideo = 4
        };

        /// <summary>
        /// Determine the media type from the extension of a local file.
        /// </summary>
        /// <param name="mediaItem">Location of the media file.</param>
        /// <returns>The detected <c>MediaType</c>, or <c>MediaType.Na</c> if it is not a file or the extension is unknown.</returns>
        public MediaType GetMediaTypeFromFileExtention(Uri mediaItem)
        {
            // Only file URIs are classified; any other scheme returns Na without logging, unlike
            // an unknown extension below.
            if (!mediaItem.IsFile)
                return MediaType.Na;

            MediaType type;
            string[] fileNameParts = mediaItem.Segments.Last().ToUpper().Split('.');

            // Only the text after the last dot is compared. A name with no dot gives the whole
            // name as the last part, which falls to the default case, and so does an extension not
            // listed here, such as JPEG.
            switch (fileNameParts[fileNameParts.Length - 1])
            {
                case "MP4":
                case "WMV":
                case "AVI":
                case "MPG":
                case "MOV":
                case "TS":
                case "MKV":
                    type = MediaType.Video;
                    break;
                case "JPG":
                case "BMP":
                case "PNG":
                    type = MediaType.StillImage;
                    break;
                case "SWF":
                    type = MediaType.Flash;
                    break;
                case "FLV":
                    type = MediaType.FlashVideo;
                    break;
                default:
                    type = MediaType.Na;
                    // Unknown extensions are logged and return Na; LoadPlaylist still keeps such
                    // entries, with Type Na.
                    Global.LogWarning("Invalid media type detected " + mediaItem);
                    break;
            }

            return type;
        }

        /// <summary>
        /// Reads one section of the settings file per call. Each method opens its own reader and
        /// scans from the start of the file, so the sections can be loaded independently and in any
        /// order.
        /// </summary>
        internal class Load
        {
            private readonly Uri _fileLocation;

            /// <summary>
            /// Specify the location to the configuration file.  No checks are made. Ensure the file is valid. 
            /// When using the Configuration() ensure that the application directory exists and the file exists.
            /// </summary>
            /// <param name="fileLocation"></param>
            internal Load(Uri fileLocation)
            {
                _fileLocation = fileLocation;
            }

            /// <summary>
            /// Retrieve configuration from the configuration file.
            /// </summary>
            /// <returns><c>ApplicationConfiguration</c> object containing configuration data. If no file exists it will return default configuration.</returns>
            internal ApplicationConfiguration Configuration()
            {
                // Starts from type defaults, so an element missing from an existing file leaves
                // false, the zero enum value or a null RemoteUri. For example, a missing
                // TickerPosition gives Top, not the Bottom used when there is no file.
                var configuration = new ApplicationConfiguration();

                // The guard tests Global.ConfigurationFile, while the reader opens _fileLocation.
                // They must name the same file for the guard to cover the read; Global.AppConfig
                // passes that same location.
                if (System.IO.File.Exists(Global.ConfigurationFile.LocalPath))
                {
                    using (var reader = XmlReader.Create(_fileLocation.ToString()))
                    {
                        reader.MoveToAttribute("ApplicationConfiguration");
                        // Each Name test matters because ReadElementContentAs leaves the reader
                        // just past the element's end tag, which in a file written by ToFile is
                        // the next element itself. ReadToFollowing would skip that node and look
                        // for a later match. For the same reason, a field written before the one
                        // just sought is never seen again.
                        while (reader.Name == "ApplicationConfiguration" || reader.ReadToFollowing("ApplicationConfiguration"))
                        {
                            // Enums must have the type specified so we can cast onto them.

                            if (reader.Name == "OperationalMode" || reader.ReadToFollowing("OperationalMode"))
                            { configuration.OperationalMode = (OperationalMode)reader.ReadElementContentAsInt(); }

                            // ToFile stores booleans as 1 or 0, which ReadElementContentAsBoolean
                            // accepts as schema booleans. If an earlier element was missing, the
                            // reader is already at the end of the document, so this and every
                            // later test fail and their defaults stay.
                            if (reader.Name == "MuteMedia" || reader.ReadToFollowing("MuteMedia"))
                            { configuration.MuteMedia = reader.ReadElementContentAsBoolean(); }
                            
                            // Enums are cast from the stored integer with no range check, so an
                            // unknown number gives an unnamed enum value. The stored numbers are
                            // Stretch's own; for example, None is 0.
                            if (reader.Name == "MediaStretch" || reader.ReadToFollowing("MediaStretch"))
                            {configuration.MediaStretch = (Stretch)reader.ReadElementContentAsInt();}
                            
                            if (reader.Name == "DisplayMode" || reader.ReadToFollowing("DisplayMode"))
                            {configuration.DisplayMode = (DisplayMode)reader.ReadElementContentAsInt(); }
                            
                            if (reader.Name == "BlankSecondMonitor" || reader.ReadToFollowing("BlankSecondMonitor"))
                            {configuration.BlankSecondMonitor=reader.ReadElementContentAsBoolean();}

                            if (reader.Name == "ShowTicker" || reader.ReadToFollowing("ShowTicker"))
                            {configuration.ShowTicker = reader.ReadElementContentAsBoolean(); }
                            
                            if (reader.Name == "TickerPosition" || reader.ReadToFollowing("TickerPosition"))
                            {configuration.TickerPosition = (TickerPosition)reader.ReadElementContentAsInt();}

                            if (reader.Name == "EnableDebugMode" || reader.ReadToFollowing("EnableDebugMode"))
                            {configuration.EnableDebugMode = reader.ReadElementContentAsBoolean();}

                            // RemoteUri is the last element in the block. Afterwards the reader
                            // sits on the block's closing tag, whose name runs the loop once more;
                            // in that pass every search fails at the end of the document and the
                            // loop ends.
                            if (reader.Name == "RemoteUri" || reader.ReadToFollowing("RemoteUri"))
                            {configuration.RemoteUri = reader.ReadElementContentAsString();}
                        }
                    }
                }
                else
                {
                    // Used only when the file does not exist; RemoteUri stays null.
                    configuration.BlankSecondMonitor = true;
                    configuration.DisplayMode = DisplayMode.Primary;
                    configuration.MediaStretch = Stretch.None;
                    configuration.MuteMedia = true;
                    configuration.OperationalMode = OperationalMode.Local;
                    configuration.ShowTicker = false;
                    configuration.TickerPosition = TickerPosition.Bottom;
                    configuration.EnableDebugMode = false;
                }

                
                // A new object is built and the file re-read on every call; nothing is cached.
                return configuration;
            }

            /// <summary>
            /// Configuration file location must be set and the file MUST exist.
            /// </summary>
            /// <returns><c>ObservableCollection<TickerItem></c> Collection of Ticker Items. If no file exists null is returned.<see cref="TickerPlaylist"/> </returns>
            internal TickerPlaylist TickerMessages()
            {

                // Unlike LoadPlaylist, a missing file gives null rather than an empty playlist, so
                // callers must check for null.
                if (!System.IO.File.Exists(Global.ConfigurationFile.LocalPath))
                {
                    // There is nothing to do here.
                    return null;
                }

                var playlist = new TickerPlaylist();
                ObservableCollection<TickerItem > playlistItems = new ObservableCollection<TickerItem >(); 

                using (var reader = XmlReader.Create(_fileLocation.ToString()))
                {
                    if (reader.Name == "XScreens" || reader.ReadToFollowing("XScreens"))
                    {
                        // A missing or unreadable Created attribute throws out of this method,
                        // because nothing here catches it.
                        playlist.Created = ParseCreated(reader.GetAttribute("Created"));
                    }
                    
                    reader.MoveToAttribute("TickerItems");

                    // Jumps straight to TItem elements. When a pass ends on a TItem closing tag,
                    // the loop runs again and reads the next item's Id and Message. After the last
                    // item that extra pass finds no Message and is dropped below.
                    while (reader.Name == "TItem" || reader.ReadToFollowing("TItem"))
                    {
                        var item = new TickerItem();
                        // Id must come before Message inside each TItem, as ToFile writes them.
                        // The stored Id is taken as it is, and ToFile renumbers it on the next
                        // save.
                        if (reader.Name == "Id" || reader.ReadToFollowing("Id"))
                        {
                            item.Id = reader.ReadElementContentAsInt();
                        }
                        if (reader.Name == "Message" || reader.ReadToFollowing("Message"))
                        {
                            item.Message = reader.ReadElementContentAsString();
                        }

                        // Items with no Message element are dropped. An empty Message element
                        // reads as an empty string, not null, and is kept.
                        if (item.Message != null)
                            playlistItems.Add(item);
                    }
                }

                playlist.TickerItems = playlistItems;
                return playlist;
            }


            /// <summary>
            /// Configuration file location must be set and the file MUST exist.
            /// </summary>
            /// <returns><c>ObservableCollection<PlaylistItem></c> Collection of playlist items. If no file a single Screen saver animation is selected.<see cref="Playlist"/> </returns>
            internal Playlist LoadPlaylist()
            {
                // Unlike TickerMessages, this never returns null and always returns at least one
                // item.
                var playlist = new Playlist();
                List<PlaylistItem> playlistItems = new List<PlaylistItem>();
                

                if (System.IO.File.Exists(Global.ConfigurationFile.LocalPath))
                {
                    using (var reader = XmlReader.Create(_fileLocation.ToString()))
                    {
                        // Catches failures from malformed XML, a bad Uri or Duration, or an
                        // unparsable Created date. Items added before the failure are kept, and
                        // only an empty result brings in the default entry below.
                        try
                        {
                            if (reader.Name == "XScreens" || reader.ReadToFollowing("XScreens"))
                            {
                                playlist.Created = ParseCreated(reader.GetAttribute("Created"));
                            }
                            
                            reader.MoveToAttribute("PlaylistItems");
                            
                            // Matches only elements named exactly Item, so ticker TItem entries
                            // are not taken. After the last Item the loop runs once more:
                            // ReadToFollowing may land on a ticker Id, but no Uri follows it, so
                            // that pass adds nothing.
                            while (reader.Name == "Item" || reader.ReadToFollowing("Item"))
                            {
                                var item = new PlaylistItem();
                                if (reader.Name == "Id" || reader.ReadToFollowing("Id"))
                                {
                                    item.Id = reader.ReadElementContentAsInt();
                                }
                                if (reader.Name == "Uri" || reader.ReadToFollowing("Uri"))
                                {
                                    // The stored text is a local path such as C:\Media\clip.mp4.
                                    // The Uri constructor turns it back into a file URI, so the
                                    // IsFile test in the type check passes.
                                    item.LocalMediaFile = new Uri(reader.ReadElementContentAsString());
                                }
                                if (reader.Name == "Duration" || reader.ReadToFollowing("Duration"))
                                {
                                    // Durations use TimeSpan's default text: 30 seconds is saved
                                    // as 00:00:30 and parsed back here.
                                    item.Duration = TimeSpan.Parse(reader.ReadElementContentAsString());
                                }
                            
                                // An entry is kept only if it has a Uri. Its type comes from the
                                // extension, and unknown types are kept as Na.
                                if (item.LocalMediaFile != null)
                                {
                                    item.Type = new Xml().GetMediaTypeFromFileExtention(item.LocalMediaFile);
                                    playlistItems.Add(item);
                                }
                            }
                            reader.Close();
                        }
                        catch (Exception)
                        {
                            // Likely the XML is broken so we just use the recovery file.
                            Global.LogWarning("No playlist set, loading default file");
                        }
                    }
                }

                // A playlist with 0 items is bad. If the playlist fails to load we fall back to the default file in the configuration directory.
                if (playlistItems.Count == 0 || !System.IO.File.Exists(Global.ConfigurationFile.LocalPath))
                {
                    // When nothing was read, because there is no file, no Item entries, or a
                    // failure before the first item, one entry is added. It plays default.swf from
                    // the configuration directory (…\ISS\default.swf, since ConfigurationPath ends
                    // in a backslash) as Flash for 30 seconds. Whether that file exists is not
                    // checked here.
                    playlistItems.Add(new PlaylistItem
                                          {
                                              Id = 1,
                                              Duration = new TimeSpan(0,0,30),
                                              LocalMediaFile = new Uri(Global.ConfigurationPath.LocalPath + "default.swf"),
                                              Type = MediaType.Flash
                                          });
                }

                // The list is copied into an ObservableCollection for binding; the item objects
                // themselves are the same ones.
                playlist.PlaylistItems = new ObservableCollection<PlaylistItem>(playlistItems);
                return playlist;
            }

            /// <summary>
            /// ToFile writes Created in the invariant culture, so a change of the user's regional
            /// format does not stop it being read. A file saved before that holds the format of
            /// the culture it was saved in, which the current culture reads when the invariant
            /// one cannot.
            /// </summary>
            private static DateTime ParseCreated(string created)
            {
                DateTime value;
                return DateTime.TryParse(created, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                    ? value
                    : DateTime.Parse(created);
            }

        }

        /// <summary>
        /// The file MUST exist to be used.
        /// </summary>
        internal class SaveXmlData
        {
            private readonly Uri _fileLocation;

            /// <summary>
            /// Location to file where data is to be saved.
            /// </summary>
            /// <param name="fileLocation"></param>
            internal SaveXmlData(Uri fileLocation)
            {
                _fileLocation = fileLocation;
            }

            /// <summary>
            /// Save a media selection to file. This should be called whenever a user selects data. 
            /// If the file already exists it is recreated.
            /// </summary>
            /// <param name="playlist">Playlist object to save to file.</param>
            /// <param name="configuration">Application Configuration object to save to file.</param>
            /// <param name="tickerItems">Ticker items to save to file.</param>
            internal void ToFile(ObservableCollection<PlaylistItem> playlist, ApplicationConfiguration configuration, ObservableCollection<TickerItem> tickerItems)
            {
                // Ensure we have the directory before starting.
                if (!System.IO.File.Exists(_fileLocation.LocalPath))
                {
                    // Ensure the path exists
                    System.IO.Directory.CreateDirectory(Global.ConfigurationPath.LocalPath);

                    // Create the file
                    System.IO.FileStream fs = System.IO.File.Create(Global.ConfigurationFile.LocalPath);
                    // The empty file is closed at once so the writer below can open it. Its
                    // creation mainly ensures the directory exists, because XmlWriter.Create
                    // rewrites the file anyway.
                    fs.Close();
                }
                
                // Always ensure we have playlist ID's
                int id = 1;
                
                // IDs are rewritten on the caller's own objects to 1..n in collection order, so a
                // list with Ids 7, 3, 9 holds 1, 2, 3 after saving.
                foreach (var item in playlist)
                {
                    item.Id = id;
                    id++;
                }

                // Always ensure we have ticker item ID's;
                id = 1;

                // Ticker IDs are numbered separately, also from 1, so a playlist item and a ticker
                // item can share an Id.
                foreach (TickerItem tickerItem in tickerItems)
                {
                    tickerItem.Id = id;
                    id++;
                }
                

                // Document conformance requires one root element. OmitXmlDeclaration stops
                // WriteStartDocument from writing an XML declaration, so the file begins directly
                // with XScreens.
                var xmlSettings=new XmlWriterSettings {ConformanceLevel = ConformanceLevel.Document, OmitXmlDeclaration = true};
                
                // The whole file is truncated and rewritten, so all three sections must be passed
                // on every save; anything not passed in is lost.
                using (var writer = XmlWriter.Create(_fileLocation.LocalPath, xmlSettings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("XScreens");
                    // Written in the invariant culture, which the loaders read back whatever the
                    // user's regional format.
                    writer.WriteAttributeString("Created", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    
                    // Application configuration
                    writer.WriteStartElement("ApplicationConfiguration");
                    // Enums are stored as invariant-culture integers, for example
                    // OperationalMode.Remote as 1 and TickerPosition.Bottom as 2, which
                    // Configuration casts back.
                    writer.WriteElementString("OperationalMode",((int)configuration.OperationalMode).ToString(CultureInfo.InvariantCulture));
                    // Booleans are stored as 1 or 0 so that ReadElementContentAsBoolean in
                    // Configuration can read them.
                    writer.WriteElementString("MuteMedia", configuration.MuteMedia ? "1" : "0");
                    writer.WriteElementString("MediaStretch",((int)configuration.MediaStretch).ToString(CultureInfo.InvariantCulture));
                    writer.WriteElementString("DisplayMode", ((int)configuration.DisplayMode).ToString(CultureInfo.InvariantCulture));
                    writer.WriteElementString("BlankSecondMonitor", configuration.BlankSecondMonitor ? "1" : "0");
                    writer.WriteElementString("ShowTicker", configuration.ShowTicker ? "1" : "0");
                    writer.WriteElementString("TickerPosition",((int)configuration.TickerPosition).ToString(CultureInfo.InvariantCulture));
                    writer.WriteElementString("EnableDebugMode", configuration.EnableDebugMode ? "1" : "0");
                    // Configuration searches for these elements in this order with a forward-only
                    // reader, so a new setting must take the same position on both sides.
                    writer.WriteElementString("RemoteUri", configuration.RemoteUri);
                    writer.WriteEndElement();

                    // Playlist
                    writer.WriteStartElement("PlaylistItems");
                    
                    foreach (var item in playlist)
                    {
                        writer.WriteStartElement("Item");
                        writer.WriteElementString("Id", item.Id.ToString());
                        // Stores the local path, for example C:\Media\clip.mp4, rather than the
                        // URI text; LoadPlaylist rebuilds a file Uri from it.
                        writer.WriteElementString("Uri", item.LocalMediaFile.LocalPath);
                        // TimeSpan's default text, for example 00:00:30, or 1.02:00:00 for one day
                        // and two hours, which LoadPlaylist parses back.
                        writer.WriteElementString("Duration", item.Duration.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    // Ticker items.
                    writer.WriteStartElement("TickerItems");

                    // Messages are written as element text; the writer escapes characters such as
                    // < and &, and the reader returns them unescaped.
                    foreach (var tickerItem in tickerItems)
                    {
                        writer.WriteStartElement("TItem");
                        writer.WriteElementString("Id", tickerItem.Id.ToString());
                        writer.WriteElementString("Message", tickerItem.Message);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
            }
        }


        /// <summary>
        /// A flat settings object filled by Load.Configuration and written by SaveXmlData.ToFile;
        /// it does no validation of its own.
        /// </summary>
        public class ApplicationConfiguration
        {
            /// <summary>
            /// Return the operational mode 
            /// Local = 0, Remote = 1
            /// </summary>
            public OperationalMode OperationalMode { get; set; }

            /// <summary>
            /// Specify whether or not to mute media play.
            /// </summary>
            public bool MuteMedia { get; set; }

            /// <summary>
            /// What type of stretch to use? Options are available in <c>System.Windows.Media.Stretch</c>
            /// </summary>
            public Stretch MediaStretch { get; set; }

            /// <summary>
            /// What type of display, ie: is this a dual or primary monitor display?
            /// </summary>
            public DisplayMode DisplayMode { get; set; }

            /// <summary>
            /// Blank the second monitor
            /// </summary>
            public bool BlankSecondMonitor { get; set; }

            /// <summary>
            /// Location to the remote configuration file. This is a URI to a resource.
            /// </summary>
            /// <value>
            /// A <see cref="System.String" /> containing the location to the remote configuration URI.
            /// </value>
            public string RemoteUri { get; set; }

            /// <summary>
            /// Boolean to display or hide tickers.
            /// </summary>
            /// <value>
            /// False by default
            /// </value>
            public bool ShowTicker { get; set; }

            /// <summary>
            /// Where to position the messages.
            /// </summary>
            public TickerPosition TickerPosition { get; set; }

            /// <summary>
            /// Enable or disable debug logging
            /// </summary>
            public bool EnableDebugMode { get; set; }
        }

        /// <summary>
        /// Created is parsed from the root element's attribute, which records the last save time.
        /// When there is no file it keeps DateTime's default.
        /// </summary>
        public class Playlist
        {
            /// <summary>
            /// Specify the playlist creation date.
            /// </summary>
            public DateTime Created { get; set; }

            /// <summary>
            /// Set by LoadPlaylist and, because of the default.swf entry, never empty after a load.
            /// </summary>
            public ObservableCollection<PlaylistItem> PlaylistItems { get; set; }
        }

        /// <summary>
        /// Only LocalMediaFile and Duration raise PropertyChanged. Id and Type are plain
        /// auto-properties, so bindings on them do not refresh, including when ToFile renumbers Id.
        /// </summary>
        public class PlaylistItem : INotifyPropertyChanged
        {
            /// <summary>
            /// ID is used for ordering purposes, not much else.
            /// </summary>
            public int Id { get; set; }
            
            private Uri _localMediaFile;
            public Uri LocalMediaFile
            {
                get
                {
                    return this._localMediaFile;
                }
                set
                {
                    this._localMediaFile = value;
                    this.OnPropertyChanged("LocalMediaFile");
                }
            }

            /// <summary>
            /// Not recomputed when LocalMediaFile changes and not saved by ToFile. LoadPlaylist
            /// derives it from the extension on every load.
            /// </summary>
            public MediaType Type { get; set; }

            private TimeSpan _duration;
            public TimeSpan Duration
            {
                get
                {
                    return this._duration;
                }
                set
                {
                    this._duration = value;
                    this.OnPropertyChanged("Duration");
                }
            }
            
            public event PropertyChangedEventHandler PropertyChanged;

            [NotifyPropertyChangedInvocator]
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // Copying the delegate to a local first means a handler removed by another thread
                // between the null test and the call cannot cause a null invocation.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Same shape as Playlist, but for ticker messages. TickerMessages returns null instead of
        /// one of these when the file is missing.
        /// </summary>
        public class TickerPlaylist
        {
            public DateTime Created { get; set; }
            public ObservableCollection<TickerItem> TickerItems { get; set; }
        }

        /// <summary>
        /// Only Message raises PropertyChanged; ToFile renumbers Id without any notification.
        /// </summary>
        public class TickerItem : INotifyPropertyChanged
        {
            public int Id { get; set; }

            private string _message;
            public string Message
            {
                get
                {
                    return this._message;
                }
                set
                {
                    this._message = value;
                    this.OnPropertyChanged("Message");
                }
            }


            public event PropertyChangedEventHandler PropertyChanged;

            [NotifyPropertyChangedInvocator]
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// These numbers are what ToFile writes, so changing them would load existing files as a
        /// different mode.
        /// </summary>
        public enum OperationalMode
        {
            /// <summary>
            /// Locally stored communications
            /// </summary>
            Local = 0,

            /// <summary>
            /// Remotely stored communications
            /// </summary>
            Remote = 1
        }

        /// <summary>
        /// Stored as 0, 1 or 2. Bottom is the default only when there is no file; a file without a
        /// TickerPosition element gives Top (0).
        /// </summary>
        public enum TickerPosition
        {
            Top = 0,
            Middle = 1,
            Bottom = 2
        }
    }
}

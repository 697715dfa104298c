using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CorporateScreenSaver.Data;
using Xunit;
using static CorporateScreenSaver.Data.Xml;

namespace CorporateScreenSaver.Tests
{
    /// <summary>
    /// Each test points Global's settings file at a file of its own; the tests of one class never
    /// run at the same time, so they cannot see each other's file.
    /// </summary>
    public class SettingsFileTests : IDisposable
    {
        private readonly string _folder;
        private readonly Uri _file;

        public SettingsFileTests()
        {
            _folder = Path.Combine(Path.GetTempPath(), "ISS-Tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(_folder);
            _file = new Uri(_folder + "ISS.XML");
            Global.ConfigurationPath = new Uri(_folder);
            Global.ConfigurationFile = _file;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Writes the file as SaveXmlData.ToFile lays it out: no declaration, no white space, and
        /// Created in the invariant culture unless another format is given.
        /// </summary>
        private void WriteSettings(DateTime created, string[] items, string[] tickerItems, IFormatProvider dateFormat = null)
        {
            var xml = new StringBuilder();
            xml.Append("<XScreens Created=\"").Append(created.ToString(dateFormat ?? CultureInfo.InvariantCulture)).Append("\">");
            xml.Append("<ApplicationConfiguration><OperationalMode>0</OperationalMode><MuteMedia>1</MuteMedia>" +
                       "<MediaStretch>0</MediaStretch><DisplayMode>0</DisplayMode><BlankSecondMonitor>1</BlankSecondMonitor>" +
                       "<ShowTicker>1</ShowTicker><TickerPosition>2</TickerPosition><EnableDebugMode>0</EnableDebugMode>" +
                       "<RemoteUri /></ApplicationConfiguration>");
            xml.Append("<PlaylistItems>").Append(string.Concat(items)).Append("</PlaylistItems>");
            xml.Append("<TickerItems>").Append(string.Concat(tickerItems)).Append("</TickerItems>");
            xml.Append("</XScreens>");
            File.WriteAllText(_file.LocalPath, xml.ToString());
        }

        private string Item(int id, string fileName, string duration)
        {
            return "<Item><Id>" + id + "</Id><Uri>" + _folder + fileName + "</Uri><Duration>" + duration + "</Duration></Item>";
        }

        private static string TItem(int id, string message)
        {
            return "<TItem><Id>" + id + "</Id>" + (message == null ? "" : "<Message>" + message + "</Message>") + "</TItem>";
        }

        [Fact]
        public void LoadPlaylistGivesTheItemsInFileOrderTypedByExtension()
        {
            var created = new DateTime(2026, 11, 30, 9, 15, 0);
            WriteSettings(created,
                new[]
                {
                    Item(1, "intro.mp4", "00:01:00"),
                    Item(2, "logo.png", "00:00:10"),
                    Item(3, "banner.swf", "00:00:30"),
                    Item(4, "promo.flv", "00:02:05"),
                    Item(5, "notes.txt", "00:00:05")
                },
                new[] { TItem(1, "Welcome") });

            var playlist = new Load(_file).LoadPlaylist();

            Assert.Equal(created, playlist.Created);
            Assert.Equal(new[]
            {
                Tuple.Create(1, _folder + "intro.mp4", TimeSpan.FromMinutes(1), MediaType.Video),
                Tuple.Create(2, _folder + "logo.png", TimeSpan.FromSeconds(10), MediaType.StillImage),
                Tuple.Create(3, _folder + "banner.swf", TimeSpan.FromSeconds(30), MediaType.Flash),
                Tuple.Create(4, _folder + "promo.flv", new TimeSpan(0, 2, 5), MediaType.FlashVideo),
                Tuple.Create(5, _folder + "notes.txt", TimeSpan.FromSeconds(5), MediaType.Na)
            }, playlist.PlaylistItems.Select(i => Tuple.Create(i.Id, i.LocalMediaFile.LocalPath, i.Duration, i.Type)));
            Assert.True(playlist.PlaylistItems.All(i => i.LocalMediaFile.IsFile));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LoadPlaylistFallsBackToTheDefaultMovieWhenNoItemCanBeRead(bool malformed)
        {
            if (malformed) File.WriteAllText(_file.LocalPath, "<XScreens Created=\"x\"><PlaylistItems><Item><Id>1</Item>");
            else WriteSettings(DateTime.Now, new string[0], new[] { TItem(1, "Welcome") });

            var playlist = new Load(_file).LoadPlaylist();

            var item = Assert.Single(playlist.PlaylistItems);
            Assert.Equal(_folder + "default.swf", item.LocalMediaFile.LocalPath);
            Assert.Equal(MediaType.Flash, item.Type);
            Assert.Equal(TimeSpan.FromSeconds(30), item.Duration);
        }

        [Fact]
        public void TickerMessagesGivesTheMessagesInOrderAndDropsItemsWithoutOne()
        {
            var created = new DateTime(2026, 12, 1, 17, 45, 30);
            WriteSettings(created,
                new[] { Item(1, "intro.mp4", "00:01:00") },
                new[] { TItem(1, "Canteen opens at 8"), TItem(2, "R&amp;D: build &lt;3.2&gt; is out"), TItem(3, null) });

            var ticker = new Load(_file).TickerMessages();

            Assert.Equal(created, ticker.Created);
            Assert.Equal(new[] { "Canteen opens at 8", "R&D: build <3.2> is out" },
                ticker.TickerItems.Select(t => t.Message));
        }

        [Fact]
        public void CreatedIsReadAfterTheRegionalFormatChanges()
        {
            var created = new DateTime(2026, 11, 30, 9, 15, 0);
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                WriteSettings(created, new[] { Item(1, "intro.mp4", "00:01:00") }, new[] { TItem(1, "Welcome") });
                var playlist = new Load(_file).LoadPlaylist();
                Assert.Equal(created, playlist.Created);
                Assert.Equal(_folder + "intro.mp4", Assert.Single(playlist.PlaylistItems).LocalMediaFile.LocalPath);
                Assert.Equal(created, new Load(_file).TickerMessages().Created);

                // A file saved in the regional format of its day is still read in that format.
                WriteSettings(created, new[] { Item(1, "intro.mp4", "00:01:00") }, new[] { TItem(1, "Welcome") }, CultureInfo.CurrentCulture);
                Assert.Equal(created, new Load(_file).TickerMessages().Created);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TickerMessagesIsNullWithoutASettingsFile()
        {
            Assert.Null(new Load(_file).TickerMessages());
        }

        [Theory]
        [InlineData("file:///media/intro.mp4", MediaType.Video)]
        [InlineData("file:///media/INTRO.WMV", MediaType.Video)]
        [InlineData("file:///media/logo.Png", MediaType.StillImage)]
        [InlineData("file:///media/banner.SWF", MediaType.Flash)]
        [InlineData("file:///media/promo.flv", MediaType.FlashVideo)]
        [InlineData("file:///media/photo.jpeg", MediaType.Na)]
        [InlineData("file:///media/README", MediaType.Na)]
        [InlineData("http://media.example/intro.mp4", MediaType.Na)]
        public void MediaTypeComesFromTheExtensionOfALocalFile(string uri, MediaType expected)
        {
            Assert.Equal(expected, new Xml().GetMediaTypeFromFileExtention(new Uri(uri)));
        }
    }
}

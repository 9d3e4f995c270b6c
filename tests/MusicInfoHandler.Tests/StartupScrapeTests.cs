/*
 * Checks the scrape that registration starts in the background. Album and artist info goes into
 * the music database and images go under the thumbs folders, with the source of each taken from
 * what the sample catalogue holds. Each test starts a host on a new data folder with the library
 * below and waits for the scrapes. It then reads rows and compares saved files byte for byte with
 * the images served at their URLs. Settings passed to TestHost switch parts off or choose the text
 * language.
 */
using System.IO;
using Xunit;

namespace MusicInfoHandler.Tests
{
  public class StartupScrapeTests
  {
    /// <summary>
    /// Parachutes spans two tracks but yields one row. Keane's album is not stored, so only two
    /// album rows result, and Nirvana and The Unknown Band are not resolved.
    /// </summary>
    private const string Library = "Coldplay|Coldplay|Parachutes|Yellow\nColdplay|Coldplay|Parachutes|Shiver\n" +
                                   "Coldplay|Coldplay|X&Y|Fix You\nKeane|Keane|Unknown Demos|Somewhere\n" +
                                   "Nirvana|Nirvana|Bleach|About a Girl\nThe Unknown Band|The Unknown Band|Nothing|Silence\n";

    /// <summary>
    /// These are URL prefixes served by the web-service replacement. Image fetches the expected
    /// bytes from the same place.
    /// </summary>
    private const string FanArt = "http://assets.fanart.tv/fanart/music/coldplay/";
    private const string AudioDb = "http://www.theaudiodb.com/images/media/";

    [Fact]
    public void RegistrationScrapesAlbumsThenArtistsAndStoresInfoAndImages()
    {
      var host = new TestHost(Library).WaitForScrapes();

      // Each row ends with strTracks, whose entries are number@title@duration, each closed by '|'.
      // That is why the string ends in '|'.
      Assert.Equal(new[]
                     {
                       "parachutes|coldplay|2000|Parachutes is the debut album by Coldplay.|1@Don't Panic@137|2@Shiver@304|1@Bonus@100|",
                       "x&y|coldplay|2005|X&Y is the third album by Coldplay.|1@Square One@287|"
                     }, host.Rows("select strAlbum, strArtist, iYear, strReview, strTracks from albuminfo order by 1"));
      Assert.Equal(new[]
                     {
                       "coldplay|1996|Coldplay are a British rock band formed in London in 1996.",
                       "keane|1995|Keane are an English rock band from Battle, East Sussex."
                     }, host.Rows("select strArtist, strBorn, strAMGBio from artistinfo order by 1"));

      // Album art: fanart.tv where it has some, else TheAudioDB; the small thumb is the preview.
      Assert.Equal(TestHost.Image(FanArt + "parachutes/albumcover-1.jpg/preview"), File.ReadAllBytes(host.Thumb(@"Music\Albums", "coldplay-parachutes")));
      // The large cover is the full image, while the small thumb is its preview.
      Assert.Equal(TestHost.Image(FanArt + "parachutes/albumcover-1.jpg"), File.ReadAllBytes(host.Thumb(@"Music\Albums", "coldplay-parachutes", true)));
      Assert.Equal(TestHost.Image(FanArt + "parachutes/cdart-1.jpg"), File.ReadAllBytes(host.Thumb(@"Music\cdArt", "coldplay-parachutes")));
      Assert.Equal(TestHost.Image(AudioDb + "album/thumb/xy.jpg/preview"), File.ReadAllBytes(host.Thumb(@"Music\Albums", "coldplay-x&y")));
      Assert.Equal(TestHost.Image(AudioDb + "album/cdart/xy.jpg"), File.ReadAllBytes(host.Thumb(@"Music\cdArt", "coldplay-x&y")));

      // Artist art: thumb, logo and at most three fan art images.
      Assert.Equal(TestHost.Image(FanArt + "artistthumb-1.jpg"), File.ReadAllBytes(host.Thumb(@"Music\Artists", "coldplay", true)));
      Assert.Equal(TestHost.Image(FanArt + "musiclogo-1.jpg"), File.ReadAllBytes(host.Thumb(@"Music\ClearArt", "coldplay")));
      // Fan art files are numbered from {1}. The file for {3} exists and {4} does not, which shows
      // the limit of three.
      Assert.Equal(TestHost.Image(FanArt + "artistbackground-3.jpg"), File.ReadAllBytes(host.Thumb(@"Skin FanArt\UserDef\music", "coldplay {3}")));
      Assert.False(File.Exists(host.Thumb(@"Skin FanArt\UserDef\music", "coldplay {4}")));
      // Keane's thumb and fan art come from the TheAudioDB URLs rather than fanart.tv.
      Assert.Equal(TestHost.Image(AudioDb + "artist/thumb/keane.jpg"), File.ReadAllBytes(host.Thumb(@"Music\Artists", "keane", true)));
      Assert.Equal(TestHost.Image(AudioDb + "artist/fanart/keane-2.jpg"), File.ReadAllBytes(host.Thumb(@"Skin FanArt\UserDef\music", "keane {2}")));

      // Unknown and ambiguous names are skipped and logged.
      Assert.Contains("Unable to locate artist on theaudiodb.com: nirvana", host.Log);
      Assert.Contains("Unable to locate artist on theaudiodb.com: the unknown band", host.Log);
      Assert.False(File.Exists(host.Thumb(@"Music\Artists", "nirvana")));
    }

    [Fact]
    public void TextComesInTheChosenLanguageAndInEnglishOnlyWhenFallbackIsOn()
    {
      var german = new TestHost(Library, new[] {"language=Deutsch"}).WaitForScrapes();
      // Without the fallback, text missing in German is stored empty, as for the X&Y review and
      // Keane's biography.
      Assert.Equal(new[] {"parachutes|Parachutes ist das Debütalbum von Coldplay.", "x&y|"},
                   german.Rows("select strAlbum, strReview from albuminfo order by 1"));
      Assert.Equal(new[] {"keane|"}, german.Rows("select strArtist, strAMGBio from artistinfo where strArtist = 'keane'"));

      var fallback = new TestHost(Library, new[] {"language=Deutsch", "defaultToEnglish=yes"}).WaitForScrapes();
      Assert.Equal(new[] {"parachutes|Parachutes ist das Debütalbum von Coldplay.", "x&y|X&Y is the third album by Coldplay."},
                   fallback.Rows("select strAlbum, strReview from albuminfo order by 1"));
    }

    [Fact]
    public void OptionSwitchedOffLeavesItsPartOut()
    {
      // Only the named parts are off: album rows are still stored, and CD art and artist thumbs
      // are still saved.
      var host = new TestHost(Library, new[] {"albumcovers=no", "artistbio=no", "artistfanart=no"}).WaitForScrapes();

      Assert.Empty(host.Rows("select * from artistinfo"));
      Assert.Equal(2, host.Rows("select * from albuminfo").Length);
      Assert.False(File.Exists(host.Thumb(@"Music\Albums", "coldplay-parachutes")));
      Assert.False(File.Exists(host.Thumb(@"Skin FanArt\UserDef\music", "coldplay {1}")));
      Assert.True(File.Exists(host.Thumb(@"Music\cdArt", "coldplay-parachutes")));
      Assert.True(File.Exists(host.Thumb(@"Music\Artists", "coldplay")));
    }
  }
}

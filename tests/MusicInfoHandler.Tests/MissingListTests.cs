/*
 * Checks what the three missing lists show. Each entry carries the large thumb the startup scrape
 * saved, the header gives the module and item count, and back or the ".." entry returns to the
 * menu. The second test shows that some library names are dropped. It also shows that entries
 * already present in artistinfo or albuminfo are left out even when their case differs.
 */
using MediaPortal.Music.Database;
using Xunit;

namespace MusicInfoHandler.Tests
{
  public class MissingListTests
  {
    [Fact]
    public void ListsShowWhatTheLibraryLacksWithTheScrapedThumbs()
    {
      var host = new TestHost("Coldplay|Coldplay|Parachutes|Yellow\nKeane|Keane|Live Demos|Somewhere\n",
                              new[] {"artistbio=no", "albumreview=no"}).WaitForScrapes();
      host.Run("open 1599");

      string artists = host.Run("pick 0");
      Assert.Contains("1: Coldplay |  | " + host.Thumb(@"Music\Artists", "coldplay", true), artists);
      Assert.Contains("2: Keane |  | " + host.Thumb(@"Music\Artists", "keane", true), artists);
      Assert.Contains("#currentmodule: Missing Artists  #itemcount: 2", artists);
      Assert.Contains("2: Missing Albums", host.Run("back"));

      Assert.Contains("#currentmodule: Missing Album Artists  #itemcount: 2", host.Run("pick 1"));
      Assert.Contains("2: Missing Albums", host.Run("pick 0"));

      string albums = host.Run("pick 2");
      Assert.Contains("1: coldplay - parachutes |  | " + host.Thumb(@"Music\Albums", "coldplay-parachutes", true), albums);
      // Live Demos got no cover, so its thumb column is empty.
      Assert.Contains("2: keane - live demos |  | \n", albums.Replace("\r", ""));
      Assert.Contains("#currentmodule: Missing Albums  #itemcount: 2", albums);
    }

    [Fact]
    public void ListsDropBlankUnknownAndVariousNamesAndWhatHasInfo()
    {
      var host = new TestHost("Blur|Blur|Parklife|Girls\nUNKNOWN|Unknown|Hits|One\nVarious|VARIOUS ARTISTS|Hits|Two\n" +
                              " |various|Mix|Three\nOasis|Oasis|Definitely Maybe|Live Forever\n").WaitForScrapes();
      // These rows differ in case from the library yet still remove Oasis from the artist lists
      // and Parklife from the album list.
      MusicDatabase.Instance.AddArtistInfo(new ArtistInfo {Artist = "oasis"});
      MusicDatabase.Instance.AddAlbumInfo(new AlbumInfo {Album = "Parklife", Artist = "BLUR"});
      host.Run("open 1599");

      Assert.Contains("0: .. |  | \n  1: Blur |  | \n#currentmodule: Missing Artists  #itemcount: 1", host.Run("pick 0").Replace("\r", ""));
      host.Run("back");
      Assert.Contains("0: .. |  | \n  1: Blur |  | \n#currentmodule: Missing Album Artists  #itemcount: 1", host.Run("pick 1").Replace("\r", ""));
      host.Run("back");
      // The album list keeps entries whose album artist is unknown or various, lower-cased,
      // although the artist lists drop those names.
      Assert.Contains("0: .. |  | \n  1: oasis - definitely maybe |  | \n  2: unknown - hits |  | \n  3: various - mix |  | \n" +
                      "#currentmodule: Missing Albums  #itemcount: 3", host.Run("pick 2").Replace("\r", ""));
    }
  }
}

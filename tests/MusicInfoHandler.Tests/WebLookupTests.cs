/*
 * Checks the web lookups of the startup scrape against the sample catalogue. An artist is stored
 * only when the MusicBrainz search gives exactly one match carrying an Allmusic relation. Each
 * album that is found gets its Allmusic album page stored. Skipped artists leave log lines giving
 * the reason.
 */
using Xunit;

namespace MusicInfoHandler.Tests
{
  public class WebLookupTests
  {
    /// <summary>
    /// Of these artists, only Radiohead ends up in artistinfo. The others show the two-match,
    /// no-relation and no-match cases.
    /// </summary>
    private const string Library = "Radiohead|Radiohead|OK Computer|Airbag\nPortishead|Portishead|Dummy|Roads\n" +
                                   "Genesis|Genesis|Selling England by the Pound|Firth of Fifth\n" +
                                   "Massive Attack|Massive Attack|Mezzanine|Angel\nThe Unknown Band|The Unknown Band|Nothing|Silence\n";

    [Fact]
    public void ArtistPassStoresTheAllmusicPageOfTheOneExactMusicBrainzMatch()
    {
      var host = new TestHost(Library).WaitForScrapes();

      Assert.Equal(new[] {"Radiohead|Formed 1985 in Abingdon, England|1980s - 2020s|Pop/Rock|Alternative Pop/Rock, Art Rock|Radiohead are an English rock band from Abingdon."},
                   host.Rows("select strArtist, strBorn, strYearsActive, strGenres, strStyles, strAMGBio from artistinfo"));
    }

    [Fact]
    public void AlbumPassStoresTheAllmusicAlbumPageOfEachAlbumFound()
    {
      var host = new TestHost(Library).WaitForScrapes();

      // Album rows keep the library's album artist in strArtist and a lower-cased copy in
      // strAlbumArtist.
      Assert.Equal(new[]
                     {
                       "dummy|Portishead|portishead|1994|A defining record of trip hop.",
                       "mezzanine|Massive Attack|massive attack|1998|Darker and heavier than its forerunners.",
                       "ok computer|Radiohead|radiohead|1997|A landmark album of the late nineties."
                     }, host.Rows("select strAlbum, strArtist, strAlbumArtist, iYear, strReview from albuminfo order by 1"));
    }

    [Fact]
    public void ArtistsWithoutOneExactMatchOrAnAllmusicRelationAreSkippedAndLogged()
    {
      var host = new TestHost(Library).WaitForScrapes();

      Assert.Contains("Processing Artist: Genesis\n", host.Log.Replace("\r", ""));
      // The spacing inside these messages is part of what is matched.
      Assert.Contains("Unable to process artist.  2 matches found", host.Log);
      Assert.Contains("Unable to process artist.   No AMG relation found", host.Log);
      Assert.Contains("Unable to process artist.  0 matches found", host.Log);
      // The check is by name, so any other artist stored from the library would fail it.
      Assert.Empty(host.Rows("select * from artistinfo where strArtist <> 'Radiohead'"));
    }
  }
}

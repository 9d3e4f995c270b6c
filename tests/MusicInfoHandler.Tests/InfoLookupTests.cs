/*
 * Exercises the manual lookups run from the missing lists. Picking an artist or album entry
 * searches the web-service replacement and answers its dialogs from the scripted console lines. It
 * then stores the result in the music database and drops the entry from the reloaded list. Each
 * test opens window 1599 and one list through OpenList, then checks the printed output and the
 * rows read back joined with '|'.
 */
using MediaPortal.Profile;
using Xunit;

namespace MusicInfoHandler.Tests
{
  public class InfoLookupTests
  {
    private const string Library = "Portishead|Portishead|Third|Machine Gun\nGenesis|Genesis|Selling England by the Pound|Firth of Fifth\n" +
                                   "The Unknown Band|The Unknown Band|Nothing|Silence\n";

    /// <summary>
    /// Waits for the startup scrapes first, so their database writes are done before any pick. The
    /// list argument is the menu index: 0 is Missing Artists and 2 is Missing Albums.
    /// </summary>
    private static TestHost OpenList(string library, string list)
    {
      var host = new TestHost(library).WaitForScrapes();
      host.Run("open 1599");
      host.Run("pick " + list);
      return host;
    }

    [Fact]
    public void PickedArtistIsLookedUpStoredShownAndLeavesTheList()
    {
      var host = OpenList(Library, "0");

      // The answer "n" declines the refresh prompt shown after the info. The reloaded list then
      // counts two of the three artists.
      string output = host.Run("pick 2", "n");

      Assert.Contains("[Artist info] Portishead  Born: Formed 1991 in Bristol, England  Active: 1990s - 2010s", output);
      Assert.Contains("#currentmodule: Missing Artists  #itemcount: 2", output);
      Assert.Equal(new[] {"Portishead|Trip-Hop|Portishead are a trip hop band from Bristol."},
                   host.Rows("select strArtist, strStyles, strAMGBio from artistinfo"));
    }

    [Fact]
    public void SeveralArtistsAreOfferedCancelEndsAndNoMatchSaysNotFound()
    {
      var host = OpenList(Library, "0");

      // An empty answer cancels the choice between the two matches. Nothing is stored and no
      // not-found message is printed.
      string cancelled = host.Run("pick 1", "");
      Assert.Contains("0: Genesis - Pop/Rock  1960s - 2020s", cancelled);
      Assert.Contains("1: Genesis - Electronic  2000s", cancelled);
      Assert.DoesNotContain("[No artist found]", cancelled);

      Assert.Contains("[No artist found]", host.Run("pick 3"));

      // Answer "1" takes the second match offered, and "n" declines the refresh. Only this pick
      // stores a row.
      Assert.Contains("Bio: Genesis is a German electronic project.", host.Run("pick 1", "1", "n"));
      Assert.Equal(new[] {"Genesis|Genesis is a German electronic project."}, host.Rows("select strArtist, strAMGBio from artistinfo"));
    }

    [Fact]
    public void RefreshDeletesTheStoredInfoAndLooksAgain()
    {
      var host = OpenList(Library, "0");

      // Answering "y" to refresh deletes the stored row and runs the lookup again, so both the
      // lookup line and the info appear twice. The final "n" ends it, leaving one row.
      string output = host.Run("pick 2", "y", "n");

      Assert.Equal(2, output.Split(new[] {"[Artist info] Portishead"}, System.StringSplitOptions.None).Length - 1);
      Assert.Equal(2, output.Split(new[] {"[Looking up artist] Portishead"}, System.StringSplitOptions.None).Length - 1);
      Assert.Single(host.Rows("select * from artistinfo"));
    }

    [Fact]
    public void PrefixedNameIsSearchedWithItsPrefixRestoredAndStoredAsInTheLibrary()
    {
      var host = new TestHost("Verve, The|Verve, The|Urban Hymns|Lucky Man\n").WaitForScrapes();
      // The setting is switched on only after the startup scrape, so it affects just this manual
      // lookup. The stored row keeps the library's form of the name.
      MPSettings.Instance.SetValueAsBool("musicfiles", "stripartistprefixes", true);
      host.Run("open 1599");
      host.Run("pick 0");

      host.Run("pick 1", "n");

      Assert.Equal(new[] {"Verve, The|The Verve were an English rock band from Wigan."}, host.Rows("select strArtist, strAMGBio from artistinfo"));
    }

    [Fact]
    public void PickedAlbumIsLookedUpOnTheChosenArtistStoredAndShown()
    {
      var host = OpenList(Library, "2");

      // Answer "0" takes the first artist offered for the album, and "n" declines the refresh.
      // Names are stored lower-cased, as shown in the album list.
      string output = host.Run("pick 1", "0", "n");

      Assert.Contains("[Album info] genesis - selling england by the pound (1973)", output);
      Assert.Contains("Review: Genesis at the height of their progressive phase.", output);
      Assert.Equal(new[] {"selling england by the pound|genesis|Prog-Rock"}, host.Rows("select strAlbum, strArtist, strStyles from albuminfo where strArtist = 'genesis'"));
      // After the refresh prompt, the reloaded list no longer holds the looked-up album.
      Assert.DoesNotContain("genesis - selling", output.Substring(output.IndexOf("refresh?")));
    }

    [Fact]
    public void AlbumNotFoundDirectlyIsChosenFromTheDiscographyByClosestName()
    {
      var host = OpenList("Radiohead|Radiohead|Amnesiac (Special Edition)|Knives Out\nThe Unknown Band|The Unknown Band|Nothing|Silence\n", "2");

      // The suffixed album has no direct match, so the discography is offered. Answer "0" takes
      // the closest name, and the row keeps the library's album name.
      string output = host.Run("pick 1", "0", "n");

      Assert.Contains("0: Amnesiac  \n  1: I Might Be Wrong  \n  2: OK Computer  \n", output.Replace("\r", ""));
      Assert.Equal(new[] {"amnesiac (special edition)|radiohead|The companion piece to Kid A."},
                   host.Rows("select strAlbum, strArtist, strReview from albuminfo"));
      // After the reload, index 1 is the unknown band's album, which has no match.
      Assert.Contains("[No album found]", host.Run("pick 1"));
    }
  }
}

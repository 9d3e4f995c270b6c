/*
 * Checks that picking an artist in the missing-artists list opens window 5198 with that artist's
 * thumbs downloaded to temporary files, and that going back deletes those files.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace MusicInfoHandler.Tests
{
  public class ArtistThumbsTests
  {
    [Fact]
    public void PickedArtistsThumbsAreDownloadedToTemporaryFilesThatGoWithTheWindow()
    {
      var host = new TestHost("Coldplay|Coldplay|Live 2003|Politik\nKeane|Keane|Live Demos|Somewhere\n").WaitForScrapes();
      host.Run("open 1599");
      Assert.Contains("1: Keane", host.Run("pick 3"));

      string list = host.Run("pick 0");
      // The downloads finish in the background. The list is read again every 100 ms, for up to ten
      // seconds, until two items show a third column, which holds the temporary file path.
      for (int i = 0; i < 100 && Regex.Matches(list, @"\.jpg \|  \| \S").Count < 2; i++)
      {
        Thread.Sleep(100);
        list = host.Run("list");
      }

      var items = Regex.Matches(list, @"\d: (\S+) \|  \| (\S+)").Cast<Match>().ToList();
      Assert.StartsWith("window 5198", list);
      Assert.Equal(new[] {"artistthumb-1.jpg", "artistthumb-2.jpg"}, items.Select(m => Path.GetFileName(m.Groups[1].Value)));
      // Group 1 is the thumb URL and group 2 is its temporary copy. The bytes of each copy must
      // equal what that URL serves.
      foreach (Match item in items) Assert.Equal(TestHost.Image(item.Groups[1].Value), File.ReadAllBytes(item.Groups[2].Value));

      Assert.Contains("3: Artist Thumbs", host.Run("back"));
      Assert.All(items, item => Assert.False(File.Exists(item.Groups[2].Value)));
    }
  }
}

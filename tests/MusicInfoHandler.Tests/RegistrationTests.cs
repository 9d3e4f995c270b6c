/*
 * Checks the host's startup output: the plug-in description, its home button and setup flag, and
 * the registration of windows 1599 and 5198. It then checks that opening 1599 shows the menu of
 * three lists whose indexes the other tests pick.
 */
using Xunit;

namespace MusicInfoHandler.Tests
{
  public class RegistrationTests
  {
    [Fact]
    public void HostListsThePluginAndRegistersBothWindowsWithTheirSkins()
    {
      var host = new TestHost().WaitForScrapes();
      string output = host.Output.ToString();

      Assert.Contains("plug-in: MusicInfoHandler GUI - GUI For Album / Artist scraping, by plugin_dev", output);
      Assert.Contains("home button: MusicInfoHandler (hover_my music.png), window id: 1599, setup: True", output);
      Assert.Contains("icons load: True", output);
      Assert.Contains("registered window 1599: MusicInfoHandlerGUI", output);
      Assert.Contains("registered window 5198: MusicThumbHandler", output);

      string menu = host.Run("open 1599");
      Assert.Contains("0: Missing Artists", menu);
      Assert.Contains("1: Missing Album Artists", menu);
      Assert.Contains("2: Missing Albums", menu);
    }
  }
}

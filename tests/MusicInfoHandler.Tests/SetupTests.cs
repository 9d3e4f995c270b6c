/*
 * Drives the setup form on the UI thread. It opens the form with the setup command, reads and
 * changes its controls, and checks that OK writes the changed values to the musicinfohandler
 * section of MediaPortal.xml. A second opening shows that the first form was disposed and that the
 * saved values are shown again.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MediaPortal.Profile;
using Xunit;

namespace MusicInfoHandler.Tests
{
  public class SetupTests
  {
    private static Form ShowSetup(TestHost host)
    {
      host.Run("setup");
      Form form = null;
      // Controls belong to the main form's thread, so the lookup here and every control access go
      // through OnUiThread.
      TestHost.OnUiThread(() => form = Application.OpenForms.Cast<Form>().Last(f => f.Name == "ConfigForm"));
      return form;
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
      return (T)form.Controls.Find(name, true).Single();
    }

    [Fact]
    public void SetupShowsTheSavedSettingsAndOkSavesTheChangedOnes()
    {
      var host = new TestHost().WaitForScrapes();
      Form first = ShowSetup(host);
      string shownLanguage = null;
      TestHost.OnUiThread(() =>
        {
          shownLanguage = Find<ComboBox>(first, "cmbLanguage").Text;
          Find<CheckBox>(first, "chkCDArt").Checked = false;
          Find<ComboBox>(first, "cmbLanguage").Text = "Deutsch";
          Find<Button>(first, "btnOK").PerformClick();
        });

      Assert.Equal("English", shownLanguage);
      // The values are read through a new settings object and from the file itself, so the check
      // covers what was saved.
      var settings = new MPSettings();
      Assert.False(settings.GetValueAsBool("musicinfohandler", "albumcdart", true));
      Assert.Equal("Deutsch", settings.GetValueAsString("musicinfohandler", "language", "English"));
      Assert.Contains("<entry name=\"language\">Deutsch</entry>", File.ReadAllText(Config.GetFile(Config.Dir.Config, "MediaPortal.xml")));

      Form second = ShowSetup(host);
      bool[] shown = null;
      TestHost.OnUiThread(() =>
        {
          shown = new[]
                    {
                      first.IsDisposed, Find<CheckBox>(second, "chkCDArt").Checked, Find<CheckBox>(second, "chkCoverArt").Checked,
                      Find<ComboBox>(second, "cmbLanguage").Text == "Deutsch"
                    };
          second.Close();
        });
      // The cover art box was left unchanged and stays checked.
      Assert.Equal(new[] {true, false, true, true}, shown);
    }
  }
}

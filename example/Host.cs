// The example host: does the MediaPortal host's part for the plug-in, and no more. It loads the
// built plug-in, lists its ISetupForm, registers its windows and runs typed commands. See README.md.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;
using MediaPortal.Music.Database;
using Mono.Data.Sqlite;

namespace ExampleHost
{
  /// <summary>
  /// Start fills GUIWindowManager with the plug-in's windows. Execute and PrintActiveWindow then
  /// drive and show whichever window is active, writing all output to the writer given here.
  /// </summary>
  public class Host
  {
    private readonly TextWriter _out;

    public Host(TextWriter output)
    {
      _out = output;
    }

    /// <summary>
    /// Set during Start to the last registered window that implements ISetupForm. It stays null if
    /// no window does, and then the setup command does nothing.
    /// </summary>
    public ISetupForm SetupForm { get; private set; }

    /// <summary>Points the host at the data folder, then loads the plug-in and registers its windows.</summary>
    public void Start(string dataFolder)
    {
      // Must run first, because the skin copy, the library import and every Config path the
      // plug-in resolves later are all taken relative to this folder.
      Config.SetBaseFolder(dataFolder);
      // Skins are copied before any window is registered, because GUIWindowManager.Add calls each
      // window's Init, which loads its skin file. A false result from Add is reported below as a
      // skin failure.
      InstallSkins();
      ImportLibrary();

      Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MusicInfoHandlerGUI.dll"));
      foreach (Type type in plugin.GetTypes().Where(t => typeof(GUIWindow).IsAssignableFrom(t) && !t.IsAbstract))
      {
        var window = (GUIWindow)Activator.CreateInstance(type);
        var setupForm = window as ISetupForm;
        if (setupForm != null)
        {
          SetupForm = setupForm;
          PrintSetupForm(setupForm, type);
        }
        // GetID is read after Add, so it shows the id the window holds once Init has run. A window
        // whose Init fails is not put in the manager.
        _out.WriteLine(GUIWindowManager.Add(window) ? "registered window {0}: {1}" : "window {0}: {1} failed to load its skin",
                       window.GetID, type.Name);
      }
    }

    private void PrintSetupForm(ISetupForm form, Type type)
    {
      string text, image, imageFocus, picture;
      bool home = form.GetHome(out text, out image, out imageFocus, out picture);
      var icons = (PluginIconsAttribute)type.GetCustomAttributes(typeof(PluginIconsAttribute), false).FirstOrDefault();
      _out.WriteLine("plug-in: {0} - {1}, by {2}", form.PluginName(), form.Description(), form.Author());
      _out.WriteLine("  home button: {0} ({1}), window id: {2}, setup: {3}", home ? text : "none", picture, form.GetWindowId(), form.HasSetup());
      // Short-circuits: both resource names must exist in the plug-in assembly and decode as
      // images.
      _out.WriteLine("  icons load: {0}", icons != null && IconLoads(type.Assembly, icons.ActivatedResourceName) &&
                                          IconLoads(type.Assembly, icons.DeactivatedResourceName));
    }

    /// <summary>
    /// Gives false for an absent resource. An embedded resource that is not an image makes
    /// Image.FromStream throw rather than return false.
    /// </summary>
    private static bool IconLoads(Assembly assembly, string resourceName)
    {
      using (Stream stream = assembly.GetManifestResourceStream(resourceName))
      {
        if (stream == null) return false;
        using (Image.FromStream(stream)) return true;
      }
    }

    /// <summary>Copies the plug-in's skin files into the data folder's skin folder, as its installer does.</summary>
    private static void InstallSkins()
    {
      string skinFolder = Config.GetFolder(Config.Dir.Skin);
      Directory.CreateDirectory(skinFolder);
      // Only the *.xml files of the skin folder beside the executable are copied. A file already
      // in the data folder is kept, so local edits to it survive a restart.
      foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "skin"), "*.xml"))
      {
        string target = Path.Combine(skinFolder, Path.GetFileName(file));
        if (!File.Exists(target)) File.Copy(file, target);
      }
    }

    /// <summary>
    /// Fills a new music database from library.txt in the data folder, as the host's share scan
    /// would: one track a line, artist, album artist, album and title separated by tabs.
    /// </summary>
    private static void ImportLibrary()
    {
      string library = Config.GetFile(Config.Dir.Base, "library.txt");
      // Import runs at most once. It is skipped when there is no library.txt, or when the tracks
      // table already has rows (the count comes back as the text "0" for an empty table).
      if (!File.Exists(library) || MusicDatabase.DirectExecute("select count(*) from tracks").Rows[0].fields[0] != "0") return;

      using (var connection = new SqliteConnection("Data Source=" + Config.GetFile(Config.Dir.Database, MusicDatabase.FileName)))
      {
        connection.Open();
        // Blank lines are skipped. A line "A<tab>B<tab>C<tab>T" gives f = {A, B, C, T}, bound as
        // @p0 to @p3 in the tracks insert.
        foreach (string[] f in File.ReadAllLines(library).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')))
        {
          Execute(connection, "insert into tracks (strArtist, strAlbumArtist, strAlbum, strTitle) values (@p0, @p1, @p2, @p3)", f);
          // Artist and album artist rows are added only when missing, so an artist that appears on
          // many lines gets one row.
          Execute(connection, "insert into artist (strArtist) select @p0 where not exists (select 1 from artist where strArtist = @p0)", f[0]);
          Execute(connection, "insert into albumartist (strAlbumArtist) select @p0 where not exists " +
                              "(select 1 from albumartist where strAlbumArtist = @p0)", f[1]);
        }
      }
    }

    private static void Execute(SqliteConnection connection, string sql, params string[] values)
    {
      using (SqliteCommand command = connection.CreateCommand())
      {
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
        command.ExecuteNonQuery();
      }
    }

    /// <summary>Runs one typed command: open ID, pick N, back or setup; then prints the active window.</summary>
    public void Execute(string command)
    {
      // Words are split on single spaces, so "open  5" with two spaces gives an empty second word,
      // and the open is ignored.
      string[] words = command.Trim().Split(' ');
      // Taken before the command runs, so pick uses the list of the window that was active when
      // the command was typed.
      var list = GUIWindowManager.ActiveWindow == null ? null : GUIWindowManager.ActiveWindow.FocusedControl as GUIFacadeControl;
      int number = -1;
      bool hasNumber = words.Length > 1 && int.TryParse(words[1], out number);
      switch (words[0])
      {
        case "open":
          if (hasNumber) GUIWindowManager.ActivateWindow(number);
          break;
        case "pick":
          if (hasNumber && list != null && number >= 0 && number < list.Count)
          {
            // The index is set before the select action so that the window's click handler finds
            // this item as SelectedListItem.
            list.SelectedListItemIndex = number;
            GUIWindowManager.OnAction(new MediaPortal.GUI.Library.Action(MediaPortal.GUI.Library.Action.ActionType.ACTION_SELECT_ITEM));
          }
          break;
        case "back":
          GUIWindowManager.OnAction(new MediaPortal.GUI.Library.Action(MediaPortal.GUI.Library.Action.ActionType.ACTION_PREVIOUS_MENU));
          break;
        case "setup":
          if (SetupForm != null) SetupForm.ShowPlugin();
          break;
      }
      PrintActiveWindow();
    }

    public void PrintActiveWindow()
    {
      GUIWindow window = GUIWindowManager.ActiveWindow;
      if (window == null)
      {
        _out.WriteLine("(home)");
        return;
      }
      _out.WriteLine("window {0}: {1}", window.GetID, window.GetModuleName());
      var list = window.FocusedControl as GUIFacadeControl;
      for (int i = 0; list != null && i < list.Count; i++)
      {
        // Reading through the indexer raises the item's art retrieval on first access, so printing
        // a list can load its thumbnails.
        GUIListItem item = list[i];
        _out.WriteLine("  {0}: {1} | {2} | {3}", i, item.Label, item.Label2, item.ThumbnailImage);
      }
      _out.WriteLine("#currentmodule: {0}  #itemcount: {1}", GUIPropertyManager.GetProperty("#currentmodule"),
                     GUIPropertyManager.GetProperty("#itemcount"));
    }
  }
}

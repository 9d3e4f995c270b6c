using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ExampleHost;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MusicInfoHandler.Tests
{
  /// <summary>
  /// Starts the example host on a new data folder, as its start command does, with the main form's
  /// message loop on its own thread, and runs its typed commands there.
  /// </summary>
  public sealed class TestHost
  {
    private static readonly int WebServicesPort = StartWebServices();
    private static readonly Form MainForm = StartMainForm();
    public readonly StringWriter Output = new StringWriter();
    public readonly Host Host;
    public readonly string DataFolder;

    /// <param name="library">One track a line: artist|album artist|album|title.</param>
    /// <param name="settings">"musicinfohandler" settings set before the start, as entry=value.</param>
    /// <param name="dataFolder">A data folder to start again on; a new one by default.</param>
    public TestHost(string library = null, string[] settings = null, string dataFolder = null)
    {
      DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "mih-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(DataFolder);
      if (library != null) File.WriteAllText(Path.Combine(DataFolder, "library.txt"), library.Replace('|', '\t'));
      Config.SetBaseFolder(DataFolder);
      foreach (string[] setting in (settings ?? new string[0]).Select(s => s.Split('=')))
      {
        MediaPortal.Profile.MPSettings.Instance.SetValue("musicinfohandler", setting[0], setting[1]);
      }
      Console.SetOut(Output);
      Host = new Host(Output);
      OnUiThread(() => Host.Start(DataFolder));
    }

    public static void OnUiThread(System.Action action)
    {
      MainForm.Invoke(action);
    }

    /// <summary>Starts the web-service replacement on the sample catalogue and points the proxy at it.</summary>
    private static int StartWebServices()
    {
      int port = new WebServices.WebServices(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.json")).Start(0);
      WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
      return port;
    }

    private static Form StartMainForm()
    {
      var ready = new ManualResetEvent(false);
      var form = new Form();
      var thread = new Thread(() =>
        {
          form.Load += (sender, e) => ready.Set();
          Application.Run(form);
        }) {IsBackground = true};
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      ready.WaitOne();
      GUIGraphicsContext.form = form;
      return form;
    }

    /// <summary>Runs a typed command, answering the dialogs with the given lines, and returns what it printed.</summary>
    public string Run(string command, params string[] answers)
    {
      Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
      int start = Output.ToString().Length;
      OnUiThread(() => Host.Execute(command));
      return Output.ToString().Substring(start);
    }

    public string Log
    {
      get
      {
        string file = Config.GetFile(Config.Dir.Log, "MediaPortal.log");
        if (!File.Exists(file)) return string.Empty;
        // Shared for writing too, so that the host's threads can go on logging while it is read.
        using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) return reader.ReadToEnd();
      }
    }

    /// <summary>Waits until the background scrapes started by registration have ended.</summary>
    public TestHost WaitForScrapes()
    {
      for (int i = 0; i < 600 && !(Log.Contains("Finished artist details") &&
                                   Regex.Matches(Log, "Lookups complete|No artists Found in Database").Count == 2); i++)
      {
        Thread.Sleep(100);
      }
      return this;
    }

    public string Thumb(string subFolder, string name, bool large = false)
    {
      string thumb = MediaPortal.Util.Utils.GetCoverArtName(Config.GetSubFolder(Config.Dir.Thumbs, subFolder), name);
      return large ? MediaPortal.Util.Utils.ConvertToLargeCoverArt(thumb) : thumb;
    }

    /// <summary>The image that the web-service replacement serves at that URL.</summary>
    public static byte[] Image(string url)
    {
      using (var client = new WebClient()) return client.DownloadData(url);
    }

    public string[] Rows(string sql)
    {
      return MediaPortal.Music.Database.MusicDatabase.DirectExecute(sql).Rows.Select(r => string.Join("|", r.fields)).ToArray();
    }
  }
}

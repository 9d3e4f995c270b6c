// Stand-in for the MediaPortal host (MediaPortal.Configuration, MediaPortal.Profile,
// MediaPortal.TagReader): folders under one data folder and one settings file. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MediaPortal.Configuration
{
  public static class Config
  {
    public enum Dir
    {
      Base,
      Config,
      Database,
      Log,
      Skin,
      Thumbs
    }

    private static string _baseFolder = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>Set by the host at start: the folder that holds database, settings, thumbs, skins and log.</summary>
    public static void SetBaseFolder(string folder)
    {
      _baseFolder = Path.GetFullPath(folder);
    }

    public static string GetFolder(Dir dir)
    {
      // Each Dir other than Base maps to a subfolder named after the enum member, for example
      // Dir.Thumbs to <base>/Thumbs. MediaPortal itself takes these folders from its
      // MediaPortalDirs.xml.
      return dir == Dir.Base ? _baseFolder : Path.Combine(_baseFolder, dir.ToString());
    }

    /// <summary>Maps a Windows-style relative path (Music\cdArt) under the folder.</summary>
    public static string GetSubFolder(Dir dir, string subFolder)
    {
      return Path.Combine(GetFolder(dir), subFolder.Replace('\\', Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar));
    }

    public static string GetFile(Dir dir, string fileName)
    {
      return GetSubFolder(dir, fileName);
    }
  }
}

namespace MediaPortal.Profile
{
  using MediaPortal.Configuration;

  /// <summary>
  /// Every instance reads and writes the same settings file, MediaPortal.xml in the config
  /// folder; each change is saved at once.
  /// </summary>
  public class Settings : IDisposable
  {
    private static readonly object Sync = new object();
    private static string _loadedFile;
    private static Dictionary<string, string> _values;

    private static string FileName
    {
      get { return Config.GetFile(Config.Dir.Config, "MediaPortal.xml"); }
    }

    private static Dictionary<string, string> Values()
    {
      if (_loadedFile != FileName)
      {
        _values = new Dictionary<string, string>();
        if (File.Exists(FileName))
        {
          foreach (XElement entry in XDocument.Load(FileName).Descendants("entry"))
          {
            _values[Key((string)entry.Parent.Attribute("name"), (string)entry.Attribute("name"))] = entry.Value;
          }
        }
        _loadedFile = FileName;
      }
      return _values;
    }

    private static string Key(string section, string entry)
    {
      return section + "\n" + entry;
    }

    public string GetValueAsString(string section, string entry, string strDefault)
    {
      string value;
      lock (Sync) return Values().TryGetValue(Key(section, entry), out value) ? value : strDefault;
    }

    public bool GetValueAsBool(string section, string entry, bool bDefault)
    {
      string value = GetValueAsString(section, entry, null);
      return value == null ? bDefault : value == "yes" || value == "true";
    }

    public void SetValue(string section, string entry, object objValue)
    {
      lock (Sync)
      {
        Values()[Key(section, entry)] = Convert.ToString(objValue);
        Directory.CreateDirectory(Path.GetDirectoryName(FileName));
        new XElement("profile",
                     _values.GroupBy(pair => pair.Key.Split('\n')[0]).Select(
                       section2 => new XElement("section", new XAttribute("name", section2.Key),
                                                section2.Select(pair => new XElement("entry",
                                                                                     new XAttribute("name", pair.Key.Split('\n')[1]),
                                                                                     pair.Value)))))
          .Save(FileName);
      }
    }

    public void SetValueAsBool(string section, string entry, bool bValue)
    {
      SetValue(section, entry, bValue ? "yes" : "no");
    }

    public void Dispose()
    {
    }
  }

  public class MPSettings : Settings
  {
    private static readonly MPSettings TheInstance = new MPSettings();

    public static MPSettings Instance
    {
      get { return TheInstance; }
    }
  }
}

namespace MediaPortal.TagReader
{
  public class MusicTag
  {
    public string Artist { get; set; }
    public string AlbumArtist { get; set; }
    public string Album { get; set; }
  }
}

// Stand-in for the MediaPortal host (MediaPortal.Util): thumb names and folders, image download,
// the connection check and the Levenshtein distance. See README.md.
using System;
using System.IO;
using System.Linq;
using System.Net;
using MediaPortal.Configuration;

namespace MediaPortal.Util
{
  public static class Thumbs
  {
    public static string MusicArtists
    {
      get { return Folder(@"Music\Artists"); }
    }

    public static string MusicAlbum
    {
      get { return Folder(@"Music\Albums"); }
    }

    private static string Folder(string subFolder)
    {
      string folder = Config.GetSubFolder(Config.Dir.Thumbs, subFolder);
      Directory.CreateDirectory(folder);
      return folder;
    }
  }

  public static class Utils
  {
    /// <summary>
    /// The file name is lower-cased, so a thumb is found however the name is cased, as on the
    /// host's case-insensitive file system.
    /// </summary>
    public static string GetCoverArtName(string folder, string name)
    {
      string fileName = Path.GetInvalidFileNameChars().Aggregate(name, (current, c) => current.Replace(c, '_'));
      return Path.Combine(folder, fileName.ToLowerInvariant() + ".jpg");
    }

    public static string GetLargeCoverArtName(string folder, string name)
    {
      return ConvertToLargeCoverArt(GetCoverArtName(folder, name));
    }

    /// <summary>Returns the thumb's file name when it exists, else an empty string.</summary>
    public static string GetCoverArt(string folder, string name)
    {
      string thumb = GetCoverArtName(folder, name);
      return File.Exists(thumb) ? thumb : string.Empty;
    }

    public static string GetAlbumThumbName(string artist, string album)
    {
      return GetCoverArtName(Thumbs.MusicAlbum, artist + "-" + album);
    }

    public static string ConvertToLargeCoverArt(string smallArt)
    {
      if (string.IsNullOrEmpty(smallArt)) return string.Empty;
      return Path.Combine(Path.GetDirectoryName(smallArt),
                          Path.GetFileNameWithoutExtension(smallArt) + "L" + Path.GetExtension(smallArt));
    }

    public static string GetLocalFolderThumb(string path)
    {
      return string.IsNullOrEmpty(path) ? string.Empty : Path.Combine(path, "folder.jpg");
    }

    public static bool FileExistsInCache(string fileName)
    {
      return !string.IsNullOrEmpty(fileName) && File.Exists(fileName);
    }

    public static void DownLoadImage(string url, string fileName)
    {
      try
      {
        using (var client = new WebClient()) client.DownloadFile(url, fileName);
      }
      catch (Exception ex)
      {
        GUI.Library.Log.Error("Download of {0} failed: {1}", url, ex.Message);
      }
    }
  }

  public static class Win32API
  {
    public static bool IsConnectedToInternet()
    {
      return true;
    }
  }

  public static class Levenshtein
  {
    /// <summary>The edit distance between the two names, ignoring case: 0 for the same name.</summary>
    public static int Match(string first, string second)
    {
      string a = first.ToLowerInvariant(), b = second.ToLowerInvariant();
      int[] row = Enumerable.Range(0, b.Length + 1).ToArray();
      for (int i = 1; i <= a.Length; i++)
      {
        int diagonal = row[0];
        row[0] = i;
        for (int j = 1; j <= b.Length; j++)
        {
          int above = row[j];
          row[j] = Math.Min(Math.Min(row[j] + 1, row[j - 1] + 1), diagonal + (a[i - 1] == b[j - 1] ? 0 : 1));
          diagonal = above;
        }
      }
      return row[b.Length];
    }
  }
}

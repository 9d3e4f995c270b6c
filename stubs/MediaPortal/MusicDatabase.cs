// Stand-in for the MediaPortal host (SQLite.NET, MediaPortal.Music.Database): the music database
// on a real SQLite file, and the allmusic scraper that reads the pages plainly. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;
using Mono.Data.Sqlite;
using SQLite.NET;

namespace SQLite.NET
{
  public class SQLiteResultSet
  {
    public class Row
    {
      public List<string> fields = new List<string>();
    }

    public List<Row> Rows = new List<Row>();
  }
}

namespace MediaPortal.Music.Database
{
  public class ArtistInfo
  {
    public string Artist { get; set; }
    public string Born { get; set; }
    public string YearsActive { get; set; }
    public string Genres { get; set; }
    public string Tones { get; set; }
    public string Styles { get; set; }
    public string Instruments { get; set; }
    public string AMGBio { get; set; }
    public string Image { get; set; }
    public string Albums { get; set; }
    public string Compilations { get; set; }
    public string Singles { get; set; }
    public string Misc { get; set; }
  }

  public class AlbumInfo
  {
    public string Album { get; set; }
    public string Artist { get; set; }
    public string AlbumArtist { get; set; }
    public int Year { get; set; }
    public string Genre { get; set; }
    public string Tones { get; set; }
    public string Styles { get; set; }
    public string Review { get; set; }
    public string Image { get; set; }
    public string Tracks { get; set; }
  }

  /// <summary>
  /// The library and the info tables in one SQLite file in the database folder. One connection,
  /// used under a lock, serves every thread.
  /// </summary>
  public class MusicDatabase
  {
    public const string FileName = "MusicDatabaseV13.db3";

    private const string ArtistInfoColumns = "strArtist, strBorn, strYearsActive, strGenres, strTones, strStyles, " +
                                             "strInstruments, strAMGBio, strImage, strAlbums, strCompilations, strSingles, strMisc";

    private const string AlbumInfoColumns = "strAlbum, strArtist, strAlbumArtist, iYear, strGenre, strTones, strStyles, " +
                                            "strReview, strImage, strTracks";

    private static readonly object Sync = new object();
    private static MusicDatabase _instance;
    private readonly SqliteConnection _connection;
    private readonly string _file;

    private MusicDatabase(string file)
    {
      _file = file;
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      _connection = new SqliteConnection("Data Source=" + file);
      _connection.Open();
      using (SqliteCommand command = _connection.CreateCommand())
      {
        command.CommandText =
          "create table if not exists tracks (idTrack integer primary key, strArtist text, strAlbumArtist text, strAlbum text, strTitle text);" +
          "create table if not exists artist (idArtist integer primary key, strArtist text);" +
          "create table if not exists albumartist (idAlbumArtist integer primary key, strAlbumArtist text);" +
          "create table if not exists artistinfo (idArtistInfo integer primary key, " + ArtistInfoColumns + ");" +
          "create table if not exists albuminfo (idAlbumInfo integer primary key, " + AlbumInfoColumns + ");";
        command.ExecuteNonQuery();
      }
    }

    /// <summary>The database of the current database folder.</summary>
    public static MusicDatabase Instance
    {
      get
      {
        lock (Sync)
        {
          string file = Config.GetFile(Config.Dir.Database, FileName);
          if (_instance == null || _instance._file != file)
          {
            if (_instance != null) _instance._connection.Dispose();
            _instance = new MusicDatabase(file);
          }
          return _instance;
        }
      }
    }

    public static SQLiteResultSet DirectExecute(string sql)
    {
      return Instance.Execute(sql);
    }

    private SQLiteResultSet Execute(string sql, params object[] parameters)
    {
      var result = new SQLiteResultSet();
      lock (Sync)
      {
        using (SqliteCommand command = _connection.CreateCommand())
        {
          command.CommandText = sql;
          for (int i = 0; i < parameters.Length; i++)
          {
            command.Parameters.AddWithValue("@p" + i, parameters[i] ?? DBNull.Value);
          }
          using (SqliteDataReader reader = command.ExecuteReader())
          {
            while (reader.Read())
            {
              var row = new SQLiteResultSet.Row();
              for (int i = 0; i < reader.FieldCount; i++)
              {
                row.fields.Add(reader.IsDBNull(i) ? string.Empty : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
              }
              result.Rows.Add(row);
            }
          }
        }
      }
      return result;
    }

    public bool GetArtistInfo(string aArtist, ref ArtistInfo aArtistInfo)
    {
      List<SQLiteResultSet.Row> rows =
        Execute("select " + ArtistInfoColumns + " from artistinfo where lower(strArtist) = lower(@p0)", aArtist).Rows;
      if (rows.Count == 0) return false;
      List<string> f = rows[0].fields;
      aArtistInfo = new ArtistInfo
                      {
                        Artist = f[0], Born = f[1], YearsActive = f[2], Genres = f[3], Tones = f[4], Styles = f[5],
                        Instruments = f[6], AMGBio = f[7], Image = f[8], Albums = f[9], Compilations = f[10],
                        Singles = f[11], Misc = f[12]
                      };
      return true;
    }

    /// <summary>Replaces the row of the same artist, in any casing.</summary>
    public void AddArtistInfo(ArtistInfo a)
    {
      lock (Sync)
      {
        DeleteArtistInfo(a.Artist);
        Execute("insert into artistinfo (" + ArtistInfoColumns + ") values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                a.Artist, a.Born, a.YearsActive, a.Genres, a.Tones, a.Styles, a.Instruments, a.AMGBio, a.Image, a.Albums,
                a.Compilations, a.Singles, a.Misc);
      }
    }

    public void DeleteArtistInfo(string aArtistName)
    {
      Execute("delete from artistinfo where lower(strArtist) = lower(@p0)", aArtistName);
    }

    public bool GetAlbumInfo(string aAlbumName, string aArtistName, ref AlbumInfo aAlbumInfo)
    {
      List<SQLiteResultSet.Row> rows =
        Execute("select " + AlbumInfoColumns + " from albuminfo where lower(strAlbum) = lower(@p0) and lower(strArtist) = lower(@p1)",
                aAlbumName, aArtistName).Rows;
      if (rows.Count == 0) return false;
      List<string> f = rows[0].fields;
      aAlbumInfo = new AlbumInfo
                     {
                       Album = f[0], Artist = f[1], AlbumArtist = f[2], Year = int.Parse("0" + f[3]), Genre = f[4], Tones = f[5],
                       Styles = f[6], Review = f[7], Image = f[8], Tracks = f[9]
                     };
      return true;
    }

    /// <summary>Replaces the row of the same album and artist, in any casing.</summary>
    public void AddAlbumInfo(AlbumInfo a)
    {
      lock (Sync)
      {
        DeleteAlbumInfo(a.Album, a.Artist);
        Execute("insert into albuminfo (" + AlbumInfoColumns + ") values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                a.Album, a.Artist, a.AlbumArtist, a.Year, a.Genre, a.Tones, a.Styles, a.Review, a.Image, a.Tracks);
      }
    }

    public void DeleteAlbumInfo(string aAlbumName, string aArtistName)
    {
      Execute("delete from albuminfo where lower(strAlbum) = lower(@p0) and lower(strArtist) = lower(@p1)", aAlbumName, aArtistName);
    }

    public bool GetAllArtists(ref ArrayList artists)
    {
      foreach (SQLiteResultSet.Row row in Execute("select strArtist from artist order by strArtist").Rows)
      {
        artists.Add(row.fields[0]);
      }
      return artists.Count > 0;
    }
  }

  public class AllMusicArtistMatch
  {
    public string Artist { get; set; }
    public string Genre { get; set; }
    public string YearsActive { get; set; }
    public string ArtistUrl { get; set; }
    public string ImageUrl { get; set; }
  }

  /// <summary>Finds artists and albums on allmusic's search and discography pages.</summary>
  public class AllmusicSiteScraper
  {
    private static readonly Regex ArtistMatchRegex =
      new Regex("<li class=\"artist\"><a href=\"(?<url>[^\"]*)\">(?<name>.*?)</a><div class=\"genre\">(?<genre>.*?)</div>" +
                "<div class=\"decades\">(?<years>.*?)</div></li>", RegexOptions.Singleline);

    private static readonly Regex AlbumLinkRegex =
      new Regex("<a href=\"(?<url>[^\"]*)\" class=\"title[^\"]*\"[^>]*>(?<name>.*?)</a>", RegexOptions.Singleline);

    private static readonly Regex TagRegex = new Regex("<[^>]+>");

    public bool GetArtists(string strArtist, out List<AllMusicArtistMatch> artists)
    {
      artists = new List<AllMusicArtistMatch>();
      string html = GetPage("http://www.allmusic.com/search/artists/" + Uri.EscapeDataString(strArtist));
      if (html == null) return false;
      foreach (Match m in ArtistMatchRegex.Matches(html))
      {
        artists.Add(new AllMusicArtistMatch
                      {
                        ArtistUrl = m.Groups["url"].Value, Artist = WebUtility.HtmlDecode(m.Groups["name"].Value),
                        Genre = WebUtility.HtmlDecode(m.Groups["genre"].Value), YearsActive = m.Groups["years"].Value
                      });
      }
      return artists.Count > 0;
    }

    /// <summary>Finds the album of that name among the artist's main releases.</summary>
    public bool GetAlbumUrl(string strAlbum, string strArtistUrl, out string strAlbumUrl)
    {
      strAlbumUrl = null;
      string html = string.IsNullOrEmpty(strArtistUrl) ? null : GetPage(strArtistUrl + "/overview/main");
      if (html == null) return false;
      foreach (Match m in AlbumLinkRegex.Matches(html))
      {
        if (string.Equals(WebUtility.HtmlDecode(m.Groups["name"].Value), strAlbum, StringComparison.OrdinalIgnoreCase))
        {
          strAlbumUrl = m.Groups["url"].Value;
          return true;
        }
      }
      return false;
    }

    internal static string GetPage(string url)
    {
      try
      {
        using (var client = new WebClient {Encoding = Encoding.UTF8}) return client.DownloadString(url);
      }
      catch (Exception ex)
      {
        Log.Error("allmusic: could not get {0}: {1}", url, ex.Message);
        return null;
      }
    }

    /// <summary>The text of the element of that class, without its markup.</summary>
    internal static string Field(string html, string cssClass)
    {
      Match m = Regex.Match(html, "class=\"" + cssClass + "\"[^>]*>(.*?)</(div|h1|p|span)>", RegexOptions.Singleline);
      return m.Success ? WebUtility.HtmlDecode(TagRegex.Replace(m.Groups[1].Value, string.Empty)).Trim() : string.Empty;
    }

    internal static string PageOrHtml(string urlOrHtml)
    {
      return urlOrHtml.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? GetPage(urlOrHtml) : urlOrHtml;
    }
  }

  public class MusicArtistInfo
  {
    private ArtistInfo _info = new ArtistInfo();

    public string Artist
    {
      get { return _info.Artist; }
      set { _info.Artist = value; }
    }

    public void Set(ArtistInfo artistInfo)
    {
      _info = artistInfo;
    }

    public ArtistInfo Get()
    {
      return _info;
    }

    /// <summary>Reads an allmusic artist page.</summary>
    public bool Parse(string strUrl)
    {
      string html = AllmusicSiteScraper.PageOrHtml(strUrl);
      string name = html == null ? null : AllmusicSiteScraper.Field(html, "artist-name");
      if (string.IsNullOrEmpty(name)) return false;
      _info = new ArtistInfo
                {
                  Artist = name, Born = AllmusicSiteScraper.Field(html, "birth"),
                  YearsActive = AllmusicSiteScraper.Field(html, "active-dates"), Genres = AllmusicSiteScraper.Field(html, "genre"),
                  Styles = AllmusicSiteScraper.Field(html, "styles"), Tones = AllmusicSiteScraper.Field(html, "moods"),
                  AMGBio = AllmusicSiteScraper.Field(html, "biography")
                };
      return true;
    }
  }

  public class MusicAlbumInfo
  {
    private AlbumInfo _info = new AlbumInfo();

    public string Artist
    {
      get { return _info.Artist; }
      set { _info.Artist = value; }
    }

    public string Title
    {
      get { return _info.Album; }
      set { _info.Album = value; }
    }

    public void Set(AlbumInfo albumInfo)
    {
      _info = albumInfo;
    }

    public AlbumInfo Get()
    {
      return _info;
    }

    /// <summary>Reads an allmusic album page, given its URL or its HTML.</summary>
    public bool Parse(string strUrlOrHtml)
    {
      string html = AllmusicSiteScraper.PageOrHtml(strUrlOrHtml);
      string title = html == null ? null : AllmusicSiteScraper.Field(html, "album-title");
      if (string.IsNullOrEmpty(title)) return false;
      int year;
      int.TryParse(AllmusicSiteScraper.Field(html, "release-date"), out year);
      _info = new AlbumInfo
                {
                  Album = title, Artist = AllmusicSiteScraper.Field(html, "album-artist"), Year = year,
                  Genre = AllmusicSiteScraper.Field(html, "genre"), Styles = AllmusicSiteScraper.Field(html, "styles"),
                  Tones = AllmusicSiteScraper.Field(html, "moods"), Review = AllmusicSiteScraper.Field(html, "review")
                };
      return true;
    }
  }
}

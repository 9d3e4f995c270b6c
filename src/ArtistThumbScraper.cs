/*
 * Fills the music database and the thumbnail folders with album and artist details from TheAudioDB
 * and fanart.tv, on a background thread. StartArtistThumbScrape copies the user settings into
 * fields and then starts a thread running GetAlbumDetails. That method looks up each distinct
 * album artist and album pair from the tracks table and stores album info. It then fetches CD art
 * and covers, trying fanart.tv first and TheAudioDB second, and calls DownloadArtistDetails for
 * each artist it can resolve. Names it handles go into _processedArtists, and GetArtistDetails
 * then covers the remaining artists in the artist table by name lookup. The settings fields must
 * be set before the thread starts, because every later step reads them.
 */
namespace MusicInfoHandlerGUI
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;

  using MediaPortal.Configuration;
  using MediaPortal.GUI.Library;
  using MediaPortal.Music.Database;
  using MediaPortal.Profile;
  using MediaPortal.Util;

  using global::MusicInfoHandlerGUI.AudioDb;
  using global::MusicInfoHandlerGUI.AudioDb.Data;
  using global::MusicInfoHandlerGUI.FanArt.tv;
  using global::MusicInfoHandlerGUI.FanArt.tv.Data;

  using SQLite.NET;

  using Thumbs = MediaPortal.Util.Thumbs;
  using System.IO;

  /// <summary>
  /// Holds the scrape settings, output folders and API clients used by one scrape run; the album
  /// pass and the artist pass run one after the other on the same worker thread.
  /// </summary>
  internal class ArtistThumbScraper
  {
    #region Fields

    /// <summary>
    /// Set from "stripartistprefixes"; when true, UndoArtistPrefix turns each database name such as
    /// "beatles, the" back into its leading form before lookups and file naming.
    /// </summary>
    private bool _strippedPrefixes;
    /// <summary>
    /// Comma-separated list with a default of "The, Les, Die"; after Split every entry but the
    /// first keeps its leading space, which UndoArtistPrefix relies on.
    /// </summary>
    private string _artistPrefixes;
    private bool _downloadCdArt;
    private bool _downloadAlbumArt;
    private bool _downloadArtistThumb;
    private bool _downloadArtistFanArt;
    private bool _downloadClearArt;
    private bool _downloadArtistBio;
    private bool _downloadAlbumReview;

    private string _language;
    private bool _defaultToEnglish;

    /// <summary>
    /// These three folders sit under the thumbs directory, and the constructor creates them so
    /// later downloads have somewhere to write.
    /// </summary>
    private readonly string _cdArtFolder;
    private readonly string _clearArtFolder;
    private readonly string _fanartFolder;

    private readonly AudioDbAPI _audioDbAPI;
    private readonly FanArtTvAPI _fanArtTvAPI;
    private readonly Downloader _downloader;
    /// <summary>
    /// Lower-cased artist names already handled, shared by both passes so an artist found during
    /// the album pass is not fetched again by name; it is never cleared, so a later scrape on the
    /// same instance skips these artists too.
    /// </summary>
    private List<string> _processedArtists;

    #endregion

    #region Constructors

    public ArtistThumbScraper()
    {
      _cdArtFolder = Config.GetSubFolder(Config.Dir.Thumbs, @"Music\cdArt");
      _clearArtFolder = Config.GetSubFolder(Config.Dir.Thumbs, @"Music\ClearArt");
      _fanartFolder = Config.GetSubFolder(Config.Dir.Thumbs, @"Skin FanArt\UserDef\music");

      if (!Directory.Exists(_cdArtFolder)) Directory.CreateDirectory(_cdArtFolder);
      if (!Directory.Exists(_clearArtFolder)) Directory.CreateDirectory(_clearArtFolder);
      if (!Directory.Exists(_fanartFolder)) Directory.CreateDirectory(_fanartFolder);

      _audioDbAPI = new AudioDbAPI("YOUR_AUDIODB_API_KEY");
      _fanArtTvAPI = new FanArtTvAPI("YOUR_FANARTTV_API_KEY");
      _downloader = new Downloader();
      _processedArtists = new List<string>();
    }

    #endregion

    #region Public Methods

    public void StartArtistThumbScrape()
    {
      // The prefix settings come through this local reader, while the remaining flags are read
      // through MPSettings.Instance.
      using (Settings xmlreader = new MPSettings())
      {
        _strippedPrefixes = xmlreader.GetValueAsBool("musicfiles", "stripartistprefixes", false);
        _artistPrefixes = xmlreader.GetValueAsString("musicfiles", "artistprefixes", "The, Les, Die");

        _downloadArtistThumb = MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistthumb", true);
        _downloadArtistFanArt = MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistfanart", true);
        _downloadClearArt = MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistclearart", true);
        _downloadArtistBio = MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistbio", true);

        _downloadAlbumArt = MPSettings.Instance.GetValueAsBool("musicinfohandler", "albumcovers", true);
        _downloadCdArt = MPSettings.Instance.GetValueAsBool("musicinfohandler", "albumcdart", true);
        _downloadAlbumReview = MPSettings.Instance.GetValueAsBool("musicinfohandler", "albumreview", true);

        _language = MPSettings.Instance.GetValueAsString("musicinfohandler", "language", "English");
        _defaultToEnglish = MPSettings.Instance.GetValueAsBool("musicinfohandler", "defaultToEnglish", false);
      }

      // The caller returns as soon as the thread starts; nothing waits for the scrape or reports
      // when it finishes.
      Thread thread = new Thread(GetAlbumDetails) { Name = "MusicInfoHandler Album Details" };
      thread.Start();
    }

    #endregion

    #region Private Methods

    private void GetAlbumDetails()
    {
      Log.Info("Starting album details");
      int albumCount = 0;

      // Lower-cases the album artist and trims '|' and spaces from both ends, so "| Beatles, The
      // |" becomes "beatles, the"; distinct makes each artist and album pair run once.
      SQLiteResultSet albumResults = MusicDatabase.DirectExecute("select distinct rtrim(ltrim(lower(strAlbumArtist), '| '), ' |'), lower(strAlbum) from tracks");
      foreach (SQLiteResultSet.Row albumRow in albumResults.Rows)
      {
        try
        {
          // Clean up the album names
          string artistName = albumRow.fields[0];
          string albumName = albumRow.fields[1];
          string rawName = artistName;
          // With prefixes "The, Les, Die", "beatles, the" becomes "The beatles" for lookups, while
          // artistName keeps the database form for the info record and the processed-artist key.
          if (_strippedPrefixes) rawName = UndoArtistPrefix(artistName);

          Log.Debug("Searching GetAlbumByNameAndArtist for: {0} - {1}", rawName, albumName);

          List<AudioDbAlbum> results = _audioDbAPI.GetAlbumByNameAndArtist(rawName, albumName);

          // Only a single exact match is used; no match or several matches skips the whole album,
          // including its art and its artist.
          if (results == null || results.Count != 1)
          {
            Log.Debug("Unable to locate album on theaudiodb.com");
            continue;
          }

          AudioDbAlbum album = results[0];
          // The album's MusicBrainz id is the key for the fanart.tv lookup below.
          string mbid = album.StrMusicBrainzID;

          // Album Description
          if (_downloadAlbumReview)
          {
            string review = GetLocalisedAlbumDescription(_language, album);
            // The English text is used only when the chosen language gives nothing and the
            // fallback setting is on; the "English" setting already gets English from the default
            // branch.
            if (String.IsNullOrEmpty(review) && _defaultToEnglish) review = album.StrDescriptionEN;

            string tracks = string.Empty;
            // If no track list comes back, Tracks is stored as an empty string.
            List<AudioDbTrack> audioDbTracks = _audioDbAPI.GetTracksByAlbumId(album.IdAlbum);
            // Tracks are ordered by disc (a missing disc counts as 0), then by track id. Each
            // track is written as number@title@seconds|, and the duration in milliseconds is
            // integer-divided, so 215900 ms becomes 215.
            if (audioDbTracks != null)
            {
              // Tracks
              tracks = audioDbTracks.OrderBy(t => t.IntCD ?? 0).ThenBy(t => t.IdTrack).Aggregate(tracks, (current, track) => current + track.IntTrackNumber + "@" + track.StrTrack + "@" + (track.IntDuration / 1000) + "|");
            }

            // Add album info to DB
            AlbumInfo albumInfo = new AlbumInfo
                                    {
                                      Album = albumName,
                                      AlbumArtist = rawName,
                                      Artist = artistName,
                                      Genre = album.StrGenre,
                                      Image = album.StrAlbumThumb,
                                      Review = review,
                                      Styles = album.StrSubGenre,
                                      Tones = album.StrMood,
                                      Tracks = tracks,
                                      Year = album.IntYearReleased ?? 0
                                    };

            // albumCount counts only the albums whose info was stored, not the art downloads.
            MusicDatabase.Instance.AddAlbumInfo(albumInfo);

            albumCount++;
            Log.Debug("Albuminfo added to database");
          }

          // CD Art and thumb
          string cdArt = GetCdArtName(rawName, albumName);
          // The small cover name comes from the library helper and the large name is derived from
          // it, so both files belong to the same album.
          string thumbName = Utils.GetAlbumThumbName(rawName, albumName);
          string thumbLargeName = Utils.ConvertToLargeCoverArt(thumbName);

          // Fetched whatever the art flags are, and shared by the CD art step and the cover step.
          AlbumDetails tvAlbumDetail = _fanArtTvAPI.GetAlbumThumbs(mbid);

          // Attempt cd art download
          if (_downloadCdArt && !Utils.FileExistsInCache(cdArt))
          {
            if (tvAlbumDetail != null && tvAlbumDetail.Albums != null && tvAlbumDetail.Albums.Count > 0)
            {
              // Only album entries with at least one CD art image are considered, and the first
              // image of each is downloaded to the cdArt file.
              foreach ( KeyValuePair<string, AlbumThumbs> albumDetail in tvAlbumDetail.Albums.Where(albumDetail => albumDetail.Value.CdArts!=null && albumDetail.Value.CdArts.Count>0))
              {
                _downloader.DownloadFile(albumDetail.Value.CdArts[0].Url, cdArt);
                Log.Debug("Downloading CD Art from fanart.tv");
              }
            }

            // TheAudioDB is tried only if fanart.tv left no CD art file in the cache.
            if (!Utils.FileExistsInCache(cdArt) && !string.IsNullOrEmpty(album.StrAlbumCDart))
            {
              _downloader.DownloadFile(album.StrAlbumCDart, cdArt);
              Log.Debug("Downloading CD Art from theaudiodb.com");
            }
          }

          // Attempt Cover Art download
          if (_downloadAlbumArt && !Utils.FileExistsInCache(thumbName))
          {
            if (tvAlbumDetail != null && tvAlbumDetail.Albums != null && tvAlbumDetail.Albums.Count > 0)
            {
              foreach (KeyValuePair<string, AlbumThumbs> albumDetail in tvAlbumDetail.Albums.Where(albumDetail => albumDetail.Value.AlbumCovers != null && albumDetail.Value.AlbumCovers.Count > 0))
              {
                // The "/preview" URL fills the normal thumbnail and the full URL fills the large
                // one; the loop stops after the first album entry that has covers.
                _downloader.DownloadFile(albumDetail.Value.AlbumCovers[0].Url + "/preview", thumbName);
                _downloader.DownloadFile(albumDetail.Value.AlbumCovers[0].Url, thumbLargeName);
                Log.Debug("Downloading Album Cover from fanart.tv");
                break;
              }
            }

            // Same fallback rule as for CD art: TheAudioDB is used only when no cover is in the
            // cache yet.
            if (!Utils.FileExistsInCache(thumbName) && !string.IsNullOrEmpty(album.StrAlbumThumb))
            {
              _downloader.DownloadFile(album.StrAlbumThumb + "/preview", thumbName);
              _downloader.DownloadFile(album.StrAlbumThumb, thumbLargeName);
              Log.Debug("Downloading Album Cover from theaudiodb.com");
            }
          }

          // Artist Description & Thumb
          if (!_processedArtists.Contains(artistName))
          {
            AudioDbArtist artist;
            // The artist is looked up by the MusicBrainz artist id from the album; if that fails
            // the name is not recorded, so GetArtistDetails can still try it by name.
            if (GetArtistByMbid(album.StrMusicBrainzArtistID, out artist))
            {
              Log.Info("Jordan: This is getting artist data for: {0}", artistName);
              DownloadArtistDetails(artist, artistName);
              _processedArtists.Add(artistName);
            }
          }
        }
        catch (Exception ex)
        {
          // A failure on one album is logged and the loop moves on to the next pair.
          Log.Error(ex);
        }
      }

      Log.Debug("Finished Album Details: {0}", albumCount);
      // The artist pass starts only after every album is done, so it sees each name the album pass
      // added to _processedArtists.
      GetArtistDetails();
    }

    /// <summary>
    /// The out value is set to a new empty artist first, so callers get a non-null object even on
    /// false; true only for exactly one match, and exceptions are logged and give false.
    /// </summary>
    private bool GetArtistByMbid(string strArtistMbid, out AudioDbArtist audioDbArtist)
    {
      audioDbArtist = new AudioDbArtist();
      try
      {
        List<AudioDbArtist> artists = _audioDbAPI.GetArtistByMbid(strArtistMbid);

        if (artists == null || artists.Count != 1)
        {
          return false;
        }

        audioDbArtist = artists[0];
        return true;
      }
      
      catch (Exception ex)
      {
        Log.Error(ex);
        return false;
      }
    }

    /// <summary>
    /// Same contract as GetArtistByMbid, with the name lookup instead: one match gives true, and
    /// zero, several or an exception gives false.
    /// </summary>
    private bool GetArtistByName(string strArtistName, out AudioDbArtist audioDbArtist)
    {
      audioDbArtist = new AudioDbArtist();
      try
      {
        List<AudioDbArtist> artists = _audioDbAPI.GetArtistByName(strArtistName);

        if (artists == null || artists.Count != 1)
        {
          return false;
        }

        audioDbArtist = artists[0];
        return true;
      }

      catch (Exception ex)
      {
        Log.Error(ex);
        return false;
      }
    }

    private void GetArtistDetails()
    {
      Log.Info("Starting artist details");

      // Names here are lower-cased but not trimmed, unlike the album query, so an artist is
      // skipped only when its string exactly matches a key stored by the album pass.
      SQLiteResultSet results = MusicDatabase.DirectExecute("select lower(strArtist) from artist");

      foreach (SQLiteResultSet.Row artistNameRow in results.Rows)
      {
        try
        {
          string artistName = artistNameRow.fields[0];
          string rawName = artistName;
          if (_strippedPrefixes) rawName = UndoArtistPrefix(artistName);

          // Skip processed artists from album scan
          if (_processedArtists.Contains(artistName)) continue;

          Log.Debug("Searching for details for: {0}", rawName);
          AudioDbArtist artist;
          if (!GetArtistByName(rawName, out artist))
          {
            Log.Debug("Unable to locate artist on theaudiodb.com: {0}", rawName);
            continue;
          }
          DownloadArtistDetails(artist, artistName);
          _processedArtists.Add(artistName);
        }
        catch (Exception ex)
        {
          Log.Error(ex);
        }
      }

      Log.Info("Finished artist details");
    }

    /// <summary>
    /// Takes the database form of the name; the info record uses it as given, while file names use
    /// the prefix-restored form computed here.
    /// </summary>
    private void DownloadArtistDetails(AudioDbArtist artist, string rawArtistName)
    {
      string artistName = rawArtistName;
      
      if (_strippedPrefixes)
        artistName = UndoArtistPrefix(rawArtistName);

      // ArtistBio
      if (_downloadArtistBio)
      {
        string bio = GetLocalisedArtistBio(_language, artist);
        if (String.IsNullOrEmpty(bio) && _defaultToEnglish) bio = artist.StrBiographyEN;

        // Born uses the formed year, else the birth year; if both are null, the ToString of an
        // empty nullable gives an empty string. Fields the service does not supply are stored as
        // empty strings.
        ArtistInfo artistInfo = new ArtistInfo
                          {
                            Artist = rawArtistName,
                            Born = (artist.IntFormedYear ?? artist.IntBornYear).ToString(),
                            YearsActive = string.Empty,
                            Genres = artist.StrGenre,
                            Tones = string.Empty,
                            Styles = artist.StrSubGenre,
                            Instruments = string.Empty,
                            AMGBio = bio,
                            Image = artist.StrArtistThumb,
                            Albums = string.Empty,
                            Compilations = string.Empty,
                            Singles = string.Empty,
                            Misc = string.Empty
                          };

        MusicDatabase.Instance.AddArtistInfo(artistInfo);
        Log.Debug("Artistinfo added to database");
      }

      // Artist Thumb
      string thumbName = Utils.GetCoverArtName(Thumbs.MusicArtists, artistName);
      string thumbLargeName = Utils.GetLargeCoverArtName(Thumbs.MusicArtists, artistName);

      // One fanart.tv request per artist serves the thumb, the clear art and the fan art steps.
      ArtistThumbs tvArtistThumbs = _fanArtTvAPI.GetArtistThumbs(artist.StrMusicBrainzID);
      if (_downloadArtistThumb && !Utils.FileExistsInCache(thumbName))
      {
        if (tvArtistThumbs != null && tvArtistThumbs.ArtistImages != null)
        {
          // The first artist image fills both the small ("/preview") and the large thumbnail.
          _downloader.DownloadFile(tvArtistThumbs.ArtistImages[0].Url + "/preview", thumbName);
          _downloader.DownloadFile(tvArtistThumbs.ArtistImages[0].Url, thumbLargeName);
          Log.Debug("Downloading artist thumb from fanart.tv");
        }

        // TheAudioDB thumb is used only when fanart.tv left no small thumbnail in the cache.
        if (!Utils.FileExistsInCache(thumbName) && !string.IsNullOrEmpty(artist.StrArtistThumb))
        {
          _downloader.DownloadFile(artist.StrArtistThumb + "/preview", thumbName);
          _downloader.DownloadFile(artist.StrArtistThumb, thumbLargeName);
          Log.Debug("Downloading artist thumb from theaudiodb.com");
        }
      }

      // ClearArt
      thumbName = Utils.GetCoverArtName(_clearArtFolder, artistName);
      // Clear art has a single file per artist under the clear art folder, and is skipped when it
      // is already cached.
      if (_downloadClearArt && !Utils.FileExistsInCache(thumbName))
      {
        if (tvArtistThumbs != null && tvArtistThumbs.ArtistLogos != null)
        {
          _downloader.DownloadFile(tvArtistThumbs.ArtistLogos[0].Url, Path.Combine(_clearArtFolder, thumbName));
          Log.Debug("Downloading clear art from fanart.tv");
        }

        // As with the thumbs, TheAudioDB logo is the fallback when the fanart.tv step produced no
        // file.
        if (!Utils.FileExistsInCache(thumbName) && !string.IsNullOrEmpty(artist.StrArtistLogo))
        {
          _downloader.DownloadFile(artist.StrArtistLogo, thumbName);
          Log.Debug("Downloading clear art from theaudiodb.com");
        }
      }

      // ArtistFanArt
      int thumbNumber = 1;

      // Download from fanart.tv. Limited to download MAX WINDOW THUMBS
      if (_downloadArtistFanArt)
      {
        if (tvArtistThumbs != null && tvArtistThumbs.ArtistFanart != null)
        {
          foreach (Thumb fanart in tvArtistThumbs.ArtistFanart)
          {
            // Files are numbered from 1, so the second image for "the beatles" is named from "the
            // beatles {2}"; a slot that already exists is kept, but still uses up its number.
            string fileName = GetArtistFanArtName(artistName, thumbNumber);
            if (!Utils.FileExistsInCache(fileName)) _downloader.DownloadFile(fanart.Url, fileName);
            thumbNumber++;

            // thumbNumber passes 3 after the third image, so at most three slots are filled.
            if (thumbNumber > 3) break; // Maximum thumbs the skin shows
          }
        }

        // Download from TheAudioDB if fanart.tv fails
        string path1 = GetArtistFanArtName(artistName, 1);
        string path2 = GetArtistFanArtName(artistName, 2);
        string path3 = GetArtistFanArtName(artistName, 3);

        // TheAudioDB fan art is used only when none of the three slots exist, so it never mixes
        // with a partial fanart.tv set.
        if (!Utils.FileExistsInCache(path1) && !Utils.FileExistsInCache(path2) && !Utils.FileExistsInCache(path3))
        {
          if (!string.IsNullOrEmpty(artist.StrArtistFanart))
          {
            _downloader.DownloadFile(artist.StrArtistFanart, path1);
          }
          if (!string.IsNullOrEmpty(artist.StrArtistFanart2))
          {
            _downloader.DownloadFile(artist.StrArtistFanart2, path2);
          }
          if (!string.IsNullOrEmpty(artist.StrArtistFanart3))
          {
            _downloader.DownloadFile(artist.StrArtistFanart3, path3);
          }
        }
      }
    }

    /// <summary>
    /// Needs _artistPrefixes set by StartArtistThumbScrape. A name that doesn't end with any
    /// prefix, has no comma, or starts with a comma comes back unchanged; any exception is logged
    /// and the name as it stands is returned.
    /// </summary>
    private string UndoArtistPrefix(string aStrippedArtist)
    {
      try
      {
        string[] prefixes = _artistPrefixes.Split(',');

        if (prefixes.Length > 0)
        {
          for (int iPrefix = 0; iPrefix < prefixes.Length; iPrefix++)
          {
            string prefix = prefixes[iPrefix];
            // The match ignores case, and the leading space kept from Split is part of it, so
            // "stones, les" matches " Les".
            if (!aStrippedArtist.ToLowerInvariant().EndsWith(prefix.ToLowerInvariant()))
              continue;

            int commaIndex = aStrippedArtist.IndexOf(',');
            if (commaIndex <= 0) continue;
            // Everything from the first comma on is cut, so "beatles, the" leaves "beatles".
            aStrippedArtist = aStrippedArtist.Remove(commaIndex);

            // Trimming the space and comma from " Les" gives "Les", which is placed in front: "Les
            // stones".
            prefix = prefix.Trim(new[] { ' ', ',' });
            aStrippedArtist = prefix + " " + aStrippedArtist;

            return aStrippedArtist;
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error("AudioscrobblerBase: An error occured undoing prefix strip for artist: {0} - {1}", aStrippedArtist, ex.Message);
      }

      return aStrippedArtist;
    }

    /// <summary>
    /// Joins artist and album with a hyphen, such as "The beatles-abbey road", and the library
    /// helper builds the file name inside the CD art folder.
    /// </summary>
    private string GetCdArtName(string artistName, string albumName)
    {
      string fileName = string.Format("{0}-{1}", artistName, albumName);
      return Utils.GetCoverArtName(_cdArtFolder, fileName);
    }

    private string GetArtistFanArtName(string artistName, int thumbNumber)
    {
      // The doubled braces are escapes in the format string, so artist "the beatles" and number 2
      // give "the beatles {2}".
      string fileName = string.Format("{0} {{{1}}}", artistName, thumbNumber);
      return Utils.GetCoverArtName(_fanartFolder, fileName);
    }

    #region Localisation

    /// <summary>
    /// Matches the exact display names of the language setting; any other value, including
    /// "English", gives the English text. The result may be null or empty, and the caller decides
    /// on the English fallback.
    /// </summary>
    private static string GetLocalisedArtistBio(string language, AudioDbArtist artist)
    {
      switch (language)
      {
        case "Deutsch":
          return artist.StrBiographyDE;

        case "Français":
          return artist.StrBiographyFR;

        case "Italiano":
          return artist.StrBiographyIT;

        case "русский язык":
          return artist.StrBiographyRU;

        case "Español":
          return artist.StrBiographyES;

        case "Português":
          return artist.StrBiographyPT;

        case "Svenska":
          return artist.StrBiographySE;

        case "Nederlands":
          return artist.StrBiographyNL;

        case "Magyar":
          return artist.StrBiographyHU;

        case "Norsk":
          return artist.StrBiographyNO;

        case "język polski":
          return artist.StrBiographyPL;

        default:
          return artist.StrBiographyEN;
      }
    }

    /// <summary>
    /// Uses the same language names as GetLocalisedArtistBio, so a new language needs a case added
    /// to both switches.
    /// </summary>
    private static string GetLocalisedAlbumDescription(string language, AudioDbAlbum album)
    {
      switch (language)
      {
        case "Deutsch":
          return album.StrDescriptionDE;

        case "Français":
          return album.StrDescriptionFR;

        case "Italiano":
          return album.StrDescriptionIT;

        case "русский язык":
          return album.StrDescriptionRU;

        case "Español":
          return album.StrDescriptionES;

        case "Português":
          return album.StrDescriptionPT;

        case "Svenska":
          return album.StrDescriptionSE;

        case "Nederlands":
          return album.StrDescriptionNL;

        case "Magyar":
          return album.StrDescriptionHU;

        case "Norsk":
          return album.StrDescriptionNO;

        case "język polski":
          return album.StrDescriptionPL;

        default:
          return album.StrDescriptionEN;
      }
    }

    #endregion

    #endregion
  }
}

/*
 * Lists music-library artists and albums that have no scraped info yet, and lets the user fetch
 * that info by selecting an entry. Registering the window starts the background thumbnail and web
 * scrapers. Opening it reads the artist-prefix settings and shows four top-level entries. Choosing
 * one fills the facade from a SQL query or the artist list and records the choice in _viewLevel,
 * which then decides what a click, a back action and cover-art loading do. Selecting an artist or
 * album uses the database copy if there is one, otherwise runs the site scraper, lets the user
 * pick among several matches, stores the parsed result, shows the info dialog and reloads the
 * list. For albums, a fallback scrapes the artist's discography pages with a regex and ranks the
 * titles by Levenshtein score.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text.RegularExpressions;
using System.Web;
using MediaPortal.Configuration;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;
using MediaPortal.GUI.Music;
using MediaPortal.Music.Database;
using MediaPortal.Profile;
using MediaPortal.TagReader;
using MediaPortal.Util;
using SQLite.NET;
using Action = MediaPortal.GUI.Library.Action;

#endregion

namespace MusicInfoHandlerGUI
{
  /// <summary>
  /// Names the enabled and disabled icons shown for this plugin.
  /// </summary>
  [PluginIcons("GUIRadioLastFM.BallonRadio.gif", "GUIRadioLastFM.BallonRadioDisabled.gif")]
  public class MusicInfoHandlerGUI : GUIWindow, ISetupForm
  {
    #region SkinControlIDs enum

    /// <summary>
    /// The value must match the id of the facade control in the MusicInfoHandler.xml skin that Init
    /// loads, or MissingItems stays unbound.
    /// </summary>
    private enum SkinControlIDs
    {
      LST_ITEMS = 50
    } ;

    #endregion

    #region ViewLevel enum

    /// <summary>
    /// Records which list the facade is showing; OnClicked, OnAction, OnRetrieveCoverArt and the
    /// list reloads after a lookup all branch on it.
    /// </summary>
    private enum ViewLevel
    {
      Top,
      Artist,
      AlbumArtist,
      Album,
      AllArtistThumbs
    } ;

    #endregion

    /// <summary>
    /// One album candidate scraped from a discography page, used only by the fallback album search.
    /// </summary>
    private class AlbumMatch
    {
      public string AlbumName { get; set; }
      public string AlbumUrl { get; set; }
      /// <summary>
      /// Filled from Levenshtein.Match against the wanted album name; GetAlbumList sorts candidates
      /// by it in ascending order.
      /// </summary>
      public int MatchScore { get; set; }
    }

    /// <summary>
    /// Distinct artist names with no row in artistinfo, compared in lower case and sorted by name.
    /// </summary>
    private const string StrArtistSQL = "select distinct rtrim(strArtist) " +
                                        "from artist where lower(strArtist) not in " +
                                        "(select lower(strArtist) from artistinfo) order by 1";

    /// <summary>
    /// Same as StrArtistSQL but for album artists, and it also drops the "various artists" entry.
    /// </summary>
    private const string StrAlbumArtistSQL = "select distinct rtrim(strAlbumArtist) from albumartist " +
                                             "where lower(rtrim(strAlbumArtist)) not in (select lower(strArtist) from artistinfo) " +
                                             "and lower(strAlbumArtist) not like 'various artists'" +
                                             "order by 1";

    /// <summary>
    /// The album artist is lower-cased and has leading and trailing '|' and ' ' characters
    /// stripped. EXCEPT removes pairs already in albumInfo, so both columns come back in lower
    /// case, ordered by artist and then album.
    /// </summary>
    private const string StrAlbumSQL = "select distinct lower(strAlbum), rtrim(ltrim(lower(strAlbumArtist), '| '), ' |') from tracks " +
                                       "EXCEPT " +
                                       "select lower(strAlbum), lower(strArtist) from albumInfo order by 2,1";

    /// <summary>
    /// Starts at Top; each Load method sets it to the list it builds.
    /// </summary>
    private ViewLevel _viewLevel = ViewLevel.Top;

    [SkinControlAttribute((int)SkinControlIDs.LST_ITEMS)]
    protected GUIFacadeControl MissingItems = null;

    /// <summary>
    /// Captures the album link (albumURL) and the title text (albumName) from each title cell of a
    /// discography page; Singleline lets ".*?" run across line breaks.
    /// </summary>
    private const string AlbumRegExpPattern = "<td class=\"title primary_link\".*?<a href=\"(?<albumURL>.*?)\" " +
                                              "class=\"title.*?\" data-tooltip=\".*?\">(?<albumName>.*?)</a>";

    private static readonly Regex AlbumURLRegEx = new Regex(AlbumRegExpPattern,
      RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

    /// <summary>
    /// Static, so the values read in OnPageLoad are visible to the static UndoArtistPrefix.
    /// </summary>
    private static bool _strippedPrefixes;
    /// <summary>
    /// Comma-separated prefix list, for example "The, Les, Die".
    /// </summary>
    private static string _artistPrefixes;

    #region ISetupForm Members

    public bool CanEnable()
    {
      return true;
    }

    public bool HasSetup()
    {
      return true;
    }

    public string PluginName()
    {
      return "MusicInfoHandler GUI";
    }

    public bool DefaultEnabled()
    {
      return true;
    }

    /// <summary>
    /// Returns the fixed id from GetID, so setup and the window manager refer to the same window.
    /// </summary>
    public int GetWindowId()
    {
      return GetID;
    }

    public string Author()
    {
      return "plugin_dev";
    }

    public string Description()
    {
      return "GUI For Album / Artist scraping";
    }

    /// <summary>
    /// Opens the configuration form without blocking the caller.
    /// </summary>
    public void ShowPlugin()
    {
      var form = new ConfigForm();
      form.Show();
    }

    /// <summary>
    /// Returning true puts a "MusicInfoHandler" button on the home screen; no button images are
    /// set, only a hover picture.
    /// </summary>
    public bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus,
                        out string strPictureImage)
    {
      strButtonText = "MusicInfoHandler";
      strButtonImage = string.Empty;
      strButtonImageFocus = string.Empty;
      strPictureImage = "hover_my music.png";
      return true;
    }

    #endregion

    /// <summary>
    /// The id is fixed and the setter drops any assignment, so it cannot be changed at run time.
    /// </summary>
    public override int GetID
    {
      get { return 1599; }

      set { }
    }

    /// <summary>
    /// Starts the artist thumbnail scrape and the background web lookups as soon as the window is
    /// registered, before the user opens it.
    /// </summary>
    public override void OnAdded()
    {
      var scraper = new ArtistThumbScraper();
      scraper.StartArtistThumbScrape();
      var webLookup = new WebLookup();
      webLookup.StartArtistScraping();
      webLookup.StartAlbumScraping();
    }

    /// <summary>
    /// Loads the skin for the current theme; a false result means the skin file did not load.
    /// </summary>
    public override bool Init()
    {
      return Load(GUIGraphicsContext.GetThemedSkinFile(@"\MusicInfoHandler.xml"));
    }

    public override string GetModuleName()
    {
      return PluginName();
    }

    protected override void OnPageLoad()
    {
      // Read on every page load, so changed settings apply the next time the window opens.
      _strippedPrefixes = MPSettings.Instance.GetValueAsBool("musicfiles", "stripartistprefixes", false);
      _artistPrefixes = MPSettings.Instance.GetValueAsString("musicfiles", "artistprefixes", "The, Les, Die");

      LoadTopLevel();

      // Lets the user jump through the list by typing.
      MissingItems.EnableSMSsearch = true;
      base.OnPageLoad();
    }

    /// <summary>
    /// Shows the four entries the user can choose from. Their labels must match the case strings in
    /// LoadList exactly, or a selection does nothing.
    /// </summary>
    private void LoadTopLevel()
    {
      MissingItems.CurrentLayout = GUIFacadeControl.Layout.List;
      MissingItems.Clear();

      MissingItems.Add(new GUIListItem {Label = "Missing Artists"});
      MissingItems.Add(new GUIListItem {Label = "Missing Album Artists"});
      MissingItems.Add(new GUIListItem {Label = "Missing Albums"});
      MissingItems.Add(new GUIListItem {Label = "Artist Thumbs"});
      
      // Clearing the count and module properties removes the header text left by a sub-list.
      _viewLevel = ViewLevel.Top;
      GUIPropertyManager.SetProperty("#itemcount", String.Empty);
      GUIPropertyManager.SetProperty("#currentmodule", String.Empty);
    }

    /// <summary>
    /// Selections are handled only for the facade. What a selected item means depends on the list
    /// currently shown.
    /// </summary>
    protected override void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
    {
      base.OnClicked(controlId, control, actionType);

      if (control == MissingItems)
      {
        if (actionType == Action.ActionType.ACTION_SELECT_ITEM)
        {
          GUIListItem selectedItem = MissingItems.SelectedListItem;

          // Only the ".." entry added by the Missing Artists, Missing Album Artists and Missing
          // Albums lists is a folder, so choosing it goes back to the top level.
          if (selectedItem.IsFolder)
          {
            LoadTopLevel();
            return;
          }

          switch (_viewLevel)
          {
            case ViewLevel.Top:
              LoadList(selectedItem);
              break;
            case ViewLevel.Artist:
            case ViewLevel.AlbumArtist:
              ShowArtistInfo(selectedItem.Label);
              break;
            case ViewLevel.Album:
              // Album items carry the MusicTag built in LoadMissingAlbums, which holds the
              // lower-cased artist and album used for the lookup.
              var tag = (MusicTag) selectedItem.MusicTag;
              ShowAlbumInfo(GetID, tag.AlbumArtist, tag.Album, tag);
              break;
            case ViewLevel.AllArtistThumbs:
              // The artist is set on the static field before the thumb window is activated, so
              // that window can read it when it opens.
              MusicThumbHandler.Artist = selectedItem.Label;
              GUIWindowManager.ActivateWindow(MusicThumbHandler.WindowId);
              break;
          }
        }
      }
    }

    /// <summary>
    /// While a sub-list is shown, the back action returns to the top level instead of leaving the
    /// window.
    /// </summary>
    public override void OnAction(Action action)
    {
      if (action.wID == Action.ActionType.ACTION_PREVIOUS_MENU)
      {
        if (_viewLevel != ViewLevel.Top)
        {
          LoadTopLevel();
          return;
        }
      }

      base.OnAction(action);
    }

    /// <summary>
    /// Maps the chosen top-level label to a view level and then loads that list. An unknown label
    /// leaves _viewLevel unchanged.
    /// </summary>
    private void LoadList(GUIListItem item)
    {
      switch (item.Label)
      {
        case "Missing Artists":
          _viewLevel = ViewLevel.Artist;
          break;
        case "Missing Album Artists":
          _viewLevel = ViewLevel.AlbumArtist;
          break;
        case "Missing Albums":
          _viewLevel = ViewLevel.Album;
          break;
        case "Artist Thumbs":
          _viewLevel = ViewLevel.AllArtistThumbs;
          break;
      }

      switch (_viewLevel)
      {
        case ViewLevel.Artist:
          LoadMissingArtists();
          break;
        case ViewLevel.AlbumArtist:
          LoadMissingAlbumArtists();
          break;
        case ViewLevel.Album:
          LoadMissingAlbums();
          break;
        case ViewLevel.AllArtistThumbs:
          LoadAllArtists();
          break;
      }
    }

    /// <summary>
    /// Rebuilds the facade with artists that lack artist info, after a ".." entry for going back.
    /// </summary>
    private void LoadMissingArtists()
    {
      int itemCount = 0;
      _viewLevel = ViewLevel.Artist;
      MissingItems.Clear();

      MissingItems.Add(new GUIListItem {Label = "..", IsFolder = true});

      SQLiteResultSet resultSet = MusicDatabase.DirectExecute(StrArtistSQL);
      // Drops blank names and, ignoring case, the placeholders "unknown", "various" and "various
      // artists".
      foreach (string artist in resultSet.Rows.Select(row => row.fields[0])
        .Where(strArtist => !String.IsNullOrEmpty(strArtist.Trim()))
        .Where(strArtist => ((strArtist.ToLower() != "unknown") && (strArtist.ToLower() != "various") &&
                             (strArtist.ToLower() != "various artists"))))
      {
        var item = new GUIListItem {Label = artist};
        // Thumbnails are resolved only when the facade asks for an item's art, so list building
        // doesn't check every file up front.
        item.OnRetrieveArt += OnRetrieveCoverArt;
        MissingItems.Add(item);

        itemCount++;
      }

      // The count excludes the ".." entry; it is formatted with the invariant culture so the skin
      // gets plain digits.
      GUIPropertyManager.SetProperty("#itemcount", itemCount.ToString(CultureInfo.InvariantCulture));
      GUIPropertyManager.SetProperty("#currentmodule", "Missing Artists");
    }

    /// <summary>
    /// Same as LoadMissingArtists, but fed by the album-artist query and labelled as album artists.
    /// </summary>
    private void LoadMissingAlbumArtists()
    {
      int itemCount = 0;
      _viewLevel = ViewLevel.AlbumArtist;
      MissingItems.Clear();

      MissingItems.Add(new GUIListItem {Label = "..", IsFolder = true});

      SQLiteResultSet resultSet = MusicDatabase.DirectExecute(StrAlbumArtistSQL);
      foreach (string artist in resultSet.Rows.Select(row => row.fields[0])
        .Where(strArtist => !String.IsNullOrEmpty(strArtist.Trim()))
        .Where(strArtist => ((strArtist.ToLower() != "unknown") && (strArtist.ToLower() != "various") &&
                             (strArtist.ToLower() != "various artists"))))
      {
        var item = new GUIListItem {Label = artist};
        item.OnRetrieveArt += OnRetrieveCoverArt;
        MissingItems.Add(item);

        itemCount++;
      }

      GUIPropertyManager.SetProperty("#itemcount", itemCount.ToString(CultureInfo.InvariantCulture));
      GUIPropertyManager.SetProperty("#currentmodule", "Missing Album Artists");
    }

    /// <summary>
    /// Lists album and artist pairs with no albumInfo row, labelled "artist - album".
    /// </summary>
    private void LoadMissingAlbums()
    {
      int itemCount = 0;
      _viewLevel = ViewLevel.Album;
      MissingItems.Clear();

      MissingItems.Add(new GUIListItem {Label = "..", IsFolder = true});

      SQLiteResultSet resultSet = MusicDatabase.DirectExecute(StrAlbumSQL);
      foreach (SQLiteResultSet.Row row in resultSet.Rows)
      {
        string album = row.fields[0].Trim();
        string albumArtist = row.fields[1].Trim();

        // A second, case-insensitive check for compilations, because this query does not filter
        // them out.
        if (albumArtist.Equals("Various Artists", StringComparison.OrdinalIgnoreCase))
          continue;

        // The album artist is also used as the artist, so the thumb lookup in OnRetrieveCoverArt
        // and the lookup in ShowAlbumInfo both use it.
        var tag = new MusicTag {AlbumArtist = albumArtist, Album = album, Artist = albumArtist};

        var item = new GUIListItem {Label = String.Format("{0} - {1}", albumArtist, album), MusicTag = tag};
        item.OnRetrieveArt += OnRetrieveCoverArt;

        MissingItems.Add(item);

        itemCount++;
      }

      GUIPropertyManager.SetProperty("#itemcount", itemCount.ToString(CultureInfo.InvariantCulture));
      GUIPropertyManager.SetProperty("#currentmodule", "Missing Albums");
    }

    /// <summary>
    /// Lists every artist from the database for the thumbnail handler. There is no ".." entry, so
    /// the back action is the way out.
    /// </summary>
    private void LoadAllArtists()
    {
      var artists = new ArrayList();
      MusicDatabase.Instance.GetAllArtists(ref artists);
      MissingItems.Clear();

      foreach (var artist in artists)
      {
        MissingItems.Add(new GUIListItem {Label = (string)artist});
      }
    }

    /// <summary>
    /// Shows artist info, scraping and storing it first when the database has none. On success it
    /// reloads the current missing list; on failure it shows a not-found dialog.
    /// </summary>
    private void ShowArtistInfo(string artistName)
    {
      Log.Debug("Looking up Artist: {0}", artistName);
      var progress = (GUIDialogProgress)GUIWindowManager.GetWindow((int)Window.WINDOW_DIALOG_PROGRESS);
      var dlgOk = (GUIDialogOK)GUIWindowManager.GetWindow((int)Window.WINDOW_DIALOG_OK);
      bool notFound = true;
      var artistInfo = new ArtistInfo();
      var musicArtistInfo = new MusicArtistInfo();

      // Do we have the artist in the database?
      if (MusicDatabase.Instance.GetArtistInfo(artistName, ref artistInfo))
      {
        musicArtistInfo.Set(artistInfo);
        notFound = false;
      }
      else
      {
        // Make sure we have an internet connection
        if (dlgOk != null && !Win32API.IsConnectedToInternet())
        {
          dlgOk.SetHeading(703);
          dlgOk.SetLine(1, 703);
          dlgOk.SetLine(2, String.Empty);
          dlgOk.DoModal(GetID);
          return;
        }

        if (progress != null)
        {
          progress.Reset();
          progress.SetHeading(320);
          progress.SetLine(1, artistName);
          progress.SetLine(2, String.Empty);
          progress.SetPercentage(0);
          progress.StartModal(GetID);
          progress.Progress();
          progress.ShowProgressBar(true);
        }

        // Find the artists
        var scraper = new AllmusicSiteScraper();
        // Looks up the name with its prefix put back (for example "Beatles, The" becomes "The
        // Beatles"), because the stripped form would not match on the site.
        string strArtist = artistName;
        
        //on clicked scrapes use actual name artist otherwise matching will fail
        //because allmusic tries to match with "the riddle".

        if (_strippedPrefixes)
        {
          strArtist = UndoArtistPrefix(artistName);
        }

        List<AllMusicArtistMatch> artists;
        if (scraper.GetArtists(strArtist, out artists))
        {
          var match = new AllMusicArtistMatch();

          // A single result is taken without asking. With several, the user picks from a list
          // showing name, genre and active years.
          if (artists.Count == 1)
          {
            Log.Debug("Single Artist Match Found");
            match = artists[0];
            notFound = false;
          }
          else
          {
            Log.Debug("Muliple Artist Match Found ({0}) prompting user", artists.Count);

            // Let's get the user to pick the correct artist from a list of matches
            var dlg = (GUIDialogSelect2)GUIWindowManager.GetWindow((int)Window.WINDOW_DIALOG_SELECT2);
            if (null != dlg)
            {
              dlg.Reset();
              dlg.SetHeading(GUILocalizeStrings.Get(1303));

              //Convert the results to a list of list items
              foreach (GUIListItem item in artists.Select(
                artistMatch => new GUIListItem
                                 {
                                   Label = artistMatch.Artist +
                                           " - " + artistMatch.Genre,
                                   Label2 = artistMatch.YearsActive,
                                   Path = artistMatch.ArtistUrl,
                                   IconImage = artistMatch.ImageUrl
                                 }))
              {
                dlg.Add(item);
              }

              // show the dialog, quit if specified
              dlg.DoModal(GetID);
              // A negative index means the user cancelled, which ends the lookup.
              int index = dlg.SelectedLabel;
              if (index < 0)
              {
                return;
              }

              match = artists[index];
            }

            // The progress dialog is opened again at 40% once the selection dialog has closed.
            if (null != progress)
            {
              progress.Reset();
              progress.SetHeading(320);
              progress.SetLine(1, artistName);
              progress.SetLine(2, String.Empty);
              progress.SetPercentage(40);
              progress.StartModal(GetID);
              progress.ShowProgressBar(true);
              progress.Progress();
            }
          }

          if (null != progress)
          {
            progress.SetPercentage(60);
            progress.Progress();
          }

          // Parse the artist page
          if (musicArtistInfo.Parse(match.ArtistUrl))
          {
            if (null != progress)
            {
              progress.SetPercentage(80);
              progress.Progress();
            }

            //need to use original artistName
            musicArtistInfo.Artist = artistName;
            //done
            MusicDatabase.Instance.AddArtistInfo(musicArtistInfo.Get());
            notFound = false;
          }
        }
      }
      // Finishes and closes the progress dialog on both the success and failure paths.
      if (null != progress)
      {
        progress.SetPercentage(100);
        progress.Progress();
        progress.Close();
        progress = null;
      }

      if (!notFound)
      {
        var infoDlg = (GUIMusicArtistInfo)GUIWindowManager.GetWindow((int)Window.WINDOW_ARTIST_INFO);
        if (null != infoDlg)
        {
          infoDlg.Artist = musicArtistInfo;
          infoDlg.DoModal(GetID);
          // If the user asked for a refresh in the info dialog, the stored record is deleted and
          // the method calls itself, which forces a new web lookup.
          if (infoDlg.NeedsRefresh)
          {
            MusicDatabase.Instance.DeleteArtistInfo(musicArtistInfo.Artist);
            ShowArtistInfo(artistName);
          }
        }

        // Update the Missing Artist list
        if (_viewLevel == ViewLevel.Artist)
        {
          LoadMissingArtists();
        }
        else
        {
          LoadMissingAlbumArtists();
        }
      }
      else
      {
        Log.Debug("Unable to get artist details");
        if (null != dlgOk)
        {
          // Unable to find artist
          dlgOk.SetHeading(702);
          dlgOk.SetLine(1, 702);
          dlgOk.SetLine(2, String.Empty);
          dlgOk.DoModal(GetID);
        }
      }
    }

    /// <summary>
    /// Same flow as ShowArtistInfo for an album, with one more step: if the site search finds no
    /// album, the discography pages of the matched artist are scraped and offered for the user to
    /// choose from.
    /// </summary>
    private void ShowAlbumInfo(int parentWindowID, string artistName, string albumName, MusicTag tag)
    {
      Log.Debug("Searching for album: {0} - {1}", albumName, artistName);

      var progress = (GUIDialogProgress)GUIWindowManager.GetWindow((int)Window.WINDOW_DIALOG_PROGRESS);
      var dlgOk = (GUIDialogOK)GUIWindowManager.GetWindow((int)Window.WINDOW_DIALOG_OK);
      bool notFound = true;
      var albumInfo = new AlbumInfo();
      var musicAlbumInfo = new MusicAlbumInfo();
      var artistMatch = new AllMusicArtistMatch();

      // Do we have the album in the database?
      if (MusicDatabase.Instance.GetAlbumInfo(albumName, artistName, ref albumInfo))
      {
        musicAlbumInfo.Set(albumInfo);
        notFound = false;
      }
      else
      {
        // Make sure we have an internet connection
        if (dlgOk != null && !Win32API.IsConnectedToInternet())
        {
          dlgOk.SetHeading(703);
          dlgOk.SetLine(1, 703);
          dlgOk.SetLine(2, String.Empty);
          dlgOk.DoModal(GetID);
          return;
        }

        if (null != progress)
        {
          progress.Reset();
          progress.SetHeading(326);
          progress.SetLine(1, albumName);
          progress.SetLine(2, artistName);
          progress.SetPercentage(0);
          progress.StartModal(GetID);
          progress.Progress();
          progress.ShowProgressBar(true);
        }

        // Find the artists
        var scraper = new AllmusicSiteScraper();
        string strArtist = artistName;
        //on clicked scrapes use actual name artist otherwise matching will fail
        //because allmusic tries to match with "the riddle".
        if (_strippedPrefixes)
        {
          strArtist = UndoArtistPrefix(artistName);
        }
        List<AllMusicArtistMatch> artists;
        
        // Progress moves through 20, 40, 60, 80 and 90 as the artist search, album URL lookup,
        // page parse and fallback steps go by.
        if (scraper.GetArtists(strArtist, out artists))
        {
          if (null != progress)
          {
            progress.SetPercentage(20);
            progress.Progress();
          }

          // if we found more than one artist prompt the user
          if (artists.Count == 1)
          {
            artistMatch = artists[0];
          }
          else
          {
            Log.Debug("Muliple Artist Match Found ({0}) prompting user", artists.Count);

            // Let's get the user to pick the correct artist from a list of matches
            var dlg = (GUIDialogSelect2)GUIWindowManager.GetWindow((int)Window.WINDOW_DIALOG_SELECT2);
            if (null != dlg)
            {
              dlg.Reset();
              dlg.SetHeading(GUILocalizeStrings.Get(1303));

              //Convert the results to a list of list items
              foreach (GUIListItem item in artists.Select(
                foundArtist => new GUIListItem
                                 {
                                   Label = foundArtist.Artist +
                                           " - " + foundArtist.Genre,
                                   Label2 = foundArtist.YearsActive,
                                   Path = foundArtist.ArtistUrl,
                                   IconImage = foundArtist.ImageUrl
                                 }))
              {
                dlg.Add(item);
              }

              // show the dialog, quit if specified
              dlg.DoModal(GetID);
              int index = dlg.SelectedLabel;
              if (index < 0)
              {
                return;
              }

              artistMatch = artists[index];
            }

            if (null != progress)
            {
              progress.Reset();
              progress.SetHeading(326);
              progress.SetLine(1, albumName);
              progress.SetLine(2, artistName);
              progress.SetPercentage(40);
              progress.StartModal(GetID);
              progress.ShowProgressBar(true);
              progress.Progress();
            }
          }

          string strAlbumUrl;
          // Looks for the album on the matched artist's page; the result is stored only if both
          // the URL lookup and the parse succeed.
          if (scraper.GetAlbumUrl(albumName, artistMatch.ArtistUrl, out strAlbumUrl))
          {
            if (null != progress)
            {
              progress.SetPercentage(60);
              progress.Progress();
            }

            // Parse the album page
            if (musicAlbumInfo.Parse(strAlbumUrl))
            {
              if (null != progress)
              {
                progress.SetPercentage(80);
                progress.Progress();
              }

              //need to ensure artist name is the same
              musicAlbumInfo.Artist = artistName;
              // The title is also set back to the name from the list, so the stored row matches
              // what the missing-album query excludes.
              musicAlbumInfo.Title = albumName;
              MusicDatabase.Instance.AddAlbumInfo(musicAlbumInfo.Get());
              notFound = false;
            }
          }
        }
      }

      // The fallback also runs when the artist search itself failed; artistMatch then still holds
      // the empty match created at the start.
      if (notFound)
      {
        // try an alternative method of getting the album
        if (null != progress)
        {
          progress.SetPercentage(90);
          progress.Progress();
        }

        // Candidates come from the artist's main discography and compilations pages, ordered by
        // match score.
        List<AlbumMatch> albumList = GetAlbumList(artistMatch.ArtistUrl, albumName);

        if (albumList.Count > 0)
        {
          // Let's get the user to pick the correct album from a list of matches
          var dlg = (GUIDialogSelect2) GUIWindowManager.GetWindow((int) Window.WINDOW_DIALOG_SELECT2);
          if (null != dlg)
          {
            dlg.Reset();
            dlg.SetHeading(GUILocalizeStrings.Get(181));

            //Convert the results to a list of list items
            foreach (GUIListItem item in albumList.Select(
              albumMatch => new GUIListItem
                              {
                                Label = albumMatch.AlbumName,
                                Path = albumMatch.AlbumName
                              }))
            {
              // Only the names are shown. The chosen index is used to read the album URL from
              // albumList, which keeps the same order as the dialog.
              dlg.Add(item);
            }

            // show the dialog, quit if specified
            dlg.DoModal(GetID);
            int index = dlg.SelectedLabel;
            if (index >= 0)
            {
              string html;

              // The candidate page is downloaded here and its HTML is passed to Parse.
              if (GetHtml(albumList[index].AlbumUrl, out html))
              {
                if (musicAlbumInfo.Parse(html))
                {
                  musicAlbumInfo.Artist = artistName;
                  musicAlbumInfo.Title = albumName;
                  MusicDatabase.Instance.AddAlbumInfo(musicAlbumInfo.Get());
                  notFound = false;
                }
              }
            }
          }
        }
      }

      if (null != progress)
      {
        progress.SetPercentage(100);
        progress.Progress();
        progress.Close();
        progress = null;
      }

      if (!notFound)
      {
        var infoDlg = (GUIMusicInfo)GUIWindowManager.GetWindow((int)Window.WINDOW_MUSIC_INFO);
        if (null != infoDlg)
        {
          infoDlg.Album = musicAlbumInfo;
          infoDlg.DoModal(parentWindowID);
          // After a refresh the method calls itself and returns at once, so the list reload below
          // runs inside that new call.
          if (infoDlg.NeedsRefresh)
          {
            MusicDatabase.Instance.DeleteAlbumInfo(albumName, artistName);
            ShowAlbumInfo(parentWindowID, artistName, albumName, tag);
            return;
          }
        }
        // Reloads the list so the album that now has info drops out.
        LoadMissingAlbums();
      }
      else
      {
        Log.Debug("No Album Found");
        if (null != dlgOk)
        {
          // Unable to find album
          dlgOk.SetHeading(187);
          dlgOk.SetLine(1, 187);
          dlgOk.SetLine(2, String.Empty);
          dlgOk.DoModal(GetID);
        }
      }
    }

    /// <summary>
    /// Fills in an item's thumbnail when the facade requests it. Artist lists use the artist thumb
    /// cache; the album list uses the album thumb and, for folders, the folder's own thumb.
    /// </summary>
    protected void OnRetrieveCoverArt(GUIListItem item)
    {
      string thumb = string.Empty;

      // Artist
      switch (_viewLevel)
      {
        case ViewLevel.Artist:
        case ViewLevel.AlbumArtist:
          thumb = Utils.GetCoverArt(Thumbs.MusicArtists, item.Label);
          if (Utils.FileExistsInCache(thumb))
          {
            item.IconImage = thumb;
            item.IconImageBig = thumb;
            item.ThumbnailImage = thumb;
          }
          break;

        case ViewLevel.Album:
          bool foundThumb = false;

          // Album items always carry the MusicTag set in LoadMissingAlbums.
          var tag = item.MusicTag as MusicTag;
          thumb = Utils.GetAlbumThumbName(tag.Artist, tag.Album);
          if (Utils.FileExistsInCache(thumb))
          {
            item.IconImage = thumb;
            item.IconImageBig = thumb;
            item.ThumbnailImage = thumb;
            foundThumb = true;
          }

          //check current directory
          if (item.IsFolder && !foundThumb)
          {
            thumb = Utils.GetLocalFolderThumb(item.Path);
            if (Utils.FileExistsInCache(thumb))
            {
              item.IconImage = thumb;
              item.IconImageBig = thumb;
              item.ThumbnailImage = thumb;
            }
          }
          break;
      }

      // In the top-level and all-artists views no thumb name is built, so the method stops here.
      if (String.IsNullOrEmpty(thumb))
        return;

      // Uses the large variant of the thumb when it exists in the cache; the icon keeps the small
      // one.
      string largeCoverArtImage = Utils.ConvertToLargeCoverArt(thumb);
      if (Utils.FileExistsInCache(largeCoverArtImage))
      {
        item.ThumbnailImage = largeCoverArtImage;
      }
    }

    /// <summary>
    /// Puts a stripped prefix back in front of the name, for example "Beatles, The" with prefixes
    /// "The, Les, Die" gives "The Beatles". A name with no matching prefix comes back unchanged.
    /// </summary>
    private static string UndoArtistPrefix(string aStrippedArtist)
    {
      try
      {
        // Splitting "The, Les, Die" gives "The", " Les" and " Die". Leading spaces stay in the
        // suffix test, so " Les" matches names ending ", Les".
        string[] prefixes = _artistPrefixes.Split(',');
        if (prefixes.Length > 0)
        {
          foreach (string prefix in prefixes)
          {
            if (aStrippedArtist.ToLowerInvariant().EndsWith(prefix.ToLowerInvariant()))
            {
              // Everything from the first comma on is cut off, and the prefix, trimmed of spaces
              // and commas, is put in front. A name that begins with a comma (index 0) is skipped.
              int i = aStrippedArtist.IndexOf(',');
              if (i > 0)
              {
                aStrippedArtist = aStrippedArtist.Remove(i);
                string trimmedPrefix = prefix.Trim(new[] {' ', ','});
                aStrippedArtist = trimmedPrefix + " " + aStrippedArtist;
                return aStrippedArtist;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception is logged, and the name is returned as it was when the exception occurred.
        Log.Error("AudioscrobblerBase: An error occured undoing prefix strip for artist: {0} - {1}", aStrippedArtist,
                  ex.Message);
      }
      return aStrippedArtist;
    }

    /// <summary>
    /// Builds album candidates from two discography pages of the artist. If a download fails, the
    /// candidates gathered so far are returned unsorted.
    /// </summary>
    private static List<AlbumMatch> GetAlbumList(string strArtistUrl, string strAlbumName)
    {
      // The "#discography" fragment is part of the requested URL string as written.
      string url = strArtistUrl + "/overview/main#discography";
      var albumList = new List<AlbumMatch>();
      string strHtml;

      if (!GetHtml(url, out strHtml))
      {
        return albumList;
      }

      // Each regex match becomes one candidate. The name is HTML-decoded for display, but the
      // score uses the raw captured text.
      Match m = AlbumURLRegEx.Match(strHtml);
      while (m.Success)
      {        
        var match = new AlbumMatch
                      {
                        AlbumName = HttpUtility.HtmlDecode(m.Groups["albumName"].ToString()),
                        AlbumUrl = m.Groups["albumURL"].ToString(),
                        MatchScore = Levenshtein.Match(strAlbumName, m.Groups["albumName"].ToString())
                      };
        albumList.Add(match);
        m = m.NextMatch();
      }

      // Compilations are added after the main albums; both sets are ranked together at the end.
      url = strArtistUrl + "/overview/compilations#discography";

      if (!GetHtml(url, out strHtml))
      {
        return albumList;
      }

      m = AlbumURLRegEx.Match(strHtml);
      while (m.Success)
      {
        var match = new AlbumMatch
        {
          AlbumName = HttpUtility.HtmlDecode(m.Groups["albumName"].ToString()),
          AlbumUrl = m.Groups["albumURL"].ToString(),
          MatchScore = Levenshtein.Match(strAlbumName, m.Groups["albumName"].ToString())
        };
        albumList.Add(match);
        m = m.NextMatch();
      }

      // Sorted ascending, so the lowest score is shown first in the selection dialog.
      return albumList.OrderBy(x => x.MatchScore).ToList();
    }

    /// <summary>
    /// Downloads a page as text. It returns false, with strHtml left empty, if the stream is null
    /// or any exception is thrown; the exception is logged.
    /// </summary>
    private static bool GetHtml(string strURL, out string strHtml)
    {
      strHtml = String.Empty;
      try
      {
        var webRequest = (HttpWebRequest)WebRequest.Create(strURL);
        // The request uses HTTP 1.0 with a desktop browser user agent and a 30-second timeout.
        // Redirects are not followed, so a redirect response comes back without its target page.
        webRequest.ProtocolVersion = HttpVersion.Version10;
        webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:6.0) Gecko/20100101 Firefox/6.0";
        webRequest.ContentType = "text/html";
        webRequest.Timeout = 30000; // 30 sec
        webRequest.AllowAutoRedirect = false;

        using (var response = (HttpWebResponse)webRequest.GetResponse())
        {
          using (Stream stream = response.GetResponseStream())
          {
            // A null response stream is treated as a failed fetch, not as an empty page.
            if (stream == null)
            {
              webRequest.Abort();
              response.Close();
              return false;
            }

            // Reads the body as UTF-8 unless a byte-order mark names another encoding.
            using (var streamReader = new StreamReader(stream, System.Text.Encoding.UTF8, true))
            {
              strHtml = streamReader.ReadToEnd();
            }

            // Closes the stream and response explicitly, on top of the using blocks around them.
            stream.Close();
            webRequest.Abort();
            response.Close();
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error("AMG Scraper: Error retrieving html for: {0}", strURL);
        Log.Error(ex);
        return false;
      }
      // Reached only after the body has been read in full.
      return true;
    }
  }
}

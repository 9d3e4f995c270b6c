/*
 * Fills the MediaPortal music database with artist and album information gathered from the web on
 * background threads. StartArtistScraping and StartAlbumScraping each set a static busy flag and
 * launch ProcessArtists or ProcessAlbums, which clear the flag when they finish. IsScraping
 * reports whether either flag is set. ProcessArtists finds a single exact MusicBrainz match for
 * each artist, follows its allmusic relation and stores the parsed page. ProcessAlbums scrapes
 * album pages through AllmusicSiteScraper. Settings that the constructor reads decide whether
 * UndoArtistPrefix restores stripped prefixes before each search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using MediaPortal.GUI.Library;
using MediaPortal.Music.Database;
using MediaPortal.Profile;
using MediaPortal.Util;
using MusicInfoHandlerGUI.MusicBrainz;
using MusicInfoHandlerGUI.MusicBrainz.Data;
using SQLite.NET;

// ReSharper disable InconsistentNaming

namespace MusicInfoHandlerGUI
{
    class WebLookup
    {
        /// <summary>
        /// Selects each artist whose lowercase name has no lowercase match in artistinfo, so
        /// artists that already have information are skipped.
        /// </summary>
        private const string StrArtistSql = "select strArtist from artist where lower(strArtist) not in (select lower(strArtist) from artistinfo)";
        /// <summary>
        /// Yields distinct lowercase album and album-artist pairs, minus the pairs already in
        /// albumInfo. Any leading '|' or space characters and any trailing space or '|' characters
        /// are trimmed from the artist, so "| queen |" becomes "queen".
        /// </summary>
        private const string StrAlbumSql = "select distinct lower(strAlbum), rtrim(ltrim(lower(strAlbumArtist), '| '), ' |') from tracks EXCEPT select lower(strAlbum), lower(strArtist) from albumInfo";

        private SQLiteResultSet _artistResults;
        private SQLiteResultSet _albumResults;
        
        /// <summary>
        /// These are static, so every instance shares them. Each constructor call reads them again
        /// from MPSettings.
        /// </summary>
        private static bool _strippedPrefixes;
        private static string _artistPrefixes;

        /// <summary>
        /// One busy flag per kind of scraping. The Start methods set them, the worker threads clear
        /// them, and the constructor resets both to false.
        /// </summary>
        private static bool _isArtistScraping;
        private static bool _isAlbumScraping;

        private readonly MusicBrainzAPI _mb;

        public static bool IsScraping
        {
            get { return _isArtistScraping || _isAlbumScraping; }
        }

        /// <summary>
        /// When the settings hold no values, prefix stripping is off and the prefix list is "The,
        /// Les, Die".
        /// </summary>
        public WebLookup()
        {
            using (var xmlreader = new MPSettings())
            {
                _strippedPrefixes = xmlreader.GetValueAsBool("musicfiles", "stripartistprefixes", false);
                _artistPrefixes = xmlreader.GetValueAsString("musicfiles", "artistprefixes", "The, Les, Die");
            }

            _isAlbumScraping = false;
            _isArtistScraping = false;

            _mb = new MusicBrainzAPI();
        }

        public void StartArtistScraping()
        {
            // The flag is set here, before the thread starts, so a second quick call is refused.
            if (_isArtistScraping)
            {
                Log.Info("MusicInfoHandler: Artist scraping already in progress.  Ignoring request to start scraping.");
                return;
            }

            _isArtistScraping = true;

            //Start scraping in a seperate thread
            var newThread = new Thread(ProcessArtists) { Name = "MusicInfoHandler: Artist" };
            newThread.Start();
        }

        /// <summary>
        /// Uses the same guard as artist scraping: a request that arrives while the album flag is
        /// set is only logged.
        /// </summary>
        public void StartAlbumScraping()
        {
            if (_isAlbumScraping)
            {
                Log.Info("MusicInfoHandler: Album scraping already in progress.  Ignoring request to start scraping.");
                return;
            }

            _isAlbumScraping = true;

            //Start scraping in a seperate thread
            var newThread = new Thread(ProcessAlbums) { Name = "MusicInfoHandler: Album" };
            newThread.Start();
        }

        /// <summary>
        /// Turns a name stored as "Name, Prefix" back into "Prefix Name". It uses the first prefix
        /// in the setting that the name ends with, compared case-insensitively. With "The, Les,
        /// Die", "Beatles, The" ends with "the", its last comma is at index 7, Remove(7) leaves
        /// "Beatles", and the result is "The Beatles". A name that matches no prefix is returned
        /// unchanged.
        /// </summary>
        private static string UndoArtistPrefix(string aStrippedArtist)
        {
            try
            {
                // Split keeps the space after each comma, so " Les" carries a leading space into
                // the ends-with test. That space is trimmed only when the prefix is moved to the
                // front.
                var prefixes = _artistPrefixes.Split(',');

                if (prefixes.Length > 0)
                {
                    foreach (var prefix in prefixes)
                    {
                        if (!aStrippedArtist.ToLowerInvariant().EndsWith(prefix.ToLowerInvariant()))
                            continue;

                        var commaIndex = aStrippedArtist.LastIndexOf(',');

                        // When there is no comma, or the comma is at index 0, there is nothing to
                        // move, so the next prefix is tried.
                        if (commaIndex <= 0)
                            continue;

                        // Cuts at the last comma, so "Earth, Wind, The" becomes "The Earth, Wind".
                        aStrippedArtist = aStrippedArtist.Remove(commaIndex);
                        var trimmedPrefix = prefix.Trim(' ', ',');
                        aStrippedArtist = trimmedPrefix + " " + aStrippedArtist;

                        return aStrippedArtist;
                    }
                }
            }
            catch (Exception ex)
            {
                // After any exception the error is logged and the name is returned as it stands.
                Log.Error("AudioscrobblerBase: An error occured undoing prefix strip for artist: {0} - {1}",
                    aStrippedArtist, ex.Message);
            }

            return aStrippedArtist;
        }


        /// <summary>
        /// Worker for artist scraping. Each name that is not blank and not "unknown", "various" or
        /// "various artists" (in any case) goes through a MusicBrainz search, a detail lookup and
        /// an allmusic page parse. If a step fails, the loop moves to the next name without storing
        /// anything.
        /// </summary>
        private void ProcessArtists()
        {
            _isArtistScraping = true;

            Log.Debug("Starting Artist scraping thread");

            //Get artists without biograhpies
            _artistResults = MusicDatabase.DirectExecute(StrArtistSql);

            if (_artistResults.Rows.Count == 0)
            {
                Log.Info("MusicInfoHandler: No artists Found in Database");
                _isArtistScraping = false;
                return;
            }

            // The pause at the end of the loop is reached only when an artist gets as far as the
            // page parse. Names skipped earlier, and names that end in an exception, go straight
            // on to the next name.
            const int sleepTimeMs = 2500;

            //Lookup all the artist information
            foreach (var strArtist in _artistResults.Rows.Select(row => row.fields[0]).Where(strArtist => !string.IsNullOrEmpty(strArtist.Trim())).Where(strArtist => strArtist.ToLower() != "unknown" && strArtist.ToLower() != "various" && strArtist.ToLower() != "various artists"))
            {
                var strippedArtist = strArtist;
                Log.Debug("Processing Artist: {0}", strArtist);

                if (_strippedPrefixes)
                {
                    strippedArtist = UndoArtistPrefix(strArtist);
                }

                var artistInfo = new MusicArtistInfo();
                try
                {
                    var mbArtists = _mb.SearchArtist(strippedArtist);
                    // Only results with a score of exactly 100 count, and exactly one must remain.
                    // No exact match, or several, skips the artist.
                    var artists = mbArtists.Where(searchArtist => searchArtist.Score == 100).ToList();

                    if (artists.Count != 1)
                    {
                        Log.Debug("Unable to process artist.  {0} matches found",  artists.Count);
                        continue;
                    }

                    var artist = artists[0];

                    // The search hit is used only for its Id. The relations come from a second
                    // request for that artist's details.
                    var artistDetails = _mb.GetArtistDetails(artist.Id);

                    if (artistDetails.Relations.Count == 0)
                    {
                        Log.Debug("Unable to process artist.  No relations found");
                        continue;
                    }

                    // Takes the URL of the first relation whose type is "allmusic", or null when
                    // there is no such relation.
                    var amgArtistUrl = artistDetails.Relations.Where(mbDetail => mbDetail.Type == "allmusic").Select(mbDetail => mbDetail.MusicBrainzLinkDetails.URL).FirstOrDefault();

                    if (string.IsNullOrEmpty(amgArtistUrl))
                    {
                        Log.Debug("Unable to process artist.   No AMG relation found");
                        continue;
                    }

                    if (artistInfo.Parse(amgArtistUrl))
                    {
                        var tmpArtistInfo = artistInfo.Get();
                        // The stored record takes the name from the database row, not the
                        // prefix-restored text used for the search.
                        tmpArtistInfo.Artist = strArtist;
                        MusicDatabase.Instance.AddArtistInfo(tmpArtistInfo);

                        Log.Debug("Added ArtistInfo for: {0}", strArtist);
                    }
                }
                catch (WebException myException)
                {
                    // An HTTP 503 pauses the thread for ten seconds and then moves on. The artist
                    // that got the 503 is not retried in this run. Any other web error is only
                    // logged.
                    if (myException.Status == WebExceptionStatus.ProtocolError)
                    {
                        var webResponse = (HttpWebResponse) myException.Response;

                        if (webResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            Thread.Sleep(10000);
                            continue;
                        }
                    }

                    Log.Error(myException);
                    continue;
                }
                catch (Exception exception)
                {
                    Log.Error(exception);
                    continue;
                }

                Thread.Sleep(sleepTimeMs);
            }

            Log.Info("Lookups complete");
            _isArtistScraping = false;
        }

        /// <summary>
        /// Worker for album scraping. For each pair from StrAlbumSql, it skips blank or placeholder
        /// values and looks the artist up on the allmusic site, requiring exactly one match. It
        /// then finds and parses the album page and stores the result.
        /// </summary>
        private void ProcessAlbums()
        {
            _isAlbumScraping = true;
            const int sleepTimeMs = 250;

            Log.Debug("Starting Album scraping thread");

            //Get albums without album info
            _albumResults = MusicDatabase.DirectExecute(StrAlbumSql);

            // An empty result is only logged. The loop below then runs zero times, and the flag is
            // cleared after it.
            if (_albumResults.Rows.Count == 0)
            {
                Log.Info("MusicInfoHandler: No albums Found in Database");
            }

            //Lookup all the album information
            foreach (var row in _albumResults.Rows)
            {
                var albumInfo = new MusicAlbumInfo();

                // Both columns are already lowercase from the query, so the stored AlbumInfo
                // carries lowercase album and artist names.
                var strAlbum = row.fields[0].Trim();
                var strArtist = row.fields[1].Trim();
                var strippedArtist = strArtist;

                if (string.IsNullOrEmpty(strAlbum) || string.IsNullOrEmpty(strArtist))
                {
                    continue;
                }

                // "unknown" is rejected as either the album or the artist, while "various" and
                // "various artists" are rejected only as the artist.
                if (strAlbum.ToLower() == "unknown" || strArtist.ToLower() == "unknown" || strArtist.ToLower() == "various" || strArtist.ToLower() == "various artists")
                {
                    continue;
                }

                if (_strippedPrefixes)
                {
                    strippedArtist = UndoArtistPrefix(strArtist);
                }

                Log.Debug("Processing Album: {0} - {1}", strArtist, strAlbum);

                //Search for artist first
                var scraper = new AllmusicSiteScraper();
                List<AllMusicArtistMatch> artistMatches;
                // When GetArtists returns false, the row falls through to the pause. When it
                // returns a count other than one, continue skips the pause as well.
                if (scraper.GetArtists(strippedArtist, out artistMatches))
                {
                    if (artistMatches.Count != 1)
                        continue;

                    var artistMatch = artistMatches[0];
                    string albumUrl;

                    // Because of the short-circuit &&, Parse runs only when an album URL was
                    // found.
                    if (scraper.GetAlbumUrl(strAlbum, artistMatch.ArtistUrl, out albumUrl) && albumInfo.Parse(albumUrl))
                    {
                        var tmpAlbumInfo = albumInfo.Get();
                        tmpAlbumInfo.AlbumArtist = strArtist;
                        tmpAlbumInfo.Album = strAlbum;
                        MusicDatabase.Instance.AddAlbumInfo(tmpAlbumInfo);

                        Log.Debug("Added AlbumInfo for: {0} - {1}", strAlbum, strArtist);
                    }
                }

                Thread.Sleep(sleepTimeMs);
            }

            Log.Info("Lookups complete");
            _isAlbumScraping = false;
        }
    }
}

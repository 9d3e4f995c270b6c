/*
 * Builds each TheAudioDB request URL from the API key and the escaped arguments. It fetches and
 * deserialises the reply through one Downloader that asks for compressed JSON, then returns the
 * list held in the reply object. A null from Download becomes a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MusicInfoHandlerGUI.AudioDb.Data;

namespace MusicInfoHandlerGUI.AudioDb
{
    /// <summary>
    /// Wrappers for TheAudioDB's v1 JSON API. Each call returns the list inside the reply, or null
    /// when the service has none.
    /// </summary>
    public class AudioDbAPI
    {
        /// <summary>
        /// The key travels in the URL path, before the method name.
        /// </summary>
        private const string URL_API_BASE = "http://www.theaudiodb.com/api/v1/json/{0}/";
        private readonly Downloader _downloader;
        private readonly string _apiKey;

        public AudioDbAPI(string apiKey)
        {
            _apiKey = apiKey;
            // One downloader serves every call, so all requests share the same compression setting
            // and Accept header.
            _downloader = new Downloader {EnableCompression = true};
            _downloader.Headers["Accept"] = "application/json";
        }

        public List<AudioDbAlbum> GetAlbumByNameAndArtist(string artistName, string albumName)
        {
            var albums = _downloader.Download<AudioDbAlbums>(GetUrl("searchalbum.php?s={0}&a={1}", artistName, albumName));
            return albums == null ? null : albums.Albums;
        }

        public List<AudioDbTrack> GetTracksByAlbumId(string albumId)
        {
            var tracks = _downloader.Download<AudioDbTracks>(GetUrl("track.php?m={0}", albumId));
            return tracks == null ? null : tracks.Tracks;
        }

        public List<AudioDbArtist> GetArtistByMbid(string artistMbid)
        {
            var artists = _downloader.Download<AudioDbArtists>(GetUrl("artist-mb.php?i={0}", artistMbid));
            return artists == null ? null : artists.Artists;
        }

        public List<AudioDbArtist> GetArtistByName(string artistName)
        {
            var artists = _downloader.Download<AudioDbArtists>(GetUrl("search.php?s={0}", artistName));
            return artists == null ? null : artists.Artists;
        }

        /// <summary>
        /// Escapes each value, turning null into an empty string, and inserts the key unescaped.
        /// For example, artist "AC/DC" and album "Back in Black" give
        /// searchalbum.php?s=AC%2FDC&amp;a=Back%20in%20Black after the key segment.
        /// </summary>
        private string GetUrl(string method, params string[] values)
        {
            return string.Format(URL_API_BASE, _apiKey) +
                   string.Format(method, values.Select(v => Uri.EscapeDataString(v ?? string.Empty)).ToArray<object>());
        }
    }
}

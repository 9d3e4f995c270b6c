using System;
using System.Collections.Generic;
using MusicInfoHandlerGUI.MusicBrainz.Data;

namespace MusicInfoHandlerGUI.MusicBrainz
{
    /// <summary>
    /// Wrappers for MusicBrainz's ws/2 JSON API.
    /// </summary>
    public class MusicBrainzAPI
    {
        private const string URL_API_BASE = "http://musicbrainz.org/ws/2/";
        private readonly Downloader _downloader;

        public MusicBrainzAPI()
        {
            _downloader = new Downloader {EnableCompression = true};
            _downloader.Headers["Accept"] = "application/json";
            // The service refuses requests that carry no user agent.
            _downloader.Headers["User-Agent"] = "MusicInfoHandler/1.0";
        }

        /// <summary>
        /// The artists whose name matches, each with its Score; an empty list when none does.
        /// </summary>
        public List<Artist> SearchArtist(string artistName)
        {
            var search = _downloader.Download<ArtistSearch>(URL_API_BASE + "artist/?query=artist:" + Uri.EscapeDataString(artistName) + "&fmt=json");
            return search == null || search.Artists == null ? new List<Artist>() : search.Artists;
        }

        /// <summary>
        /// The artist with its url relations.
        /// </summary>
        public Artist GetArtistDetails(string artistId)
        {
            return _downloader.Download<Artist>(URL_API_BASE + "artist/" + Uri.EscapeDataString(artistId) + "?inc=url-rels&fmt=json");
        }
    }
}

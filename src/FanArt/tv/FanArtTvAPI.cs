/*
 * Builds fanart.tv webservice URLs from a search type, the API key, a MusicBrainz id and an image
 * subtype, then fetches them through one Downloader that the constructor sets up. The public
 * getters read the reply as a dictionary keyed by name. They return its first entry with that key
 * copied into the object, or an empty object when nothing comes back. A private helper instead
 * walks the raw JSON to collect the "url" of each image in one subtype list. Enum-to-string
 * helpers supply the path segments and throw ArgumentException for values they do not map.
 */
using MusicInfoHandlerGUI.FanArt.tv.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace MusicInfoHandlerGUI.FanArt.tv
{
    /// <summary>
    /// Wrappers for communicating with Fanart API.
    /// </summary>
    public class FanArtTvAPI
    {
        private const string URL_API_BASE = "http://api.fanart.tv/webservice/";
        /// <summary>
        /// Placeholders are {0} the search type segment, {1} the API key, {2} the MusicBrainz id
        /// and {3} the subtype segment, so Artist with All gives
        /// ".../webservice/artist/&lt;key&gt;/&lt;mbid&gt;/json/all/".
        /// </summary>
        private const string URL_ARTIST = URL_API_BASE + "{0}/{1}/{2}/json/{3}/";
        /// <summary>
        /// Created once per instance and reused by every request, so its compression setting and
        /// Accept header apply to all calls.
        /// </summary>
        private readonly Downloader _downloader;
        private readonly string _apiKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="FanArtTvAPI"/> class.
        /// </summary>
        /// <param name="apiKey">The API key.</param>
        public FanArtTvAPI(string apiKey)
        {
            _apiKey = apiKey;

            // Initialize downloader
            _downloader = new Downloader {EnableCompression = true};
            // Insert Accept: application/json
            _downloader.Headers["Accept"] = "application/json";
        }

        /// <summary>
        /// Gets the artist thumbs.
        /// </summary>
        /// <param name="artistMbid">The artist mbid.</param>
        /// <returns>ArtistThumbs.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is not a simple property.")]
        public ArtistThumbs GetArtistThumbs(string artistMbid)
        {
            // Always asks for the "all" subtype, so one reply can carry every image kind for the
            // artist.
            var url = string.Format(URL_ARTIST, SearchTypeToString(SearchType.Artist), _apiKey, artistMbid, SearchSubTypeToString(SearchSubType.All));
            
            // The reply's top-level object is read as a dictionary from a name to its images.
            var art = _downloader.Download<Dictionary<string, ArtistThumbs>>(url);
            if (art != null)
            {
                // Only the first entry is used: its key becomes Name and the loop returns at once.
                foreach (var artistThumbs in art)
                {
                    artistThumbs.Value.Name = artistThumbs.Key;

                    return artistThumbs.Value;
                }
            }

            // When the download gives null or an empty dictionary, callers get an empty
            // ArtistThumbs instead of null.
            return new ArtistThumbs();
        }

        /// <summary>
        /// Gets the album thumbs.
        /// </summary>
        /// <param name="albumMbid">The album mbid.</param>
        /// <returns>AlbumDetails.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is not a simple property.")]
        public AlbumDetails GetAlbumThumbs(string albumMbid)
        {
            var url = string.Format(URL_ARTIST, SearchTypeToString(SearchType.Album), _apiKey, albumMbid, SearchSubTypeToString(SearchSubType.All));
            
            var thumbs = _downloader.Download<Dictionary<string, AlbumDetails>>(url);
            if (thumbs != null)
            {
                foreach (var thumb in thumbs)
                {
                    // Same first-entry pattern as GetArtistThumbs, but the key is stored as
                    // ArtistName.
                    thumb.Value.ArtistName = thumb.Key;

                    return thumb.Value;
                }
            }

            return new AlbumDetails();
        }

        /// <summary>
        /// Gets the thumbnail URL.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="subType">Type of the sub.</param>
        /// <param name="musicbrainzId">The musicbrainz id.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        /// <exception cref="ArgumentException">Thrown if in invalid type or subtype passed</exception>
        private List<string> GetThumbURL(SearchType type, SearchSubType subType, string musicbrainzId)
        {
            var url = string.Format(URL_ARTIST, SearchTypeToString(type), _apiKey, musicbrainzId, SearchSubTypeToString(subType));
            var result = new List<string>();

            // Read as a raw JObject instead of typed data so that one subtype's array can be
            // picked out by its name.
            var json = _downloader.Download<JObject>(url);
            if (json != null)
            {
                if (json.HasValues)
                {
                    // The first property of the root object is taken as the entry for the
                    // requested id; its value holds arrays keyed by subtype names such as
                    // "artistthumb".
                    var o = json.First as JProperty;
                    if (o != null && o.HasValues)
                    {
                        // The lookup key is the same string used in the URL, so the path segment
                        // and the JSON property name must match.
                        var thumbs = o.Value[SearchSubTypeToString(subType)];

                        if (thumbs.HasValues)
                        {
                            // Each image object's "url" value is taken as text, keeping the
                            // reply's order.
                            result.AddRange(thumbs.Select(thumb => thumb["url"].ToString()));
                        }
                    }
                }
            }

            // The list is empty when the reply is null or has no values at the levels checked
            // above.
            return result;
        }

        private static string SearchTypeToString(SearchType type)
        {
            switch (type)
            {
                case SearchType.Artist:
                    return "artist";
                case SearchType.Album:
                    return "album";
                default:
                    throw new ArgumentException("Invalid value for search type");
            }
        }

        /// <summary>
        /// The mapped strings serve both as the URL's last path segment and as JSON property names
        /// in GetThumbURL.
        /// </summary>
        private static string SearchSubTypeToString(SearchSubType subType)
        {
            switch (subType)
            {
                case SearchSubType.All:
                    return "all";
                case SearchSubType.ArtistThumbs:
                    return "artistthumb";
                case SearchSubType.BackgroundThumbs:
                    return "artistbackground";
                case SearchSubType.ArtistLogos:
                    return "musiclogo";
                case SearchSubType.CDArt:
                    return "cdart";
                case SearchSubType.AlbumCover:
                    return "albumcover";
                default:
                    throw new ArgumentException("Invalid value for search subtype");
            }
        }

        private enum SearchType
        {
            Artist,
            Album
        }

        private enum SearchSubType
        {
            All,
            ArtistThumbs,
            BackgroundThumbs,
            ArtistLogos,
            CDArt,
            AlbumCover
        }
    }
}

/*
 * Maps a MusicBrainz release-group search result page, with its creation stamp, total count and
 * paging offset.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class AlbumSearch
    {
        [JsonProperty("created")]
        public string Created { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("offset")]
        public int Offset { get; set; }

        /// <summary>
        /// The "release-groups" array is read into Album objects.
        /// </summary>
        [JsonProperty("release-groups")]
        public List<Album> Albums { get; set; }
    }
}

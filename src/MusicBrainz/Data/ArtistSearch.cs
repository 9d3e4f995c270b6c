/*
 * Deserialization target for an artist search response: JsonProperty maps the JSON names onto the
 * creation stamp, the total match count, the paging offset and the current page of artists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class ArtistSearch
    {
        [JsonProperty("created")]
        public string Created { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("offset")]
        public int Offset { get; set; }

        [JsonProperty("artist")]
        public List<Artist> Artists { get; set; }
    }
}

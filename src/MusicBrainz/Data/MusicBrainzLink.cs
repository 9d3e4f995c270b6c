/*
 * Deserialization target for one URL relationship entry; Json.NET maps each lowercase or
 * hyphenated JSON name onto a property, and the nested "url" object becomes a
 * MusicBrainzLinkDetails.
 */
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class MusicBrainzLink
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("url")]
        public MusicBrainzLinkDetails MusicBrainzLinkDetails { get; set; }

        [JsonProperty("direction")]
        public string Direction { get; set; }

        [JsonProperty("type-id")]
        public string TypeId { get; set; }

        [JsonProperty("begin")]
        public string Begin { get; set; }

        /// <summary>
        /// End and Attributes are typed as object, so Json.NET accepts any JSON shape there without
        /// a fixed model.
        /// </summary>
        [JsonProperty("end")]
        public object End { get; set; }

        [JsonProperty("ended")]
        public bool Ended { get; set; }

        [JsonProperty("attributes")]
        public object[] Attributes { get; set; }
    }
}

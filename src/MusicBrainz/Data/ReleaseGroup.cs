/*
 * Maps one MusicBrainz release group, with its id, title, disambiguation, first release date and
 * types.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class ReleaseGroup
    {
        [JsonProperty("id")] public string Id { get; set; }

        [JsonProperty("title")] public string Title { get; set; }

        [JsonProperty("disambiguation")] public string Disambiguation { get; set; }

        /// <summary>
        /// The date is kept as the raw string and is never parsed here.
        /// </summary>
        [JsonProperty("first-release-date")] public string FirstReleaseDate { get; set; }

        [JsonProperty("primary-type")] public string PrimaryType { get; set; }

        /// <summary>
        /// Null when the key is missing; an empty array gives an empty list.
        /// </summary>
        [JsonProperty("secondary-types")] public List<string> SecondaryTypes { get; set; }
    }
}

using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    /// <summary>
    /// One credited artist on a release; JsonProperty ties each property to its lower-case JSON
    /// key, so renaming a property keeps the JSON names unchanged.
    /// </summary>
    public class ContributingArtist
    {
        /// <summary>
        /// Gets or sets the joinphrase.
        /// </summary>
        /// <value>The joinphrase.</value>
        [JsonProperty("joinphrase")]
        public string Joinphrase { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the artist.
        /// </summary>
        /// <value>The artist.</value>
        [JsonProperty("artist")]
        public Artist Artist { get; set; }
    }
}

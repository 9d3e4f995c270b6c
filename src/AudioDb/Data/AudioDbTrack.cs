using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.AudioDb.Data
{
    /// <summary>
    /// One track from the AudioDb "track" array, under the feed's JSON keys.
    /// </summary>
    public class AudioDbTrack
    {
        [JsonProperty(PropertyName = "idTrack")] public string IdTrack { get; set; }

        /// <summary>
        /// The disc number; null when the feed has none.
        /// </summary>
        [JsonProperty(PropertyName = "intCD")] public int? IntCD { get; set; }

        [JsonProperty(PropertyName = "intTrackNumber")] public int? IntTrackNumber { get; set; }

        [JsonProperty(PropertyName = "strTrack")] public string StrTrack { get; set; }

        /// <summary>
        /// The length in milliseconds.
        /// </summary>
        [JsonProperty(PropertyName = "intDuration")] public int? IntDuration { get; set; }
    }
}

/*
 * Maps one MusicBrainz alias entry.
 */
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class Alias
    {
        [JsonProperty("sort-name")] public string SortName { get; set; }

        [JsonProperty("name")] public string Name { get; set; }

        /// <summary>
        /// Primary is kept as a string, not a bool.
        /// </summary>
        [JsonProperty("primary")] public string Primary { get; set; }

        /// <summary>
        /// These four are typed as object, so any JSON token shape is accepted, and a JSON null
        /// stays null.
        /// </summary>
        [JsonProperty("locale")] public object Locale { get; set; }

        [JsonProperty("type")] public object Type { get; set; }

        [JsonProperty("begin-date")] public object BeginDate { get; set; }

        [JsonProperty("end-date")] public object EndDate { get; set; }
    }
}

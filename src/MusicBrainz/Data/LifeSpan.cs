/*
 * Binds begin, end and an ended flag from JSON. A missing ended key leaves false.
 */
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class LifeSpan
    {
        [JsonProperty("begin")]
        public string Begin { get; set; }

        [JsonProperty("end")]
        public string End { get; set; }

        [JsonProperty("ended")]
        public bool Ended { get; set; }
    }
}

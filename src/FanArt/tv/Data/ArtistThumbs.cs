using System.Collections.Generic;
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.FanArt.tv.Data
{
    /// <summary>
    /// The image sets of one artist. Name has no JSON mapping: FanArtTvAPI fills it from the
    /// reply's key. The JSON keys are the ones FanArtTvAPI.SearchSubTypeToString gives.
    /// </summary>
    public class ArtistThumbs
    {
        public string Name { get; set; }

        [JsonProperty("artistthumb")]
        public List<Thumb> ArtistImages { get; set; }

        [JsonProperty("musiclogo")]
        public List<Thumb> ArtistLogos { get; set; }

        [JsonProperty("artistbackground")]
        public List<Thumb> ArtistFanart { get; set; }
    }
}

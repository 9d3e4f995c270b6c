/*
 * Maps a fanart.tv response whose "albums" object is read as a dictionary of album thumb sets.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.FanArt.tv.Data
{
    public class AlbumDetails
    {
        public string ArtistName { get; set; } 
        /// <summary>
        /// The dictionary keys are the property names of the JSON "albums" object.
        /// </summary>
        [JsonProperty("albums")]
        public Dictionary<string, AlbumThumbs> Albums { get; set; }
    }
}

/*
 * Holds one album's images from fanart.tv: its CD-art list and cover list, under their JSON keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.FanArt.tv.Data
{
    public class AlbumThumbs
    {
        /// <summary>
        /// These two have no JsonProperty, so they fill only if keys match their names.
        /// </summary>
        public string ArtistName { get; set; }
        public string AlbumMbid { get; set; }
        [JsonProperty("cdart")]
        public List<CDArtThumb> CdArts { get; set; }
        [JsonProperty("albumcover")]
        public List<Thumb> AlbumCovers { get; set; }
    }
}

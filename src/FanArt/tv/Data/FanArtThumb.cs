/*
 * Maps entries from a fanart.tv JSON reply. Thumb holds the id, url and likes of one entry, all
 * kept as text rather than numbers, and CDArtThumb adds the disc and size fields.
 */
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.FanArt.tv.Data
{
    public class Thumb
    {
        private string _id;
        private string _url;
        private string _likes;

        [JsonProperty("id")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [JsonProperty("url")]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        [JsonProperty("likes")]
        public string Likes
        {
            get { return _likes; }
            set { _likes = value; }
        }
    }

    public class CDArtThumb : Thumb
    {
        private string _discId;
        private string _size;
        
        /// <summary>
        /// Read as a string like the other fields, so a numeric disc value is not parsed.
        /// </summary>
        [JsonProperty("disc")]
        public string DiscId
        {
            get { return _discId; }
            set { _discId = value; }
        }

        [JsonProperty("size")]
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
    }
}

/*
 * Maps the target of one MusicBrainz relation: its id and the "resource" value, which is exposed
 * as URL.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class MusicBrainzLinkDetails
    {
        private string _id;
        private string _resource;

        [JsonProperty("id")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// WebLookup takes this value from the allmusic relation and passes it to the artist page
        /// parser.
        /// </summary>
        [JsonProperty("resource")]
        public string URL
        {
            get { return _resource; }
            set { _resource = value; }
        }
    }
}

/*
 * Maps one MusicBrainz tag, a name with its count. Album and Artist each hold a list of these.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class Tag
    {
        private int _count;
        private string _name;

        [JsonProperty("count")]
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        [JsonProperty("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}

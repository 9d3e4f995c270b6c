/*
 * Holds one album entry that Newtonsoft deserializes from a MusicBrainz JSON reply, mapping
 * hyphenated keys such as "primary-type" and "artist-credit" onto properties. Keys missing from
 * the reply leave the ints at 0 and the lists null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class Album
    {
        private string _id;
        private int _score;
        private int _count;
        private string _title;
        private string _primaryType;
        private List<ContributingArtist> _contributingArtists;
        private List<Release> _releases;
        private List<Tag> _tags;

        [JsonProperty("id")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The match score of a search hit, or 0 when the reply has no "score" key.
        /// </summary>
        [JsonProperty("score")]
        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }

        [JsonProperty("count")]
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        [JsonProperty("title")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [JsonProperty("primary-type")]
        public string PrimaryType
        {
            get { return _primaryType; }
            set { _primaryType = value; }
        }

        /// <summary>
        /// The "artist-credit" array, read as ContributingArtist entries.
        /// </summary>
        [JsonProperty("artist-credit")]
        public List<ContributingArtist> ContributingArtists
        {
            get { return _contributingArtists; }
            set { _contributingArtists = value; }
        }

        /// <summary>
        /// Nested lists are null rather than empty when their key is absent, so callers have to
        /// check them before iterating.
        /// </summary>
        [JsonProperty("releases")]
        public List<Release> Releases
        {
            get { return _releases; }
            set { _releases = value; }
        }

        [JsonProperty("tags")]
        public List<Tag> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

   
    }
}

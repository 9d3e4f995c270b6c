/*
 * Holds one artist that Newtonsoft deserializes from a MusicBrainz JSON reply, from either a
 * search or a detail lookup. WebLookup keeps a search hit only when its Score is exactly 100 and
 * no other hit scores 100. It then passes that hit's Id to a detail request and scans the returned
 * Relations for an allmusic link.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    public class Artist
    {
        private string _id;
        private string _type;
        private int _score;
        private string _name;
        private string _sortName;
        private string _disambiguation;
        private string _country;
        private Area _area;
        private LifeSpan _lifeSpan;
        private List<Alias> _aliases;
        private List<Tag> _tags;
        /// <summary>
        /// WebLookup reads each entry's Type and MusicBrainzLinkDetails.URL. The list is null when
        /// the reply has no "relations" key.
        /// </summary>
        private List<MusicBrainzLink> _relations;

        /// <summary>
        /// The identifier that WebLookup passes to the detail lookup.
        /// </summary>
        [JsonProperty("id")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [JsonProperty("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// WebLookup compares this score to 100 exactly, so a near match scoring 99 is ignored.
        /// </summary>
        [JsonProperty("score")]
        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }

        [JsonProperty("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [JsonProperty("sort-name")]
        public string SortName
        {
            get { return _sortName; }
            set { _sortName = value; }
        }

        [JsonProperty("disambiguation")]
        public string Disambiguation
        {
            get { return _disambiguation; }
            set { _disambiguation = value; }
        }

        [JsonProperty("country")]
        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        [JsonProperty("area")]
        public Area Area
        {
            get { return _area; }
            set { _area = value; }
        }

        /// <summary>
        /// Mapped from the hyphenated "life-span" key.
        /// </summary>
        [JsonProperty("life-span")]
        public LifeSpan LifeSpan
        {
            get { return _lifeSpan; }
            set { _lifeSpan = value; }
        }

        [JsonProperty("aliases")]
        public List<Alias> Aliases
        {
            get { return _aliases; }
            set { _aliases = value; }
        }

        [JsonProperty("tags")]
        public List<Tag> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        /// <summary>
        /// The url relations, present in a detail lookup made with inc=url-rels.
        /// </summary>
        [JsonProperty("relations")]
        public List<MusicBrainzLink> Relations
        {
            get { return _relations; }
            set { _relations = value; }
        }
    }
}

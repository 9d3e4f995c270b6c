/*
 * Holds one album record from TheAudioDB as Newtonsoft.Json deserializes it, with each property
 * bound to its JSON key by JsonProperty so the C# names can differ from the wire names. No code
 * here validates, converts or cross-checks values. Identifiers, names, genres, image addresses,
 * descriptions and external ids are kept as plain strings, and only the release year and sales
 * figure are numeric. Any key missing from the response leaves its property at null.
 */
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.AudioDb.Data
{
    public class AudioDbAlbum
    {
        /// <summary>
        /// The album and artist ids are strings, not numbers, so whatever id text the response
        /// carries is kept unchanged for later lookups.
        /// </summary>
        [JsonProperty(PropertyName = "idAlbum")] public string IdAlbum { get; set; }

        [JsonProperty(PropertyName = "idArtist")] public string IdArtist { get; set; }

        [JsonProperty(PropertyName = "strAlbum")] public string StrAlbum { get; set; }

        [JsonProperty(PropertyName = "strArtist")] public string StrArtist { get; set; }

        /// <summary>
        /// The nullable int lets a JSON null or an absent year stay null instead of turning into 0,
        /// so callers can tell an unknown year from a real value.
        /// </summary>
        [JsonProperty(PropertyName = "intYearReleased")] public int? IntYearReleased { get; set; }

        [JsonProperty(PropertyName = "strGenre")] public string StrGenre { get; set; }

        [JsonProperty(PropertyName = "strSubGenre")] public string StrSubGenre { get; set; }

        [JsonProperty(PropertyName = "strReleaseFormat")] public string StrReleaseFormat { get; set; }

        /// <summary>
        /// Nullable for the same reason as the year: a missing sales figure stays null rather than
        /// reading as zero sales.
        /// </summary>
        [JsonProperty(PropertyName = "intSales")] public int? IntSales { get; set; }

        /// <summary>
        /// The thumb and CD-art fields hold the image location text exactly as received, and
        /// nothing here downloads it.
        /// </summary>
        [JsonProperty(PropertyName = "strAlbumThumb")] public string StrAlbumThumb { get; set; }

        [JsonProperty(PropertyName = "strAlbumCDart")] public string StrAlbumCDart { get; set; }

        /// <summary>
        /// There is one description property per language suffix, each bound to its own key, so a
        /// response that omits a language leaves just that property null.
        /// </summary>
        [JsonProperty(PropertyName = "strDescriptionEN")] public string StrDescriptionEN { get; set; }

        [JsonProperty(PropertyName = "strDescriptionDE")] public string StrDescriptionDE { get; set; }

        [JsonProperty(PropertyName = "strDescriptionFR")] public string StrDescriptionFR { get; set; }

        [JsonProperty(PropertyName = "strDescriptionCN")] public string StrDescriptionCN { get; set; }

        [JsonProperty(PropertyName = "strDescriptionIT")] public string StrDescriptionIT { get; set; }

        [JsonProperty(PropertyName = "strDescriptionJP")] public string StrDescriptionJP { get; set; }

        [JsonProperty(PropertyName = "strDescriptionRU")] public string StrDescriptionRU { get; set; }

        [JsonProperty(PropertyName = "strDescriptionES")] public string StrDescriptionES { get; set; }

        [JsonProperty(PropertyName = "strDescriptionPT")] public string StrDescriptionPT { get; set; }

        [JsonProperty(PropertyName = "strDescriptionSE")] public string StrDescriptionSE { get; set; }

        [JsonProperty(PropertyName = "strDescriptionNL")] public string StrDescriptionNL { get; set; }

        [JsonProperty(PropertyName = "strDescriptionHU")] public string StrDescriptionHU { get; set; }

        [JsonProperty(PropertyName = "strDescriptionNO")] public string StrDescriptionNO { get; set; }

        [JsonProperty(PropertyName = "strDescriptionIL")] public string StrDescriptionIL { get; set; }

        [JsonProperty(PropertyName = "strDescriptionPL")] public string StrDescriptionPL { get; set; }

        [JsonProperty(PropertyName = "strReview")] public string StrReview { get; set; }

        [JsonProperty(PropertyName = "strMood")] public string StrMood { get; set; }

        [JsonProperty(PropertyName = "strTheme")] public string StrTheme { get; set; }

        [JsonProperty(PropertyName = "strSpeed")] public string StrSpeed { get; set; }

        [JsonProperty(PropertyName = "strLocation")] public string StrLocation { get; set; }

        /// <summary>
        /// The MusicBrainz album and artist ids are the values other services can be queried with,
        /// kept as the exact strings received.
        /// </summary>
        [JsonProperty(PropertyName = "strMusicBrainzID")] public string StrMusicBrainzID { get; set; }

        [JsonProperty(PropertyName = "strMusicBrainzArtistID")] public string StrMusicBrainzArtistID { get; set; }

        [JsonProperty(PropertyName = "strItunesID")] public string StrItunesID { get; set; }

        [JsonProperty(PropertyName = "strAmazonID")] public string StrAmazonID { get; set; }

        [JsonProperty(PropertyName = "strLocked")] public string StrLocked { get; set; }
    }
}

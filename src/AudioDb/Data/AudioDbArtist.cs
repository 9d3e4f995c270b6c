/*
 * Holds one artist record read by Json.NET, where each property is bound to a JSON key through its
 * JsonProperty attribute rather than by its C# name. The class has no logic, so each value is
 * whatever the deserializer produced, and a key missing from the JSON leaves its property at null.
 */
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI.AudioDb.Data
{
    /// <summary>
    /// There is no constructor, so the serializer creates an empty instance and fills it through
    /// the public setters.
    /// </summary>
    public class AudioDbArtist
    {
        /// <summary>
        /// Binding depends on the attribute text. Renaming a C# property keeps it bound, but
        /// editing the quoted key changes which JSON field fills it.
        /// </summary>
        [JsonProperty("idArtist")]
        public string IdArtist { get; set; }

        [JsonProperty("strArtist")]
        public string StrArtist { get; set; }

        [JsonProperty("strArtistAlternate")]
        public string StrArtistAlternate { get; set; }

        /// <summary>
        /// Typed as object, so any JSON value type can land here, and callers must check its
        /// runtime type before using it.
        /// </summary>
        [JsonProperty("idLabel")]
        public object IdLabel { get; set; }

        /// <summary>
        /// Nullable, so a JSON null or a missing year gives null instead of 0. A value of 1990
        /// arrives as 1990.
        /// </summary>
        [JsonProperty("intFormedYear")]
        public int? IntFormedYear { get; set; }

        [JsonProperty("intBornYear")]
        public int? IntBornYear { get; set; }

        [JsonProperty("intDiedYear")]
        public int? IntDiedYear { get; set; }

        /// <summary>
        /// Kept as text, unlike the numeric years, so its content is never parsed or checked.
        /// </summary>
        [JsonProperty("strDisbanded")]
        public string StrDisbanded { get; set; }

        [JsonProperty("strGenre")]
        public string StrGenre { get; set; }

        [JsonProperty("strSubGenre")]
        public string StrSubGenre { get; set; }

        [JsonProperty("strWebsite")]
        public string StrWebsite { get; set; }

        [JsonProperty("strFacebook")]
        public string StrFacebook { get; set; }

        [JsonProperty("strTwitter")]
        public string StrTwitter { get; set; }

        /// <summary>
        /// Each language suffix has its own independent string, and any of them may be null when
        /// the source has no text.
        /// </summary>
        [JsonProperty("strBiographyEN")]
        public string StrBiographyEN { get; set; }

        [JsonProperty("strBiographyDE")]
        public string StrBiographyDE { get; set; }

        [JsonProperty("strBiographyFR")]
        public string StrBiographyFR { get; set; }

        [JsonProperty("strBiographyCN")]
        public string StrBiographyCN { get; set; }

        [JsonProperty("strBiographyIT")]
        public string StrBiographyIT { get; set; }

        [JsonProperty("strBiographyJP")]
        public string StrBiographyJP { get; set; }

        [JsonProperty("strBiographyRU")]
        public string StrBiographyRU { get; set; }

        [JsonProperty("strBiographyES")]
        public string StrBiographyES { get; set; }

        [JsonProperty("strBiographyPT")]
        public string StrBiographyPT { get; set; }

        [JsonProperty("strBiographySE")]
        public string StrBiographySE { get; set; }

        [JsonProperty("strBiographyNL")]
        public string StrBiographyNL { get; set; }

        [JsonProperty("strBiographyHU")]
        public string StrBiographyHU { get; set; }

        [JsonProperty("strBiographyNO")]
        public string StrBiographyNO { get; set; }

        [JsonProperty("strBiographyIL")]
        public string StrBiographyIL { get; set; }

        [JsonProperty("strBiographyPL")]
        public string StrBiographyPL { get; set; }

        [JsonProperty("strGender")]
        public string StrGender { get; set; }

        /// <summary>
        /// Nullable like the years, so a member count of 0 and a missing count stay distinct.
        /// </summary>
        [JsonProperty("intMembers")]
        public int? IntMembers { get; set; }

        [JsonProperty("strCountry")]
        public string StrCountry { get; set; }

        [JsonProperty("strCountryCode")]
        public string StrCountryCode { get; set; }

        /// <summary>
        /// The image fields are plain strings, and nothing here fetches or validates them.
        /// </summary>
        [JsonProperty("strArtistThumb")]
        public string StrArtistThumb { get; set; }

        [JsonProperty("strArtistLogo")]
        public string StrArtistLogo { get; set; }

        [JsonProperty("strArtistFanart")]
        public string StrArtistFanart { get; set; }

        [JsonProperty("strArtistFanart2")]
        public string StrArtistFanart2 { get; set; }

        [JsonProperty("strArtistFanart3")]
        public string StrArtistFanart3 { get; set; }

        [JsonProperty("strArtistBanner")]
        public string StrArtistBanner { get; set; }

        [JsonProperty("strMusicBrainzID")]
        public string StrMusicBrainzID { get; set; }

        [JsonProperty("strLastFMChart")]
        public string StrLastFMChart { get; set; }

        [JsonProperty("strLocked")]
        public string StrLocked { get; set; }
    }
}

/*
 * Wraps the "track" array of a TheAudioDB tracks response so it deserializes into a list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace MusicInfoHandlerGUI.AudioDb.Data
{
    public class AudioDbTracks
    {
        [JsonProperty(PropertyName = "track")]
        public List<AudioDbTrack> Tracks { get; set; } // an array containing AudioDbTrack
    }
}

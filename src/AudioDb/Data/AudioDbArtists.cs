/*
 * Maps the "artists" array of an AudioDb JSON reply onto a list, which stays null when the key is
 * missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MusicInfoHandlerGUI.AudioDb.Data
{
    public class AudioDbArtists
    {
		private List<AudioDbArtist> _Artists;
		[JsonProperty("artists")]
		public List<AudioDbArtist> Artists
		{
			get
			{
				return _Artists;
			}
			set
			{
				_Artists = value;
			}
		}
		
    }
}

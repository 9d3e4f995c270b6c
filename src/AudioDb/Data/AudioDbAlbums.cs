/*
 * Maps the album and music-video arrays of an AudioDb JSON reply. Newtonsoft fills each list from
 * its named key and leaves the list null when that key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MusicInfoHandlerGUI.AudioDb.Data
{
    public class AudioDbAlbums
    {
		private List<AudioDbAlbum> _Albums;
		[JsonProperty("album")]
		public List<AudioDbAlbum> Albums
		{
			get
			{
				return _Albums;
			}
			set
			{
				_Albums = value;
			}
		}
		
    }
	
	public class AudioDbMvids
    {
		private List<AudioDbMvid> _MVids;
		[JsonProperty("mvids")]
		public List<AudioDbMvid> MVids
		{
			get
			{
				return _MVids;
			}
			set
			{
				_MVids = value;
			}
		}
		
    }
}

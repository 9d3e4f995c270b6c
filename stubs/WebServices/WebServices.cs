// Replacement for the web services that the plug-in calls: TheAudioDB, fanart.tv, MusicBrainz,
// allmusic and their image hosts. A small HttpListener server that clients reach through their
// HTTP proxy setting; it reads the original host and path of each request and answers from a
// catalogue file. See README.md.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServices
{
  public class WebServices
  {
    private readonly List<JObject> _artists;
    private readonly HashSet<string> _imageUrls;
    private readonly HttpListener _listener = new HttpListener();

    public WebServices(string catalogueFile)
    {
      JObject catalogue = JObject.Parse(File.ReadAllText(catalogueFile));
      _artists = catalogue["artists"].Children<JObject>().ToList();
      _imageUrls = new HashSet<string>(catalogue.Descendants().OfType<JValue>().Select(v => v.Value as string)
                                         .Where(s => s != null && s.StartsWith("http") && s.EndsWith(".jpg")));
    }

    public static void Main(string[] args)
    {
      if (args.Length != 2)
      {
        Console.WriteLine("usage: WebServices.exe CATALOGUE_FILE PORT");
        return;
      }
      new WebServices(args[0]).Start(int.Parse(args[1]));
      Console.WriteLine("web services replacement listening on port {0}", args[1]);
      Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts serving on the port (0: a free one) and returns the port.</summary>
    public int Start(int port)
    {
      if (port == 0)
      {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
      }
      _listener.Prefixes.Add("http://*:" + port + "/");
      _listener.Start();
      new Thread(() =>
        {
          while (_listener.IsListening)
          {
            HttpListenerContext context = _listener.GetContext();
            ThreadPool.QueueUserWorkItem(state => Serve(context));
          }
        }) {IsBackground = true}.Start();
      return port;
    }

    private void Serve(HttpListenerContext context)
    {
      HttpListenerResponse response = context.Response;
      try
      {
        string contentType;
        byte[] body = Answer(context.Request.Url, out contentType);
        response.StatusCode = body == null ? 404 : 200;
        body = body ?? Encoding.UTF8.GetBytes("not found");
        if (contentType.StartsWith("application/json") && (context.Request.Headers["Accept-Encoding"] ?? "").Contains("gzip"))
        {
          var compressed = new MemoryStream();
          using (var gzip = new GZipStream(compressed, CompressionMode.Compress)) gzip.Write(body, 0, body.Length);
          body = compressed.ToArray();
          response.AddHeader("Content-Encoding", "gzip");
        }
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
      }
      catch (Exception ex)
      {
        Console.WriteLine("{0}: {1}", context.Request.Url, ex.Message);
      }
      finally
      {
        response.Close();
      }
    }

    /// <summary>The reply to one request, or null when the service has no such page.</summary>
    public byte[] Answer(Uri url, out string contentType)
    {
      // Every reply built below is JSON, MusicBrainz ws/2 included, although the real ws/2 answers
      // in XML unless fmt=json or a JSON Accept header asks for JSON.
      contentType = "application/json; charset=utf-8";
      string[] path = url.AbsolutePath.Trim('/').Split('/').Select(HttpUtility.UrlDecode).ToArray();
      var query = HttpUtility.ParseQueryString(url.Query);
      object reply;
      if (url.Host.EndsWith("theaudiodb.com") && path.Length == 5 && path[0] == "api")
        reply = AudioDb(path[4], query);
      else if (url.Host.EndsWith("fanart.tv") && path.Length >= 4 && path[0] == "webservice")
        reply = FanArtTv(path[1], path[3]);
      else if (url.Host.EndsWith("musicbrainz.org") && path.Length >= 3 && path[0] == "ws")
        reply = MusicBrainz(path.Length > 3 ? path[3] : "", query["query"]);
      else if (url.Host.EndsWith("allmusic.com"))
      {
        contentType = "text/html; charset=utf-8";
        string html = AllMusic(url);
        return html == null ? null : Encoding.UTF8.GetBytes(html);
      }
      else
      {
        contentType = "image/jpeg";
        string image = "http://" + url.Host + url.AbsolutePath;
        bool preview = image.EndsWith("/preview");
        if (preview) image = image.Substring(0, image.Length - "/preview".Length);
        // A catalogued image URL gets a plain square JPEG instead of the stored picture a real
        // image host sends. It is 200 pixels for a /preview address and 500 otherwise, and its
        // single colour comes from a hash of the URL, so the same URL always gives the same image.
        // A URL not in the catalogue gets a 404.
        return _imageUrls.Contains(image) ? Image(image, preview ? 200 : 500) : null;
      }
      return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
    }

    private IEnumerable<JObject> Named(string name, string service)
    {
      return _artists.Where(a => a[service] != null && string.Equals((string)a["name"], name, StringComparison.OrdinalIgnoreCase));
    }

    private static IEnumerable<JObject> Albums(JObject artist)
    {
      return artist["albums"] == null ? Enumerable.Empty<JObject>() : artist["albums"].Children<JObject>();
    }

    private static JObject AudioDbArtist(JObject artist)
    {
      var reply = (JObject)artist["audiodb"].DeepClone();
      reply["strArtist"] = artist["name"];
      reply["strMusicBrainzID"] = artist["mbid"];
      return reply;
    }

    private static JObject AudioDbAlbum(JObject artist, JObject album)
    {
      var reply = (JObject)album["audiodb"].DeepClone();
      reply["idArtist"] = artist["audiodb"]["idArtist"];
      reply["strArtist"] = artist["name"];
      reply["strAlbum"] = album["name"];
      reply["strMusicBrainzID"] = album["mbid"];
      reply["strMusicBrainzArtistID"] = artist["mbid"];
      return reply;
    }

    /// <summary>TheAudioDB's v1 JSON: {"album": [...]}, {"track": [...]} or {"artists": [...]}, null when none.</summary>
    private object AudioDb(string method, System.Collections.Specialized.NameValueCollection query)
    {
      var withAudioDb = _artists.Where(a => a["audiodb"] != null);
      switch (method)
      {
        case "searchalbum.php":
          return List("album", Named(query["s"], "audiodb").SelectMany(a => Albums(a).Where(
            b => b["audiodb"] != null && string.Equals((string)b["name"], query["a"], StringComparison.OrdinalIgnoreCase))
                                                                         .Select(b => AudioDbAlbum(a, b))));
        case "track.php":
          return List("track", withAudioDb.SelectMany(Albums).Where(b => b["audiodb"] != null && (string)b["audiodb"]["idAlbum"] == query["m"])
                                 .SelectMany(b => b["tracks"] == null ? Enumerable.Empty<JObject>() : b["tracks"].Children<JObject>()));
        case "artist-mb.php":
          return List("artists", withAudioDb.Where(a => (string)a["mbid"] == query["i"]).Select(AudioDbArtist));
        case "search.php":
          return List("artists", Named(query["s"], "audiodb").Select(AudioDbArtist));
      }
      return null;
    }

    private static JObject List(string key, IEnumerable<JObject> items)
    {
      var list = items.ToList();
      return new JObject(new JProperty(key, list.Count == 0 ? null : new JArray(list)));
    }

    /// <summary>fanart.tv's webservice: {"artist name": {images..., "albums": {...}}}, null for an unknown id.</summary>
    private object FanArtTv(string type, string mbid)
    {
      foreach (JObject artist in _artists.Where(a => a["fanarttv"] != null))
      {
        if (type == "artist" && (string)artist["mbid"] == mbid)
        {
          var images = (JObject)artist["fanarttv"].DeepClone();
          images["mbid_id"] = mbid;
          return new JObject(new JProperty((string)artist["name"], images));
        }
        JObject album = Albums(artist).FirstOrDefault(b => b["fanarttv"] != null && (string)b["mbid"] == mbid);
        if (type == "album" && album != null)
        {
          return new JObject(new JProperty((string)artist["name"], new JObject(
                                                                     new JProperty("mbid_id", artist["mbid"]),
                                                                     new JProperty("albums", new JObject(new JProperty(mbid, album["fanarttv"]))))));
        }
      }
      return null;
    }

    /// <summary>MusicBrainz ws/2: the artist search with a score per match, or one artist with its url relations.</summary>
    private object MusicBrainz(string idOrSearch, string query)
    {
      var known = _artists.Where(a => a["musicbrainz"] != null).ToList();
      if (idOrSearch == "" && query != null)
      {
        // Only a leading artist: prefix is removed, so quotes or other Lucene syntax that the real
        // MusicBrainz search would parse stay in the name that is looked for; for example
        // artist:"abba" searches for the text "abba" with its quotes.
        string name = query.StartsWith("artist:") ? query.Substring("artist:".Length) : query;
        // The score is fixed here: 100 when the catalogue name equals the query (ignoring case)
        // and 60 when it merely contains it. Every match comes back in one page at offset 0,
        // whereas the real MusicBrainz search computes a relevance score per match and pages its
        // results.
        var matches = known.Where(a => ((string)a["name"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                           .Select(a => new JObject(new JProperty("id", a["mbid"]), new JProperty("name", a["name"]),
                                                    new JProperty("score", string.Equals((string)a["name"], name, StringComparison.OrdinalIgnoreCase) ? 100 : 60)))
                           .ToList();
        return new JObject(new JProperty("count", matches.Count), new JProperty("offset", 0), new JProperty("artist", new JArray(matches)));
      }
      JObject artist = known.FirstOrDefault(a => (string)a["mbid"] == idOrSearch);
      // The url relations are always included, whereas a real ws/2 lookup lists relations only
      // when the request asks for them with inc=url-rels.
      return artist == null ? null : new JObject(new JProperty("id", artist["mbid"]), new JProperty("name", artist["name"]),
                                                 new JProperty("relations", artist["musicbrainz"]["relations"]));
    }

    /// <summary>allmusic's artist search, artist, discography and album pages.</summary>
    private string AllMusic(Uri url)
    {
      string path = url.AbsolutePath.TrimEnd('/');
      var known = _artists.Where(a => a["allmusic"] != null).ToList();
      if (path.StartsWith("/search/artists/"))
      {
        string name = HttpUtility.UrlDecode(path.Substring("/search/artists/".Length));
        return Page(string.Concat(known.Where(a => ((string)a["name"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                                       .Select(a => string.Format("<li class=\"artist\"><a href=\"{0}\">{1}</a><div class=\"genre\">{2}</div>" +
                                                                  "<div class=\"decades\">{3}</div></li>\n", a["allmusic"]["url"], Html(a["name"]),
                                                                  Html(a["allmusic"]["genre"]), Html(a["allmusic"]["active"])))));
      }
      foreach (JObject artist in known)
      {
        JToken page = artist["allmusic"];
        string artistPath = new Uri((string)page["url"]).AbsolutePath;
        if (path == artistPath)
        {
          return Page(Div("h1", "artist-name", artist["name"]) + Div("div", "birth", page["born"]) + Div("div", "active-dates", page["active"]) +
                      Div("div", "genre", page["genre"]) + Div("div", "styles", page["styles"]) + Div("div", "moods", page["moods"]) +
                      Div("div", "biography", page["biography"]));
        }
        if (path == artistPath + "/overview/main" || path == artistPath + "/overview/compilations")
        {
          bool compilations = path.EndsWith("compilations");
          return Page(string.Concat(Albums(artist).Where(b => b["allmusic"] != null && ((bool?)b["allmusic"]["compilation"] ?? false) == compilations)
                                      .Select(b => string.Format("<tr><td class=\"title primary_link\" data-sort-value=\"{0}\"><a href=\"{1}\" " +
                                                                 "class=\"title\" data-tooltip=\"{{}}\">{0}</a></td></tr>\n", Html(b["name"]), b["allmusic"]["url"]))));
        }
        foreach (JObject album in Albums(artist).Where(b => b["allmusic"] != null && new Uri((string)b["allmusic"]["url"]).AbsolutePath == path))
        {
          JToken albumPage = album["allmusic"];
          return Page(Div("h1", "album-title", album["name"]) + Div("div", "album-artist", artist["name"]) +
                      Div("div", "release-date", albumPage["year"]) + Div("div", "genre", albumPage["genre"]) +
                      Div("div", "styles", albumPage["styles"]) + Div("div", "moods", albumPage["moods"]) + Div("div", "review", albumPage["review"]));
        }
      }
      return null;
    }

    private static string Html(JToken value)
    {
      return WebUtility.HtmlEncode((string)value ?? string.Empty);
    }

    private static string Div(string tag, string cssClass, JToken value)
    {
      return string.Format("<{0} class=\"{1}\">{2}</{0}>\n", tag, cssClass, Html(value));
    }

    private static string Page(string body)
    {
      return "<!DOCTYPE html>\n<html><body>\n" + body + "</body></html>\n";
    }

    /// <summary>A plain image of the given size whose colour comes from its URL.</summary>
    private static byte[] Image(string url, int size)
    {
      int hash = url.Aggregate(17, (h, c) => unchecked(h * 31 + c));
      using (var bitmap = new Bitmap(size, size))
      using (Graphics graphics = Graphics.FromImage(bitmap))
      using (var stream = new MemoryStream())
      {
        graphics.Clear(Color.FromArgb(255, hash & 255, (hash >> 8) & 255, (hash >> 16) & 255));
        bitmap.Save(stream, ImageFormat.Jpeg);
        return stream.ToArray();
      }
    }
  }
}

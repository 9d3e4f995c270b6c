/*
 * Fetches text over HTTP and turns it into objects. Download reads a JSON string through
 * DownloadJSON, optionally saves the raw text with WriteCache, then deserializes it with
 * Newtonsoft.Json. Every entry in Headers is copied onto each request. DownloadFile saves a remote
 * file to disk and reports success as a bool instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace MusicInfoHandlerGUI
{
    public class Downloader
    {
        #region Public Properties

        public Dictionary<string, string> Headers { get; internal set; }
        public bool EnableCompression { get; set; }

        #endregion

        #region Constructors

        public Downloader()
        {
            Headers = new Dictionary<string, string>();
        }

        #endregion

        #region Public Methods

        public TE Download<TE>(string url, string saveCacheFile = null)
        {
            var json = DownloadJSON(url);
            // The cache is written before deserializing, so the raw text is saved even if it later
            // fails to parse.
            if (!string.IsNullOrEmpty(saveCacheFile))
                WriteCache(saveCacheFile, json);

            return JsonConvert.DeserializeObject<TE>(json);
        }

        #endregion

        #region Instance Methods

        protected string DownloadJSON(string url)
        {
            // A fresh client per call means the header values set at that moment apply to that
            // request alone.
            using (var client = new CompressionWebClient(EnableCompression))
            {
                client.Encoding = Encoding.UTF8;

                foreach (var header in Headers)
                    client.Headers[header.Key] = header.Value;

                return client.DownloadString(url);
            }
        }

        public bool DownloadFile(string url, string downloadFile)
        {
            // An existing file counts as success and nothing is fetched, so a stale file is never
            // replaced here.
            if (File.Exists(downloadFile))
                return true;

            try
            {
                using (var client = new WebClient())
                    client.DownloadFile(url, downloadFile);
            }
            catch (Exception)
            {
                // Any failure during the download is reported as false and the exception is
                // dropped.
                return false;
            }
            return true;
        }

        protected void WriteCache(string cachePath, string json)
        {
            if (string.IsNullOrEmpty(cachePath))
                return;

            // FileMode.Create overwrites any earlier cache file at the same path.
            using (var fs = new FileStream(cachePath, FileMode.Create, FileAccess.Write))
            {
                using (var sw = new StreamWriter(fs))
                {
                    sw.Write(json);
                    sw.Close();
                }

                fs.Close();
            }
        }

        #endregion
    }
}

using System;
using System.Net;

namespace MusicInfoHandlerGUI
{
    /// <summary>
    /// A WebClient that, when compression is on, asks for gzip and deflate and decompresses the
    /// reply.
    /// </summary>
    public class CompressionWebClient : WebClient
    {
        private readonly bool _enableCompression;

        public CompressionWebClient(bool enableCompression)
        {
            _enableCompression = enableCompression;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null && _enableCompression)
                httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            return request;
        }
    }
}

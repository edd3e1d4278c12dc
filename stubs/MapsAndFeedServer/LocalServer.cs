// Stand-in for the map service and the news feed server that 174 (Syrofen.Maps.BingMaps) and 188
// (Syrofen.RSS) reach on the internet: an HTTP server on 127.0.0.1 that answers
//   GET /REST/V1/Imagery/Metadata/<imagery set>?...&key=<key>  with the imagery metadata (JSON: the
//       tile URL template on this server, its subdomains and the tile size), 401 without a key;
//   GET /tiles/<subdomain>/<quadkey>.png  with a 256-pixel tile it draws (its quadkey and colour);
//   GET /feed.xml  with the feed file it was given.
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace MapsAndFeedServer
{
    public sealed class LocalServer : IDisposable
    {
        private const int TILE_SIZE = 256;
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_feedFile;
        private Thread m_thread;
        private int m_metadataRequests;
        private int m_tileRequests;
        private readonly ConcurrentQueue<string> m_quadKeys = new ConcurrentQueue<string>();

        public LocalServer(int port, string feedFile)
        {
            Port = port;
            m_feedFile = feedFile;
            m_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public int Port { get; private set; }

        /// <summary>The address the map service setting (SYROFEN_MAPS_SERVICE) takes.</summary>
        public string Address
        {
            get { return string.Format("http://127.0.0.1:{0}/", Port); }
        }

        public int MetadataRequests
        {
            get { return m_metadataRequests; }
        }

        public int TileRequests
        {
            get { return m_tileRequests; }
        }

        /// <summary>The quadkeys of the tiles served, in the order asked.</summary>
        public string[] QuadKeys
        {
            get { return m_quadKeys.ToArray(); }
        }

        public void Start()
        {
            m_listener.Start();
            m_thread = new Thread(Serve) { IsBackground = true, Name = "MapsAndFeedServer" };
            m_thread.Start();
        }

        public void Stop()
        {
            if (m_listener.IsListening)
            {
                m_listener.Stop();
            }
            m_listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/REST/V1/Imagery/Metadata/", StringComparison.OrdinalIgnoreCase))
                {
                    Interlocked.Increment(ref m_metadataRequests);
                    AnswerMetadata(context);
                }
                else if (path.StartsWith("/tiles/", StringComparison.OrdinalIgnoreCase))
                {
                    Interlocked.Increment(ref m_tileRequests);
                    string quadKey = Path.GetFileNameWithoutExtension(path);
                    m_quadKeys.Enqueue(quadKey);
                    Send(response, 200, "image/png", DrawTile(quadKey));
                }
                else if (path.Equals("/feed.xml", StringComparison.OrdinalIgnoreCase) && File.Exists(m_feedFile))
                {
                    Send(response, 200, "application/rss+xml", File.ReadAllBytes(m_feedFile));
                }
                else
                {
                    Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                response.Abort();
            }
        }

        private void AnswerMetadata(HttpListenerContext context)
        {
            if (string.IsNullOrEmpty(context.Request.QueryString["key"]))
            {
                Send(context.Response, 401, "application/json", Encoding.UTF8.GetBytes("{\"statusCode\":401,\"resourceSets\":[]}"));
                return;
            }

            // The tile template points back at the address the client used for this request.
            string tileUrl = string.Format("http://{0}/tiles/{{subdomain}}/{{quadkey}}.png?culture={{culture}}", context.Request.Url.Authority);
            string json = "{\"statusCode\":200,\"resourceSets\":[{\"estimatedTotal\":1,\"resources\":[{"
                + "\"__type\":\"ImageryMetadata:http:\\/\\/schemas.microsoft.com\\/search\\/local\\/ws\\/rest\\/v1\","
                + "\"imageHeight\":" + TILE_SIZE + ",\"imageWidth\":" + TILE_SIZE + ","
                + "\"imageUrl\":\"" + tileUrl.Replace("/", "\\/") + "\","
                + "\"imageUrlSubdomains\":[\"t0\",\"t1\",\"t2\",\"t3\"],"
                + "\"zoomMin\":1,\"zoomMax\":21}]}]}";
            Send(context.Response, 200, "application/json", Encoding.UTF8.GetBytes(json));
        }

        // Tiles are answered on pool threads; libgdiplus's text drawing is not safe on several threads at once.
        private static readonly object s_drawing = new object();

        /// <summary>
        /// A tile in a colour taken from its quadkey, framed, with the quadkey written on it.
        /// </summary>
        private static byte[] DrawTile(string quadKey)
        {
            int hash = 17;
            foreach (char c in quadKey)
            {
                hash = hash * 31 + c;
            }
            Color fill = Color.FromArgb(255, 96 + (hash & 0x7F), 96 + ((hash >> 7) & 0x7F), 96 + ((hash >> 14) & 0x7F));

            lock (s_drawing)
            using (Bitmap bitmap = new Bitmap(TILE_SIZE, TILE_SIZE))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(fill))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.FillRectangle(brush, 0, 0, TILE_SIZE, TILE_SIZE);
                graphics.DrawRectangle(Pens.Black, 0, 0, TILE_SIZE - 1, TILE_SIZE - 1);
                graphics.DrawString(quadKey, font, Brushes.Black, 8, 8);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }
    }
}

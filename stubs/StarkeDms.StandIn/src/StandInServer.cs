// Stand-in for the Starke DMS server, which can't be had here: a small REST server on this
// machine (HttpListener) that answers the calls of BellaZo's adapter (106) - logon and logout,
// the search of the documents ready to be taken over and its result, a document's indexes and
// file, and the setting of index values - from the documents it holds. What it answers is made
// up from those calls; it is no copy of the real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace StarkeDms.StandIn
{
    /// <summary>
    /// A background thread takes each HTTP request, records its decoded method, path and query in
    /// Requests, and hands it to Answer; a null answer or any exception there becomes a 404. Logon
    /// checks the login and password in the path and returns the fixed session id, which every
    /// later request must carry in its query. A search only stores its query, and the next
    /// searchresult request applies it (one index id with an "=" value) to the held documents,
    /// paged by the startpos and count in its query. A document's info and file are served by id,
    /// the file as application/pdf, and a PUT to document/set writes each index value it names.
    /// Dispose closes the listener, and the next GetContext then throws, which ends the loop.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly Thread _thread;
        private string _lastSearch;

        /// <summary>
        /// Serves at http://localhost:port/ below the path (e.g. "/api").
        /// </summary>
        public StandInServer(int port, string path, string login, string password)
        {
            Login = login;
            Password = password;
            BaseUri = "http://localhost:" + port + path.TrimEnd('/');
            _listener.Prefixes.Add(BaseUri + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string BaseUri { get; }

        /// <summary>
        /// The captions of the indexes in search results (caption, index id).
        /// </summary>
        public Dictionary<string, int> Captions { get; } = new Dictionary<string, int>();

        public List<StandInDocument> Documents { get; } = new List<StandInDocument>();

        public string Login { get; }

        public string Password { get; }

        /// <summary>
        /// The requests served (method and path with query, decoded), in order.
        /// </summary>
        public List<string> Requests { get; } = new List<string>();

        public string SessionId { get; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Serves the documents of a JSON file (a list of StandInDocument) until Enter is
        /// pressed: StarkeDms.StandIn port path login password documents.json
        /// </summary>
        public static void Main(string[] args)
        {
            using (var server = new StandInServer(int.Parse(args[0]), args[1], args[2], args[3]))
            {
                server.Documents.AddRange(JsonConvert.DeserializeObject<List<StandInDocument>>(File.ReadAllText(args[4])));
                Console.WriteLine("Stand-in DMS at " + server.BaseUri);
                Console.ReadLine();
            }
        }

        public static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public StandInDocument Document(int id)
        {
            lock (_lock)
            {
                return Documents.SingleOrDefault(d => d.Id == id);
            }
        }

        private string Answer(string method, string path, string query, out byte[] file)
        {
            file = null;
            var relative = path.Substring(new Uri(BaseUri).AbsolutePath.TrimEnd('/').Length);
            if (relative.StartsWith("/user/login:nometa/"))
            {
                var parts = relative.Split('/');
                if (parts.Length < 5 || Uri.UnescapeDataString(parts[3]) != Login || Uri.UnescapeDataString(parts[4]) != Password)
                {
                    return null;
                }
                return JsonConvert.SerializeObject(new
                {
                    user = new[] { new { sessionid = SessionId } },
                    response = new { system = new { timestamp = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture), session = new { timeout = 30 } } },
                });
            }
            if (!query.Contains("sessionid=" + SessionId))
            {
                return null;
            }
            if (relative.StartsWith("/user/logout"))
            {
                return "{}";
            }
            if (relative.StartsWith("/search/"))
            {
                _lastSearch = query;
                return "{}";
            }
            if (relative.StartsWith("/searchresult/"))
            {
                var found = Search(_lastSearch);
                var start = int.Parse(Regex.Match(query, "\"startpos\":(\\d+)").Groups[1].Value);
                var count = int.Parse(Regex.Match(query, "\"count\":(\\d+)").Groups[1].Value);
                return JsonConvert.SerializeObject(new
                {
                    searchresult = new
                    {
                        maxcountdocument = found.Count,
                        documents = found.Skip(start).Take(count).Select(d => new
                        {
                            id = d.Id,
                            fields = Captions.Select(c => new { caption = c.Key, value = d.Get(c.Value) ?? string.Empty }).ToArray(),
                        }).ToArray(),
                    },
                });
            }
            var document = Regex.Match(relative, "^/document/(\\d+)/(info|file)");
            if (document.Success)
            {
                var held = Document(int.Parse(document.Groups[1].Value));
                if (held == null)
                {
                    return null;
                }
                if (document.Groups[2].Value == "file")
                {
                    file = held.File;
                    return string.Empty;
                }
                return JsonConvert.SerializeObject(new
                {
                    documentinfo = new
                    {
                        id = held.Id,
                        filesize = held.File.Length,
                        indexes = held.Indexes.Select(i => new { id = i.Key, values = i.Value.ToArray() }).ToArray(),
                    },
                });
            }
            if (relative.StartsWith("/document/set/") && method == "PUT")
            {
                var held = Document(int.Parse(Regex.Match(query, "\"docid\":\"(\\d+)\"").Groups[1].Value));
                if (held == null)
                {
                    return null;
                }
                lock (_lock)
                {
                    foreach (Match value in Regex.Matches(query, "\"indexvalues\":\\[\"(\\d+)\", (\"((?:[^\"\\\\]|\\\\.)*)\"|[^\\]]*)\\]"))
                    {
                        var text = value.Groups[3].Success ? value.Groups[3].Value : value.Groups[2].Value;
                        held.Set(int.Parse(value.Groups[1].Value), text);
                    }
                }
                return "{}";
            }
            return null;
        }

        /// <summary>
        /// The documents whose index has the value the search names ({"indexes":[{"id":I, ...,
        /// "value":V}]}).
        /// </summary>
        private List<StandInDocument> Search(string search)
        {
            var match = Regex.Match(search ?? string.Empty, "\"id\":(\\d+),\"operator\":\"=\",\"value\":\"?([^\"}]*)\"?}");
            lock (_lock)
            {
                return match.Success
                    ? Documents.Where(d => d.Get(int.Parse(match.Groups[1].Value)) == match.Groups[2].Value).ToList()
                    : new List<StandInDocument>();
            }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var raw = context.Request.RawUrl;
                var question = raw.IndexOf('?');
                var path = Uri.UnescapeDataString(question < 0 ? raw : raw.Substring(0, question));
                var query = question < 0 ? string.Empty : Uri.UnescapeDataString(raw.Substring(question + 1));
                lock (_lock)
                {
                    Requests.Add(context.Request.HttpMethod + " " + path + (query.Length > 0 ? "?" + query : string.Empty));
                }
                string answer;
                byte[] file;
                try
                {
                    answer = Answer(context.Request.HttpMethod, path, query, out file);
                }
                catch (Exception)
                {
                    answer = null;
                    file = null;
                }
                var response = context.Response;
                if (answer == null)
                {
                    response.StatusCode = 404;
                    response.Close();
                    continue;
                }
                var body = file ?? Encoding.UTF8.GetBytes(answer);
                response.ContentType = file != null ? "application/pdf" : "application/json";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
        }
    }
}

// Stand-in for the game's servers (ads backend, leaderboard server, Facebook's picture host): the HTTP side.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace Backend
{
    public static class Server
    {
        // Starts listening on http://127.0.0.1:port/ and serves on a background thread until the listener is stopped.
        public static HttpListener Start(int port, string distribution, string parameters)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Backend backend = new Backend(distribution, parameters);
            Thread thread = new Thread(() => Serve(listener, backend));
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Serve(HttpListener listener, Backend backend)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }
                try
                {
                    backend.Handle(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Backend: error " + e.Message);
                    try
                    {
                        context.Response.Abort();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    // The in-memory state of one running server.
    internal class Backend
    {
        private class Player
        {
            public int Id;
            public string FacebookId;
            public string Name;
            public Dictionary<(int Game, int Level), int> Scores = new Dictionary<(int Game, int Level), int>();
        }

        private class BadRequest : Exception
        {
            public BadRequest(string message) : base(message)
            {
            }
        }

        private readonly string distribution;
        private readonly string parameters;
        private readonly List<Player> players = new List<Player>();

        public Backend(string distribution, string parameters)
        {
            this.distribution = distribution;
            this.parameters = parameters;
        }

        public void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.HasEntityBody)
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                fields.Add(HttpUtility.ParseQueryString(body));
            }
            string path = request.Url.AbsolutePath;
            Console.WriteLine("Backend: " + request.HttpMethod + " " + path
                + string.Concat(fields.AllKeys.Select(key => " " + key + "=" + fields[key])));
            int status = 200;
            string type = "application/json";
            byte[] answer;
            try
            {
                string[] parts = path.Trim('/').Split('/');
                if (request.HttpMethod == "GET" && parts.Length == 2 && parts[1] == "picture")
                {
                    type = "image/png";
                    int width = Number(fields, "width", 50);
                    int height = Number(fields, "height", 50);
                    if (width < 1 || height < 1 || width > 4096 || height > 4096)
                    {
                        throw new BadRequest("invalid picture size");
                    }
                    // Any id, known or not, gets a fully transparent PNG of the asked size: 50 by
                    // 50 when unset, 1 to 4096 per side. Facebook's picture endpoint answers with
                    // the user's profile photo instead.
                    answer = Png.Blank(width, height);
                }
                else
                {
                    string text = Answer(path, fields, ref type);
                    if (text == null)
                    {
                        status = 404;
                        type = "text/plain";
                        text = "not found";
                    }
                    answer = Encoding.UTF8.GetBytes(text);
                }
            }
            catch (BadRequest e)
            {
                status = 400;
                type = "text/plain";
                answer = Encoding.UTF8.GetBytes(e.Message);
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        private string Answer(string path, NameValueCollection fields, ref string type)
        {
            lock (players)
            {
                switch (path)
                {
                    case "/installs/addManagersDistribution.php":
                        type = "text/plain";
                        return distribution;
                    case "/installs/gameParameters.php":
                        type = "text/plain";
                        return parameters;
                    case "/manager/players/add":
                        string facebookId = Text(fields, "facebookId");
                        Player player = players.FirstOrDefault(p => p.FacebookId == facebookId);
                        if (player == null)
                        {
                            player = new Player { Id = players.Count + 1, FacebookId = facebookId };
                            players.Add(player);
                        }
                        player.Name = fields["name"] ?? player.Name ?? "";
                        return Json(player.Id.ToString());
                    case "/manager/players/add_score":
                        Player scorer = Find(Number(fields, "playerID"));
                        var key = (Number(fields, "gameID"), Number(fields, "level"));
                        int score = Number(fields, "score");
                        Number(fields, "stars", 0);
                        if (!scorer.Scores.TryGetValue(key, out int best) || score > best)
                        {
                            scorer.Scores[key] = score;
                        }
                        return Json("ok");
                    case "/manager/players/get_scores":
                        Player owner = Find(Number(fields, "playerID"));
                        int game = Number(fields, "gameID");
                        return Json(owner.Scores.Where(s => s.Key.Game == game).OrderBy(s => s.Key.Level)
                            .Select(s => new { l = s.Key.Level, s = s.Value }));
                    case "/manager/levels/get_leaderboard":
                        var level = (Number(fields, "gameID"), Number(fields, "level"));
                        int limit = Number(fields, "limit");
                        return Json(players.Where(p => p.Scores.ContainsKey(level)).OrderByDescending(p => p.Scores[level])
                            .Take(Math.Max(limit, 0)).Select(p => new { f = p.FacebookId, n = p.Name, s = p.Scores[level] }));
                    case "/manager/levels/get_max_level_FB":
                        int maxGame = Number(fields, "gameID");
                        string[] ids = Text(fields, "facebookIDs").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                        return Json(ids.Select(id => players.FirstOrDefault(p => p.FacebookId == id))
                            .Where(p => p != null && p.Scores.Keys.Any(k => k.Game == maxGame))
                            .Select(p => new { facebook_id = p.FacebookId, level = p.Scores.Keys.Where(k => k.Game == maxGame).Max(k => k.Level) }));
                    default:
                        return null;
                }
            }
        }

        private Player Find(int id)
        {
            Player player = players.FirstOrDefault(p => p.Id == id);
            if (player == null)
            {
                throw new BadRequest("unknown playerID " + id);
            }
            return player;
        }

        private static string Json(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        private static string Text(NameValueCollection fields, string name)
        {
            string value = fields[name];
            if (string.IsNullOrEmpty(value))
            {
                throw new BadRequest("missing " + name);
            }
            return value;
        }

        private static int Number(NameValueCollection fields, string name, int? missing = null)
        {
            string value = fields[name];
            if (value == null && missing.HasValue)
            {
                return missing.Value;
            }
            if (!int.TryParse(value, out int number))
            {
                throw new BadRequest(value == null ? "missing " + name : "invalid " + name + "=" + value);
            }
            return number;
        }
    }
}

// Stand-in for the game's leaderboard web service: a small HTTP server on 127.0.0.1 (free port)
// answering the POSTs LeaderboardsController makes (Login, RetrieveScores, PostScore, GetRank) in
// the shapes it parses. Users are registered with AddUser; scores are kept in memory.
// Leaderboard names: scores are posted to a base name and read back from base + "_all", "_month"
// or "_week" (best score per player over all time, the last 30 days or the last 7 days).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace StandIns
{
    public class LeaderboardServer
    {
        private class User { public string Name, Password, Id, Token; }
        private class Score { public string Board, UserId, Platform; public int Value; public DateTime When; }

        private readonly object _lock = new object();
        private readonly List<User> _users = new List<User>();
        private readonly List<Score> _scores = new List<Score>();
        private HttpListener _listener;

        public string BaseUrl { get; private set; }

        public void AddUser(string name, string password)
        {
            lock (_lock) {
                _users.Add(new User { Name = name, Password = password, Id = (_users.Count + 1).ToString(),
                    Token = Guid.NewGuid().ToString("N") });
            }
        }

        /// <summary>Starts listening and returns the base URL (ends in "/"); method names follow it.</summary>
        public string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, _listener);
            return BaseUrl;
        }

        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _listener = null;
        }

        private void OnRequest(IAsyncResult result)
        {
            var listener = (HttpListener)result.AsyncState;
            HttpListenerContext context;
            try {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, listener);
            } catch (Exception) {
                return; // stopped
            }

            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var form = ParseForm(body);
            string method = context.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last();

            string answer;
            int status = 200;
            lock (_lock) {
                switch (method) {
                    case "Login": answer = Login(form); break;
                    case "RetrieveScores": answer = RetrieveScores(form); break;
                    case "PostScore": answer = PostScore(form); break;
                    case "GetRank": answer = GetRank(form); break;
                    default: answer = "unknown method"; status = 404; break;
                }
            }

            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
            }
            return form;
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : "";
        }

        private static string Values(params string[] values)
        {
            return JsonSerializer.Serialize(new Dictionary<string, string[]> { { "values", values } });
        }

        // Login: {"values": [id, token]}, or ["0", "0"] for a wrong name or password.
        private string Login(Dictionary<string, string> form)
        {
            var user = _users.FirstOrDefault(u => u.Name == Field(form, "username") && u.Password == Field(form, "password"));
            return user == null ? Values("0", "0") : Values(user.Id, user.Token);
        }

        // PostScore: username and password carry the id and token from Login.
        private string PostScore(Dictionary<string, string> form)
        {
            var user = FindByToken(form);
            int value;
            if (user == null || !int.TryParse(Field(form, "score"), out value))
                return "result: INVALID";
            _scores.Add(new Score { Board = Field(form, "leaderboard"), UserId = user.Id, Platform = Field(form, "platform"),
                Value = value, When = DateTime.UtcNow });
            return "result: VALID";
        }

        // RetrieveScores: name, score, platform for each entry, best first.
        private string RetrieveScores(Dictionary<string, string> form)
        {
            int offset, count;
            int.TryParse(Field(form, "offset"), out offset);
            if (!int.TryParse(Field(form, "count"), out count))
                count = 50;
            var values = new List<string>();
            foreach (var score in Ranking(Field(form, "leaderboard")).Skip(offset).Take(count)) {
                values.Add(_users.First(u => u.Id == score.UserId).Name);
                values.Add(score.Value.ToString());
                values.Add(score.Platform);
            }
            return Values(values.ToArray());
        }

        // GetRank: [name, score, rank, platform] for the player, or no values when unranked.
        private string GetRank(Dictionary<string, string> form)
        {
            var user = FindByToken(form);
            if (user == null)
                return Values();
            var ranking = Ranking(Field(form, "leaderboard"));
            int index = ranking.FindIndex(s => s.UserId == user.Id);
            if (index < 0)
                return Values();
            return Values(user.Name, ranking[index].Value.ToString(), (index + 1).ToString(), ranking[index].Platform);
        }

        private User FindByToken(Dictionary<string, string> form)
        {
            return _users.FirstOrDefault(u => u.Id == Field(form, "username") && u.Token == Field(form, "password"));
        }

        // Best score per player on the board, highest first.
        private List<Score> Ranking(string leaderboard)
        {
            string board = leaderboard;
            DateTime since = DateTime.MinValue;
            if (leaderboard.EndsWith("_all")) {
                board = leaderboard.Substring(0, leaderboard.Length - 4);
            } else if (leaderboard.EndsWith("_month")) {
                board = leaderboard.Substring(0, leaderboard.Length - 6);
                since = DateTime.UtcNow.AddDays(-30);
            } else if (leaderboard.EndsWith("_week")) {
                board = leaderboard.Substring(0, leaderboard.Length - 5);
                since = DateTime.UtcNow.AddDays(-7);
            }
            return _scores.Where(s => s.Board == board && s.When >= since)
                .GroupBy(s => s.UserId)
                .Select(g => g.OrderByDescending(s => s.Value).First())
                .OrderByDescending(s => s.Value)
                .ToList();
        }
    }
}

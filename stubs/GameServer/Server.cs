// Stand-in for the game's server (leaderboards and achievements): a plain in-memory HTTP server on
// 127.0.0.1. It answers the form-urlencoded POSTs the game scripts send (field "action"):
// update_userInfo / update_userAchie store what is sent; get_lbClassic, get_lbSurvival, get_lbTime
// list every known player by that mode's high score; get_allAchie gives one player's levels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private readonly Dictionary<string, Dictionary<string, string>> players = new Dictionary<string, Dictionary<string, string>>();
        private readonly List<string> order = new List<string>();
        private HttpListener listener;
        private Thread thread;

        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        public Server(int port)
        {
            Port = port;
        }

        public void Start()
        {
            for (int attempt = 0; ; attempt++)
            {
                int port = Port != 0 ? Port : FreePort();
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                    Port = port;
                    break;
                }
                catch (HttpListenerException) when (Port == 0 && attempt < 5)
                {
                    listener.Close();
                }
            }
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                int status = 200;
                string reply;
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    Dictionary<string, string> form = ParseForm(context.Request.Url.Query.TrimStart('?'));
                    foreach (KeyValuePair<string, string> field in ParseForm(body)) form[field.Key] = field.Value;
                    lock (players) reply = Answer(form, ref status);
                }
                catch (Exception e)
                {
                    status = 500;
                    reply = "error: " + e.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                try { context.Response.OutputStream.Write(bytes, 0, bytes.Length); context.Response.Close(); }
                catch (Exception) { }
            }
        }

        private static Dictionary<string, string> ParseForm(string text)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        private string Answer(Dictionary<string, string> form, ref int status)
        {
            string action = Get(form, "action");
            string userId = Get(form, "userId");
            switch (action)
            {
                case "update_userInfo":
                case "update_userAchie":
                    if (userId == "") { status = 400; return "error: no userId"; }
                    if (!players.ContainsKey(userId))
                    {
                        players[userId] = new Dictionary<string, string>();
                        order.Add(userId);
                    }
                    foreach (KeyValuePair<string, string> field in form)
                    {
                        if (field.Key != "action" && field.Key != "hash") players[userId][field.Key] = field.Value;
                    }
                    return "OK";
                case "get_lbClassic": return Leaderboard("highScoreClassic");
                case "get_lbSurvival": return Leaderboard("highScoreSurvival");
                case "get_lbTime": return Leaderboard("highScoreTime");
                case "get_allAchie":
                    Dictionary<string, string> p;
                    players.TryGetValue(userId, out p);
                    return Level(p, "friendAchie") + "</next>" + Level(p, "bombAchie") + "</next>"
                        + Level(p, "classicAchie") + "</next>" + Level(p, "rushAchie");
                default:
                    status = 400;
                    return "error: unknown action '" + action + "'";
            }
        }

        private string Leaderboard(string scoreField)
        {
            // OrderByDescending is stable: equal scores keep the order players were first seen.
            List<string> ranked = order.OrderByDescending(id => Level(players[id], scoreField)).ToList();
            StringBuilder reply = new StringBuilder();
            for (int i = 0; i < ranked.Count; i++)
            {
                Dictionary<string, string> p = players[ranked[i]];
                reply.Append(ranked[i] + "Name:" + Get(p, "userName") + "Score:" + Level(p, scoreField) + "Rank:" + (i + 1) + "</next>");
            }
            return reply.ToString();
        }

        private static string Get(Dictionary<string, string> fields, string key)
        {
            string value;
            return fields != null && fields.TryGetValue(key, out value) ? value : "";
        }

        private static int Level(Dictionary<string, string> fields, string key)
        {
            int value;
            return int.TryParse(Get(fields, key), out value) ? value : 0;
        }
    }
}

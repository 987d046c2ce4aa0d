// Stand-in for the game's servers (HTTP backend, game socket server and chat server), for running
// the game here. Everything is kept in memory and every answer is worked out from the requests
// received. It listens on 127.0.0.1 only:
//   80    HTTP backend under /game/index.php/ (accounts, saved bases, matching, rankings)
//   4455  game socket, "code|payload" text messages (ClientSocket)
//   7878  chat, packets from AsynClient relayed as UTF-8 text to every connected client
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Server
{
    public const int HttpPort = 80, GamePort = 4455, ChatPort = 7878;
    const string HttpRoot = "/game/index.php/";
    const int RankCount = 50;          // RankManager.RankTotalNum
    const int GameReplyMax = 10240;    // ClientSocket reads into a 10 KB buffer
    const short ChatMessageType = 1;   // NetBagType.Message; other types (Login) are relayed as they are

    static readonly object Gate = new object();
    static readonly Dictionary<string, string> Passwords = new Dictionary<string, string>();
    static readonly Dictionary<string, string> Records = new Dictionary<string, string>(); // saved record by username
    static readonly List<string> BattleLog = new List<string>();
    static readonly List<Socket> ChatClients = new List<Socket>();
    static bool started;

    public static void Main()
    {
        Start();
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Binds all three ports, serves them on background threads and returns.</summary>
    public static void Start()
    {
        lock (Gate)
        {
            if (started) return;
            started = true;
        }
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
        http.Start();
        Console.WriteLine("HTTP backend listening on 127.0.0.1:" + HttpPort);
        Run(() => { while (true) { var c = http.GetContext(); ThreadPool.QueueUserWorkItem(_ => HandleHttp(c)); } });
        Listen(GamePort, "game socket server", ServeGame);
        Listen(ChatPort, "chat server", ServeChat);
    }

    static void Run(ThreadStart body)
    {
        new Thread(body) { IsBackground = true }.Start();
    }

    static void Listen(int port, string what, Action<Socket> serve)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine(what + " listening on 127.0.0.1:" + port);
        Run(() => { while (true) { Socket s = listener.AcceptSocket(); Run(() => serve(s)); } });
    }

    static void Log(string line)
    {
        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + line);
    }

    static string Short(string s)
    {
        s = s.Replace("\n", "\\n");
        return s.Length <= 80 ? s : s.Substring(0, 80) + "... (" + s.Length + " chars)";
    }

    // ---------------------------------------------------------------- accounts and records

    static bool Register(string name, string password)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password)) return false;
        // Names are record and message fields, and fill an 18-byte slot in chat packets.
        if (name.IndexOfAny(new[] { ',', '#', '|', '\r', '\n' }) >= 0 || Encoding.UTF8.GetByteCount(name) > 18) return false;
        lock (Gate)
        {
            if (Passwords.ContainsKey(name)) return false;
            Passwords[name] = password;
            return true;
        }
    }

    static bool Login(string name, string password)
    {
        lock (Gate)
        {
            string known;
            return name != null && Passwords.TryGetValue(name, out known) && known == password;
        }
    }

    static bool HasAccount(string name)
    {
        lock (Gate) return name != null && Passwords.ContainsKey(name);
    }

    /// <summary>Stores a save record (UnitInfo.SaveInfo) under its first field, a registered name.</summary>
    static bool Store(string record)
    {
        if (string.IsNullOrEmpty(record)) return false;
        string name = record.Split(',', '#')[0];
        lock (Gate)
        {
            if (!Passwords.ContainsKey(name)) return false;
            Records[name] = record;
            return true;
        }
    }

    /// <summary>
    /// The saved record laid out as UnitInfo.SetInfo reads it: the stored one without its field 1
    /// (the online flag), so coin is field 1 and ground field 8. Empty when there is none.
    /// </summary>
    static string RecordFor(string name)
    {
        string record;
        lock (Gate)
            if (name == null || !Records.TryGetValue(name, out record)) return string.Empty;
        int first = record.IndexOf(',');
        int second = first < 0 ? -1 : record.IndexOf(',', first + 1);
        return second < 0 ? record : record.Substring(0, first) + record.Substring(second);
    }

    /// <summary>A number from the head of a stored record: 7 is combat power, 8 is EXP.</summary>
    static double Field(string record, int index)
    {
        string[] head = record.Split('#')[0].Split(',');
        double value;
        return index < head.Length && double.TryParse(head[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    /// <summary>
    /// Other players whose combat power against the asker's fits state 1 (very easy) to 5 (very
    /// hard): below half, half to 0.9 times, 0.9 to 1.1 times, 1.1 to 1.5 times, above 1.5 times.
    /// </summary>
    static List<string> Match(string name, string state)
    {
        lock (Gate)
        {
            string own;
            double mine = name != null && Records.TryGetValue(name, out own) ? Field(own, 7) : 0;
            return Records.Where(r => r.Key != name).Select(r => new { r.Key, Power = Field(r.Value, 7) })
                .Where(p =>
                {
                    switch (state)
                    {
                        case "1": return p.Power < mine * 0.5;
                        case "2": return p.Power >= mine * 0.5 && p.Power < mine * 0.9;
                        case "3": return p.Power >= mine * 0.9 && p.Power <= mine * 1.1;
                        case "4": return p.Power > mine * 1.1 && p.Power <= mine * 1.5;
                        case "5": return p.Power > mine * 1.5;
                        default: return false;
                    }
                })
                .OrderBy(p => p.Power).ThenBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key).ToList();
        }
    }

    /// <summary>
    /// RankCount "name,value" records by the given field, highest first, padded with ",0" to
    /// RankCount as RankManager reads exactly that many, then the asker's rank (0: no saved record).
    /// </summary>
    static string Ranking(string name, int field)
    {
        lock (Gate)
        {
            var sorted = Records.Select(r => new { r.Key, Value = Field(r.Value, field) })
                .OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();
            var rows = sorted.Take(RankCount).Select(p => p.Key + "," + p.Value.ToString(CultureInfo.InvariantCulture)).ToList();
            while (rows.Count < RankCount) rows.Add(",0");
            rows.Add((sorted.FindIndex(p => p.Key == name) + 1).ToString());
            return string.Join("#", rows);
        }
    }

    // ---------------------------------------------------------------- HTTP backend

    static void HandleHttp(HttpListenerContext context)
    {
        try
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var form = new Dictionary<string, string>();
            foreach (string pair in (context.Request.Url.Query.TrimStart('?') + "&" + body).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) form[Decode(pair.Substring(0, eq))] = Decode(pair.Substring(eq + 1));
            }
            string path = context.Request.Url.AbsolutePath;
            string reply = AnswerHttp(path, form);
            string user;
            form.TryGetValue("username", out user);
            string data;
            form.TryGetValue("data", out data);
            Log("http " + context.Request.HttpMethod + " " + path + (user != null ? " username=" + user : "")
                + (data != null ? " data=" + Short(data) : "")
                + (reply == null ? " -> 404" : " -> " + Short(reply)));
            if (reply == null) context.Response.StatusCode = 404;
            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception e)
        {
            Log("http error: " + e.Message);
        }
        finally
        {
            try { context.Response.Close(); } catch (Exception) { }
        }
    }

    static string Decode(string s)
    {
        return Uri.UnescapeDataString(s.Replace('+', ' '));
    }

    /// <summary>The reply body for a path, or null for an unknown path.</summary>
    static string AnswerHttp(string path, Dictionary<string, string> form)
    {
        if (!path.StartsWith(HttpRoot, StringComparison.OrdinalIgnoreCase)) return null;
        string user, password, state, data;
        form.TryGetValue("username", out user);
        form.TryGetValue("password", out password);
        form.TryGetValue("state", out state);
        form.TryGetValue("data", out data);
        switch (path.Substring(HttpRoot.Length).TrimEnd('/').ToLowerInvariant())
        {
            case "home/index/register": return Register(user, password) ? "1" : "0";
            case "home/index/login": return Login(user, password) ? "1" : "0";
            case "home/game/storage": return Store(data) ? "1" : "0";
            case "home/game/setinfo": return RecordFor(user);
            case "home/game/matchingpk": return string.Join(",", Match(user, state));
            case "home/game/rankingexp": return Ranking(user, 8);
            case "home/game/rankingce": return Ranking(user, 7);
            default: return null;
        }
    }

    // ---------------------------------------------------------------- game socket server (4455)

    static void ServeGame(Socket socket)
    {
        string account = null; // logged in on this connection with code 1
        var buffer = new byte[GameReplyMax];
        try
        {
            int n;
            // Each read is one message; newline-separated messages in one read are handled in turn.
            while ((n = socket.Receive(buffer)) > 0)
            {
                foreach (string line in Encoding.UTF8.GetString(buffer, 0, n).Split('\n'))
                {
                    string message = line.TrimEnd('\r');
                    if (message.Length == 0) continue;
                    string reply = AnswerGame(message, ref account);
                    Log("game " + Short(message) + (reply == null ? "" : " -> " + Short(reply)));
                    if (reply != null) socket.Send(Encoding.UTF8.GetBytes(reply));
                }
            }
        }
        catch (SocketException) { }
        finally { socket.Close(); }
    }

    static string AnswerGame(string message, ref string account)
    {
        int bar = message.IndexOf('|');
        string code = bar < 0 ? message : message.Substring(0, bar);
        string payload = bar < 0 ? string.Empty : message.Substring(bar + 1);
        string[] parts = payload.Split(new[] { ',' }, 2); // "name,password" or "state,name"
        string second = parts.Length > 1 ? parts[1] : null;
        switch (code)
        {
            case "0":
                return "0|" + (Register(parts[0], second) ? "ok" : "fail");
            case "1":
                if (!Login(parts[0], second)) return "1|fail";
                account = parts[0];
                return "1|ok";
            case "6":
                // The name sent may be the in-game "AA"; then the asker is this connection's account.
                return Fit("6|", Match(HasAccount(second) ? second : account, parts[0]), ",");
            case "7":
                lock (Gate) BattleLog.Add(payload);
                return null;
            case "10":
                List<string> lines;
                lock (Gate) lines = Enumerable.Reverse(BattleLog).ToList();
                return Fit("10|", lines, "\n");
            default:
                return null;
        }
    }

    /// <summary>The head and as many items as fit in one ClientSocket read.</summary>
    static string Fit(string head, List<string> items, string separator)
    {
        var reply = new StringBuilder(head);
        int bytes = Encoding.UTF8.GetByteCount(head);
        for (int i = 0; i < items.Count; i++)
        {
            string item = (i > 0 ? separator : "") + items[i];
            bytes += Encoding.UTF8.GetByteCount(item);
            if (bytes > GameReplyMax) break;
            reply.Append(item);
        }
        return reply.ToString();
    }

    // ---------------------------------------------------------------- chat server (7878)

    /// <summary>
    /// Packets: Int16 type, Int16 name length, the UTF-8 name in an 18-byte slot, the UTF-8 text
    /// from byte 22. Each read is one packet.
    /// </summary>
    static void ServeChat(Socket socket)
    {
        lock (ChatClients) ChatClients.Add(socket);
        var buffer = new byte[65536];
        try
        {
            int n;
            while ((n = socket.Receive(buffer)) > 0)
            {
                if (n < 22) continue;
                short type = BitConverter.ToInt16(buffer, 0);
                int nameLength = Math.Max(0, Math.Min(18, (int)BitConverter.ToInt16(buffer, 2)));
                string name = Encoding.UTF8.GetString(buffer, 4, nameLength);
                string text = Encoding.UTF8.GetString(buffer, 22, n - 22);
                string line = type == ChatMessageType ? name + ": " + text : text;
                Log("chat type " + type + " from " + name + ": " + Short(text));
                byte[] bytes = Encoding.UTF8.GetBytes(line);
                lock (ChatClients)
                    foreach (Socket client in ChatClients.ToList())
                    {
                        try { client.Send(bytes); }
                        catch (SocketException) { ChatClients.Remove(client); }
                    }
            }
        }
        catch (SocketException) { }
        finally
        {
            lock (ChatClients) ChatClients.Remove(socket);
            socket.Close();
        }
    }
}

// Stand-in for the game's credit server and remote-config service (not a rebuild): loopback only; keeps its
// users and records in a data file when it is given one, else in memory.
using System.Net;
using System.Net.Sockets;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace CreditServerStub
{
    public class Settings
    {
        public string app;
        public float today_exchange_rate;
        public int invite_award;
        public List<Mission> missions;
        public List<WithdrawMission> withdraw_missions;
        public Dictionary<string, Dictionary<string, string>> config;
    }

    public class Mission { public string id; public string name; public string limit_type; public int? bonus; public int daily_limit; public int global_limit; }

    public class WithdrawMission { public string id; public float cash; public int cost; public int limit; }

    public class CreditServer
    {
        // Everything is saved; only id and current_coin of a user, and id, mission_id and bonus of a record, are sent to the client.
        private class User { public string id; public int current_coin; public string inviter; public List<string> invitees = new(); public Dictionary<string, int> withdrawn = new(); }
        private class Rec { public string id; public string mission_id; public int bonus; public string user_id; public DateTime date; public bool doubled; }
        private class Store { public Dictionary<string, User> users = new(); public Dictionary<string, string> guests = new(); public HashSet<string> usedCodes = new(); public List<Rec> recs = new(); }

        private static readonly JsonSerializerOptions s_Opt = new() { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly object m_Lock = new();
        private readonly Store m_Store = new();
        private readonly string m_DataPath;
        private HttpListener m_Listener;

        /// <summary>With a data path, the users and records are read from that file and saved to it after each request.</summary>
        public CreditServer(string settingsPath, string dataPath = null)
        {
            Settings = JsonSerializer.Deserialize<Settings>(File.ReadAllText(settingsPath), s_Opt);
            m_DataPath = dataPath;
            if (dataPath != null && File.Exists(dataPath))
                m_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(dataPath), s_Opt);
        }

        public Settings Settings { get; }
        public string Url { get; private set; }

        public void Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(Url + "/");
            m_Listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop() => m_Listener?.Close();

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = m_Listener.GetContext(); } catch { return; }
                int status; object body;
                lock (m_Lock)
                {
                    try { (status, body) = Handle(ctx.Request); }
                    catch (Exception e) { (status, body) = (500, R(9999, e.Message)); }
                    if (m_DataPath != null)
                        File.WriteAllText(m_DataPath, JsonSerializer.Serialize(m_Store, s_Opt));
                }
                Console.WriteLine($"{ctx.Request.HttpMethod} {ctx.Request.Url.PathAndQuery} -> {status}");
                try
                {
                    ctx.Response.StatusCode = status;
                    if (body != null)
                    {
                        ctx.Response.ContentType = "application/json; charset=utf-8";
                        ctx.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(body, s_Opt));
                    }
                    ctx.Response.Close();
                }
                catch (HttpListenerException) { }
            }
        }

        private static object R(int code, string msg, object data = null) => new { code, msg, data };
        private static object Ok(object data) => R(0, "ok", data);

        private static object Info(User u) => new { u.id, u.current_coin };
        private static object Info(Rec r) => new { r.id, r.mission_id, r.bonus };

        private User NewUser()
        {
            var u = new User { id = "u" + (m_Store.users.Count + 1) };
            m_Store.users[u.id] = u;
            return u;
        }

        private bool UseCode(string code) => code != "" && m_Store.usedCodes.Add(code);

        private (int, object) Handle(HttpListenerRequest req)
        {
            string path = req.Url.AbsolutePath;
            if (path == "/config")
            {
                string k = req.QueryString["k"] ?? "", ns = req.QueryString["ns"] ?? "";
                if (Settings.config.TryGetValue(k, out var byChannel) && (byChannel.TryGetValue(ns, out var v) || byChannel.TryGetValue(ns = "all", out v)))
                    return (200, new { success = true, msg = "ok", data = new { Settings.app, k, ns, v } });
                return (404, new { success = false, msg = "not found", data = (object)null });
            }
            string text = new StreamReader(req.InputStream).ReadToEnd();
            var json = JsonDocument.Parse(text == "" ? "{}" : text).RootElement;
            string S(string key) => json.TryGetProperty(key, out var e) ? (e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString()) : "";
            int I(string key) => int.TryParse(S(key), out int n) ? n : 0;
            switch (path)
            {
                case "/health": return (200, Ok(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()));
                case "/user/guest": return (200, Ok(Info(Guest(S("device_id")))));
                case "/user/social": return (200, UseCode(S("code")) ? Ok(Info(NewUser())) : R(5001, "wechat code refused"));
            }
            m_Store.users.TryGetValue(S("user_id"), out var u);
            Func<object> route = path switch
            {
                "/user/bind_social" => () => UseCode(S("code")) ? Ok(Info(u)) : R(5001, "wechat code refused"),
                "/user/info" => () => Ok(Info(u)),
                "/mission/info" => () => Ok(Settings.missions.Select(m => new { m.id, m.name, m.limit_type, bonus = m.bonus ?? 0 })),
                "/mission/submit" => () => Submit(u, S("mission_id"), I("bonus"), I("cost"), I("multiple")),
                "/mission/multiple" => () => Multiple(u, S("mission_id"), S("record_id"), I("multiple")),
                "/mission/query" => () => Query(u, S("mission_id"), I("days"), I("size"), I("index")),
                "/withdraw/info" => () => Ok(new { Settings.today_exchange_rate, missions = Settings.withdraw_missions }),
                "/withdraw/request" => () => Withdraw(u, S("mission_id")),
                "/invite/bind" => () => InviteBind(u, S("code")),
                "/invite/record" => () => Ok(new { total = u.invitees.Count, records = u.invitees }),
                _ => null,
            };
            return route == null ? (404, null) : (200, u == null ? R(1001, "user not found") : route());
        }

        private User Guest(string deviceId)
        {
            if (!m_Store.guests.TryGetValue(deviceId, out var id))
                m_Store.guests[deviceId] = id = NewUser().id;
            return m_Store.users[id];
        }

        private object Submit(User u, string missionId, int clientBonus, int cost, int multiple)
        {
            var m = Settings.missions.Find(x => x.id == missionId);
            if (m == null)
                return R(2001, "unknown mission");
            var mine = m_Store.recs.Where(r => r.user_id == u.id && r.mission_id == m.id);
            if (m.daily_limit > 0 && mine.Count(r => r.date == DateTime.Today) >= m.daily_limit)
                return R(10001, "daily limit reached");
            if (m.global_limit > 0 && mine.Count() >= m.global_limit)
                return R(10002, "global limit reached");
            int bonus = (m.bonus ?? clientBonus) * Math.Max(multiple, 1), delta = bonus - cost;
            if (u.current_coin + delta < 0)
                return R(3001, "not enough points");
            u.current_coin += delta;
            var rec = new Rec { id = "r" + (m_Store.recs.Count + 1), mission_id = m.id, bonus = bonus, user_id = u.id, date = DateTime.Today };
            m_Store.recs.Add(rec);
            return Ok(new { u.current_coin, coin_delta = delta, record = Info(rec) });
        }

        private object Multiple(User u, string missionId, string recordId, int multiple)
        {
            var rec = m_Store.recs.Find(r => r.id == recordId && r.user_id == u.id && r.mission_id == missionId);
            if (rec == null)
                return R(2003, "record not found");
            if (rec.doubled)
                return R(2004, "already doubled");
            int delta = rec.bonus * (multiple - 1);
            u.current_coin += delta;
            rec.doubled = true;
            return Ok(new { u.current_coin, coin_delta = delta, record = Info(rec) });
        }

        private object Query(User u, string missionId, int days, int size, int index)
        {
            var list = m_Store.recs.Where(r => r.user_id == u.id && (missionId == "" || r.mission_id == missionId) && (days <= 0 || r.date > DateTime.Today.AddDays(-days))).Reverse().ToList();
            return Ok(new { total = list.Count, records = list.Skip((index - 1) * size).Take(size).Select(Info) });
        }

        private object Withdraw(User u, string missionId)
        {
            var w = Settings.withdraw_missions.Find(x => x.id == missionId);
            if (w == null)
                return R(2001, "unknown mission");
            u.withdrawn.TryGetValue(w.id, out int count);
            if (w.limit > 0 && count >= w.limit)
                return R(3002, "withdraw limit reached");
            if (u.current_coin < w.cost)
                return R(3001, "not enough points");
            u.current_coin -= w.cost;
            u.withdrawn[w.id] = count + 1;
            return Ok(new { u.current_coin });
        }

        private object InviteBind(User u, string code)
        {
            if (!m_Store.users.TryGetValue(code, out var inviter) || inviter == u)
                return R(4001, "bad invite code");
            if (u.inviter != null)
                return R(4002, "invite code already bound");
            u.inviter = inviter.id;
            inviter.invitees.Add(u.id);
            u.current_coin += Settings.invite_award;
            return Ok(new { u.current_coin, award = Settings.invite_award });
        }
    }
}

// Stand-in for the game's server: answers the actions NetSys posts (one URL segment = the action, form fields in the body).
// State lives in memory, one account per login `code`. Error replies are {"error":"<code>"}, as NetSys expects.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Web;

class User
{
    public string nickname;
    public long coins;
    public long daycoins;
    public string refreshday;
    public Dictionary<string, Dictionary<string, string>> items = new Dictionary<string, Dictionary<string, string>>();
    public List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
}

static class Program
{
    const long DayCoinCap = 20000;          // 每日钻石上限
    const double CoinCashRatio = 0.001;     // 1 钻石 = 0.001 元
    static readonly int[] CashAmounts = { 1, 5, 10, 50 };
    static readonly byte[] Avatar = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");
    static readonly JsonSerializerOptions Opts = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly Dictionary<string, User> users = new Dictionary<string, User>();
    static string baseUrl;

    static void Main()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        baseUrl = "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "8600" : port) + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(baseUrl);
        listener.Start();
        Console.WriteLine("listening on " + baseUrl);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            try { Serve(ctx); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); }
            ctx.Response.Close();
        }
    }

    static void Serve(HttpListenerContext ctx)
    {
        string action = ctx.Request.Url.AbsolutePath.Trim('/');
        string body;
        using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
        NameValueCollection form = HttpUtility.ParseQueryString(body);
        if (action == "avatar")
        {
            ctx.Response.ContentType = "image/png";
            ctx.Response.OutputStream.Write(Avatar, 0, Avatar.Length);
            return;
        }
        string reply = Answer(action, form);
        if (reply == null)
        {
            ctx.Response.StatusCode = 404;
            reply = "no such action";
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    static string Error(string code) => "{\"error\":\"" + code + "\"}";
    static string Json(object o) => JsonSerializer.Serialize(o, Opts);
    static string Today() => DateTime.Now.ToString("yyyyMMdd");

    static string Answer(string action, NameValueCollection form)
    {
        switch (action)
        {
            case "status": return Json(new Dictionary<string, string> { { "status", "0" } });
            case "getuseragreement": return "用户协议：本游戏仅供娱乐，请合理安排游戏时间。";
            case "getprivacypolicy": return "隐私政策：本游戏只保存您的游戏进度，不收集其他个人信息。";
        }
        string code = form["code"];
        if (!IsAction(action)) return null;
        if (string.IsNullOrEmpty(code)) return Error("illegal");
        User u;
        if (!users.TryGetValue(code, out u))
        {
            u = new User { nickname = "玩家" + (users.Count + 1), refreshday = Today() };
            users[code] = u;
        }
        if (u.refreshday != Today())
        {
            u.refreshday = Today();
            u.daycoins = 0;
        }
        switch (action)
        {
            case "info":
                return Json(new Dictionary<string, string> {
                    { "nickname", u.nickname }, { "avatarurl", baseUrl + "avatar" }, { "hongbao", "0.00" },
                    { "coins", u.coins.ToString(CultureInfo.InvariantCulture) },
                    { "daycoins", u.daycoins.ToString(CultureInfo.InvariantCulture) },
                    { "refreshday", u.refreshday }, { "coincashratio", CoinCashRatio.ToString(CultureInfo.InvariantCulture) } });
            case "setitem":
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(form["data"] ?? ""))
                    {
                        if (doc.RootElement.ValueKind != JsonValueKind.Object) return Error("dataerror");
                        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            string val = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                            u.items[p.Name] = new Dictionary<string, string> { { "val", val }, { "time", now } };
                        }
                    }
                }
                catch (JsonException) { return Error("dataerror"); }
                return "ok";
            case "getallitem": return Json(u.items);
            case "earncoin":
                long n;
                if (!long.TryParse(form["coins"], NumberStyles.Integer, CultureInfo.InvariantCulture, out n) || n < 0) return Error("illegal");
                if (u.daycoins + n > DayCoinCap) return Error("full");
                u.daycoins += n;
                u.coins += n;
                return "ok";
            case "inviteelist": return "{\"gotlist\":[],\"waitlist\":[]}";
            case "hbcash": return Error("lack");   // 没有邀请，hongbao 恒为 0.00，不满 100 元
            case "hbcashstatus": return "no";
            case "loadcoincashinfo":
                return Json(new Dictionary<string, object> { { "coincashratio", CoinCashRatio.ToString(CultureInfo.InvariantCulture) }, { "list", CashAmounts } });
            case "cashcoin":
                double rmb;
                if (!double.TryParse(form["rmb"], NumberStyles.Number, CultureInfo.InvariantCulture, out rmb) || rmb <= 0) return Error("illegal");
                long cost = (long)Math.Round(rmb / CoinCashRatio);
                if (cost > u.coins) return Error("lack");
                u.coins -= cost;
                u.records.Add(new Dictionary<string, string> {
                    { "way", "0" }, { "rmb", ((long)rmb).ToString(CultureInfo.InvariantCulture) },
                    { "time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "status", "2" }, { "log", "审核中" } });   // 支付宝; 1 通过 0 驳回 其他 待审核
                return "ok";
            case "loadcashrecord": return Json(new Dictionary<string, object> { { "list", u.records } });
        }
        return null;
    }

    static bool IsAction(string a) =>
        a == "info" || a == "setitem" || a == "getallitem" || a == "earncoin" || a == "inviteelist" || a == "hbcash"
        || a == "hbcashstatus" || a == "loadcoincashinfo" || a == "cashcoin" || a == "loadcashrecord";
}

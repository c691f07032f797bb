// Stand-in for the game's HTTP server (the addresses in src/GameKey.cs): an HttpListener on 127.0.0.1
// that keeps accounts, codes, tokens, saves, badges and brain records in memory.
//
// Rules where the client shows none (the plainest choice):
// - Every answer is JSON {"code":<number>,"msg":<string>,...}; 0 = success. Other codes:
//   40001 bad or unknown token, 40002 bad signature, 40003 missing or unreadable field,
//   40010 account already exists, 40011 no such account or wrong password, 40012 wrong or unsent code,
//   40013 old password wrong or the two new ones differ, 40014 phone/e-mail bound to another account,
//   40020 badge already owned (the client's own code), 40030 no save stored yet, 40031 save not Base64.
//   Strings are written without backslash escapes where possible, because the client's GetJson
//   strips every backslash.
// - Codes are 6 random digits, printed on the console "as sent", kept per purpose and address
//   (phone: register/find/bind; e-mail: the mailboxType) and used up by the call that checks them.
//   The phone-code calls answer no code: it is checked here only.
// - A token is Encode(Encode("uid|account|unix time")), issued at login and valid for the server's life.
//   Signed calls need a known token and signature = BackgroundFunction.Sha1's rule (ServerCrypto.Signature); the timestamp's age
//   is not checked. The e-mail code call is signed only for mailboxType "UpdateMailbox".
// - Logins never answer "mailbox_code" (e-mail accounts are verified at registration, so every
//   account counts as activated). WeChat login makes the account on first use with its nickname,
//   sex and avatar address.
// - Avatars: the uploaded file is served at /img/avatar/<uid>_<n>.png with its image type; badge
//   and country-flag images are a blank PNG. Badge texts come from the comments in Login.IsGetBadge;
//   app_name/en_app_name are the "app" the user last signed in with.
// - News: the text given at start, as both "contents" and "en_contents".
// - Flower price list (ButtonsManager.DownPrice's address, reached through GAME_WEB): the text of
//   GAME_PRICES at each request; not found without it.
// - Save sync: the pushed Base64 is stored as is and pulled back. The ranking measures read it as
//   the garden_set XML: plant credits = sum of plant_level over plant_list, plant count = plant_count,
//   deep relaxation = the largest practice_med_deep (seconds) of one practice_list day.
// - Brain records (addnlgp) are stored with the server's local time and app. Order of abilities:
//   strength, consistency, focus, calmness, control, handling, meditation. "Users" in averages are
//   the users with at least one record. Total: user_sum = the user's sum, avg = mean of the users'
//   sums, max = largest user sum. Brain show: user's sum as a percent of 98200 (the client's full
//   scale), capped at 100. Year/month/week/day: sum_data = user's sums per month (1..12) / week of
//   the month (days 1-7, 8-14, ...) / day of the week (Monday first) ; avg_data = all records of the
//   bucket divided by the number of users; app_data = the user's two apps with the largest gain in
//   the period, other_app_* the rest; total_* = the user's sum before the period, <period>_total_* =
//   the gain in the period. Leaderboard: users with records plus the caller, by total_experience
//   (sum of the seven), top 20. Rankings: users with a stored save, top 20; the caller's place is 0
//   without a save or past 500; plant row "id" = the row's place.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

public partial class GameServer
{
	const int BadToken = 40001, BadSign = 40002, BadField = 40003, Exists = 40010, NoAccount = 40011,
		BadCode = 40012, BadPwd = 40013, Taken = 40014, HasBadge = 40020, NoSave = 40030, BadSave = 40031;

	class User
	{
		public int Id;
		public string Email = "", Phone = "", UnionId = "", Password = "", Nick = "", Sex = "",
			Country = "", Age = "", Hobby = "", App = "", LinkAvatar = "", Save;
		public byte[] Avatar;
		public string AvatarType;
		public int AvatarVersion;
		public int PlantCount, PlantCredits, BestDeep;
		public List<(string name, DateTime time, string app)> Badges = new List<(string, DateTime, string)>();
	}

	class Req
	{
		public Dictionary<string, string> P = new Dictionary<string, string>();
		public Dictionary<string, (byte[] data, string type)> Files = new Dictionary<string, (byte[], string)>();
		public string Base;
		public string this[string key] { get { string v; return P.TryGetValue(key, out v) ? v : null; } }
	}

	readonly string prefix;
	readonly string news;
	readonly object gate = new object();
	readonly List<User> users = new List<User>();
	readonly Dictionary<string, int> tokens = new Dictionary<string, int>();
	readonly Dictionary<string, string> codes = new Dictionary<string, string>();
	readonly Dictionary<string, Func<Req, object>> routes = new Dictionary<string, Func<Req, object>>();
	HttpListener listener;

	static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public GameServer(string prefix, string news = "Welcome to the Zen Garden.")
	{
		this.prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
		this.news = news ?? "";
		routes["/api/v1/geturl"] = r => Ok("ok", "url", r.Base);
		routes["/api/v2/login"] = Login;
		routes["/api/v1/weixinlogin"] = WeixinLogin;
		routes["/api/v1/gettoken"] = r => tokens.ContainsKey(r["token"] ?? "") ? Ok("token valid") : J(BadToken, "token invalid");
		routes["/api/v2/mailboxregister"] = MailRegister;
		routes["/api/v1/phoneregister"] = PhoneRegister;
		routes["/api/v2/sendmailboxcode"] = SendMailCode;
		routes["/api/v1/sendphonecode"] = r => SendPhoneCode(r, "register", r["phone"], null);
		routes["/api/v1/sendfindphonecode"] = r => SendPhoneCode(r, "find", r["Phone"] ?? r["phone"], null);
		routes["/api/v1/sendbindphonecode"] = Signed((r, u) => SendPhoneCode(r, "bind", r["phone"], u));
		routes["/api/v1/phoneforgotpwd"] = PhoneForgot;
		routes["/api/v1/mailboxforgotpwd"] = MailForgot;
		routes["/api/v1/updateuserpwd"] = Signed(ChangePassword);
		routes["/api/v1/updatephone"] = Signed(BindPhone);
		routes["/api/v1/updatemailbox"] = Signed(BindMail);
		routes["/api/v1/updateuserinfo"] = Signed(UpdateInfo);
		routes["/api/v1/uploadavatar"] = Signed(UploadAvatar);
		routes["/api/v1/getappnotice"] = r => Ok("ok", "contents", this.news, "en_contents", this.news);
		routes["/api/v1/setcdhydata"] = Signed(Push);
		routes["/api/v1/getcdhydata"] = Signed((r, u) => u.Save == null ? J(NoSave, "no save stored") : Ok("pull", "data", u.Save));
		routes["/api/v1/addbadge"] = Signed(AddBadge);
		routes["/api/v1/getbadge"] = Signed(ListBadges);
		routes["/unity/garden/flower_price.txt"] = r => Environment.GetEnvironmentVariable("GAME_PRICES") is string p ? (Encoding.UTF8.GetBytes(p), "text/plain; charset=utf-8") : null;
		AddStatRoutes();
	}

	public void Start()
	{
		listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		HttpListener l = listener;
		Task.Run(async () =>
		{
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await l.GetContextAsync(); }
				catch (Exception) { break; }
				_ = Task.Run(() => Serve(ctx));
			}
		});
	}

	public void Stop()
	{
		if (listener == null) return;
		try { listener.Stop(); listener.Close(); } catch (Exception) { }
		listener = null;
	}

	public static void Main(string[] args)
	{
		string addr = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER");
		if (string.IsNullOrEmpty(addr)) addr = "http://127.0.0.1:8780";
		if (addr.All(char.IsDigit)) addr = "http://127.0.0.1:" + addr;
		string text = Environment.GetEnvironmentVariable("GAME_NEWS");
		GameServer server = text == null ? new GameServer(addr) : new GameServer(addr, text);
		server.Start();
		Console.WriteLine("server listening on " + server.prefix);
		ManualResetEventSlim done = new ManualResetEventSlim();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
		// A pipe on stdin ends the server when it closes; a terminal or /dev/null does not.
		string stdin = null;
		try { stdin = new FileInfo("/proc/self/fd/0").LinkTarget; } catch (Exception) { }
		if (Console.IsInputRedirected && stdin != "/dev/null")
		{
			new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
		}
		done.Wait();
		server.Stop();
	}

	#region HTTP
	void Serve(HttpListenerContext ctx)
	{
		HttpListenerResponse res = ctx.Response;
		try
		{
			HttpListenerRequest q = ctx.Request;
			Req r = new Req { Base = q.Url.GetLeftPart(UriPartial.Authority) };
			string raw = q.RawUrl ?? "/";
			int mark = raw.IndexOf('?');
			string path = Regex.Replace(mark < 0 ? raw : raw.Substring(0, mark), "/+", "/").TrimEnd('/').ToLowerInvariant();
			if (mark >= 0) ParsePairs(raw.Substring(mark + 1), r.P, false);
			ReadBody(q, r);
			object answer;
			lock (gate)
			{
				Func<Req, object> h;
				answer = routes.TryGetValue(path, out h) ? h(r) : Image(path);
			}
			if (answer is ValueTuple<byte[], string> img) Send(res, 200, img.Item2, img.Item1);
			else if (answer == null) Send(res, 404, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(J(404, "unknown address"), json)));
			else Send(res, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, json)));
		}
		catch (Exception e)
		{
			Console.WriteLine("[server] " + e);
			try { Send(res, 500, "application/json; charset=utf-8", Encoding.UTF8.GetBytes("{\"code\":500,\"msg\":\"server error\"}")); } catch (Exception) { }
		}
	}

	static void Send(HttpListenerResponse res, int status, string type, byte[] data)
	{
		res.StatusCode = status;
		res.ContentType = type;
		res.ContentLength64 = data.Length;
		res.OutputStream.Write(data, 0, data.Length);
		res.Close();
	}

	/// <summary>Query values are taken as sent (the client does not escape tokens, whose '+' must stay); form values are url-decoded.</summary>
	static void ParsePairs(string s, Dictionary<string, string> p, bool plusIsSpace)
	{
		foreach (string part in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int i = part.IndexOf('=');
			string k = i < 0 ? part : part.Substring(0, i), v = i < 0 ? "" : part.Substring(i + 1);
			if (plusIsSpace) { k = k.Replace('+', ' '); v = v.Replace('+', ' '); }
			p[Uri.UnescapeDataString(k)] = Uri.UnescapeDataString(v);
		}
	}

	static void ReadBody(HttpListenerRequest q, Req r)
	{
		if (!q.HasEntityBody) return;
		MemoryStream ms = new MemoryStream();
		q.InputStream.CopyTo(ms);
		byte[] body = ms.ToArray();
		string type = q.ContentType ?? "";
		Match b = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
		if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && b.Success) ParseMultipart(body, b.Groups[1].Value, r);
		else ParsePairs(Encoding.UTF8.GetString(body), r.P, true);
	}

	static void ParseMultipart(byte[] body, string boundary, Req r)
	{
		byte[] delim = Encoding.ASCII.GetBytes("--" + boundary), blank = { 13, 10, 13, 10 };
		int pos = IndexOf(body, delim, 0);
		while (pos >= 0)
		{
			int start = pos + delim.Length;
			if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
			int next = IndexOf(body, delim, start);
			int headEnd = IndexOf(body, blank, start);
			if (next < 0 || headEnd < 0 || headEnd > next) break;
			string head = Encoding.UTF8.GetString(body, start, headEnd - start);
			int dataStart = headEnd + 4, dataEnd = next;
			if (dataEnd - 2 >= dataStart && body[dataEnd - 2] == 13 && body[dataEnd - 1] == 10) dataEnd -= 2;
			byte[] data = body.Skip(dataStart).Take(dataEnd - dataStart).ToArray();
			Match name = Regex.Match(head, "\\bname=\"([^\"]*)\"");
			Match ct = Regex.Match(head, "Content-Type:\\s*([^\\r\\n;]+)", RegexOptions.IgnoreCase);
			if (name.Success)
			{
				if (Regex.IsMatch(head, "filename=")) r.Files[name.Groups[1].Value] = (data, ct.Success ? ct.Groups[1].Value.Trim() : "");
				else r.P[name.Groups[1].Value] = Encoding.UTF8.GetString(data);
			}
			pos = next;
		}
	}

	static int IndexOf(byte[] a, byte[] what, int from)
	{
		for (int i = from; i <= a.Length - what.Length; i++)
		{
			int k = 0;
			while (k < what.Length && a[i + k] == what[k]) k++;
			if (k == what.Length) return i;
		}
		return -1;
	}

	/// <summary>Images the answers point to: uploaded avatars, and a blank PNG for badges and flags.</summary>
	object Image(string path)
	{
		Match m = Regex.Match(path, "^/img/avatar/(\\d+)_\\d+\\.png$");
		if (m.Success)
		{
			User u = users.FirstOrDefault(x => x.Id.ToString() == m.Groups[1].Value);
			return u == null || u.Avatar == null ? null : (object)(u.Avatar, u.AvatarType);
		}
		if (Regex.IsMatch(path, "^/img/(badge|country)/[^/]+\\.png$")) return (ServerCrypto.BlankPng(), "image/png");
		return null;
	}

	static Dictionary<string, object> J(int code, string msg, params object[] kv)
	{
		Dictionary<string, object> d = new Dictionary<string, object> { ["code"] = code, ["msg"] = msg };
		for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
		return d;
	}

	static Dictionary<string, object> Ok(string msg, params object[] kv)
	{
		return J(0, msg, kv);
	}

	/// <summary>Wraps a handler with the token and signature check of the signed calls.</summary>
	Func<Req, object> Signed(Func<Req, User, object> h)
	{
		return r =>
		{
			User u;
			return CheckSigned(r, out u) ?? h(r, u);
		};
	}

	Dictionary<string, object> CheckSigned(Req r, out User u)
	{
		u = null;
		int id;
		string token = r["token"] ?? "";
		if (!tokens.TryGetValue(token, out id) || (u = users.FirstOrDefault(x => x.Id == id)) == null) return J(BadToken, "token invalid");
		if (ServerCrypto.Signature(token, r["nonce"], r["timestamp"]) != (r["signature"] ?? "").ToLowerInvariant()) return J(BadSign, "signature invalid");
		return null;
	}
	#endregion

	#region Accounts
	User ByAccount(string name)
	{
		return users.FirstOrDefault(x => (x.Email != "" && string.Equals(x.Email, name, StringComparison.OrdinalIgnoreCase)) || (x.Phone != "" && x.Phone == name));
	}

	User NewUser()
	{
		User u = new User { Id = users.Count + 1 };
		users.Add(u);
		return u;
	}

	string AvatarUrl(User u, string b)
	{
		return u.Avatar != null ? b + "/img/avatar/" + u.Id + "_" + u.AvatarVersion + ".png" : u.LinkAvatar;
	}

	Dictionary<string, object> LoginAnswer(User u, string account, Req r)
	{
		if (!string.IsNullOrEmpty(r["app"])) u.App = r["app"];
		string token = ServerCrypto.DesEncode2(u.Id + "|" + account + "|" + DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		tokens[token] = u.Id;
		return Ok("login", "token", token, "nick_name", u.Nick, "avatar", AvatarUrl(u, r.Base));
	}

	object Login(Req r)
	{
		string name = ServerCrypto.AesDecrypt2(r["username"]), pwd = ServerCrypto.AesDecrypt2(r["userpwd"]);
		if (string.IsNullOrEmpty(name) || pwd == null) return J(BadField, "username and userpwd needed");
		User u = ByAccount(name);
		if (u == null || u.Password == "" || u.Password != pwd) return J(NoAccount, "wrong account or password");
		return LoginAnswer(u, name, r);
	}

	object WeixinLogin(Req r)
	{
		string id = r["unionid"];
		if (string.IsNullOrEmpty(id)) return J(BadField, "unionid needed");
		User u = users.FirstOrDefault(x => x.UnionId == id);
		if (u == null)
		{
			u = NewUser();
			u.UnionId = id;
			u.Nick = r["nickname"] ?? "";
			u.Sex = r["sex"] ?? "";
			u.LinkAvatar = r["avatar"] ?? "";
		}
		return LoginAnswer(u, id, r);
	}

	string NewCode(string key, string shownAs)
	{
		string code = Random.Shared.Next(0, 1000000).ToString("000000");
		codes[key] = code;
		Console.WriteLine("[server] code for " + shownAs + ": " + code);
		return code;
	}

	bool TakeCode(string key, string code)
	{
		string kept;
		if (string.IsNullOrEmpty(code) || !codes.TryGetValue(key, out kept) || kept != code) return false;
		codes.Remove(key);
		return true;
	}

	object SendPhoneCode(Req r, string purpose, string phone, User u)
	{
		if (string.IsNullOrEmpty(phone)) return J(BadField, "phone needed");
		User owner = ByAccount(phone);
		if (purpose == "register" && owner != null) return J(Exists, "phone already registered");
		if (purpose == "find" && owner == null) return J(NoAccount, "no account with this phone");
		if (purpose == "bind" && owner != null && owner != u) return J(Taken, "phone bound to another account");
		NewCode("phone:" + purpose + ":" + phone, "phone " + phone + " (" + purpose + ")");
		return Ok("code sent");
	}

	object SendMailCode(Req r)
	{
		string type = r["mailboxType"] ?? "", mail = ServerCrypto.AesDecrypt2(r["mailbox"]);
		if (string.IsNullOrEmpty(mail)) return J(BadField, "mailbox needed");
		User owner = ByAccount(mail);
		if (type == "UpdateMailbox")
		{
			User u;
			Dictionary<string, object> bad = CheckSigned(r, out u);
			if (bad != null) return bad;
			if (owner != null && owner != u) return J(Taken, "e-mail bound to another account");
		}
		else if (type == "MailboxRegister")
		{
			if (owner != null) return J(Exists, "e-mail already registered");
		}
		else if (type == "MailboxForgotPwd")
		{
			if (owner == null) return J(NoAccount, "no account with this e-mail");
		}
		else return J(BadField, "unknown mailboxType");
		NewCode("mail:" + type + ":" + mail.ToLowerInvariant(), "e-mail " + mail + " (" + type + ")");
		return Ok("code sent");
	}

	object MailRegister(Req r)
	{
		string mail = ServerCrypto.AesDecrypt2(r["mailbox"]), pwd = ServerCrypto.AesDecrypt2(r["password"]), code = ServerCrypto.AesDecrypt2(r["mailboxCode"]);
		if (string.IsNullOrEmpty(mail) || string.IsNullOrEmpty(pwd)) return J(BadField, "mailbox and password needed");
		if (ByAccount(mail) != null) return J(Exists, "e-mail already registered");
		if (!TakeCode("mail:MailboxRegister:" + mail.ToLowerInvariant(), code)) return J(BadCode, "wrong e-mail code");
		User u = NewUser();
		u.Email = mail;
		u.Password = pwd;
		u.App = r["app"] ?? "";
		return Ok("registered");
	}

	object PhoneRegister(Req r)
	{
		string phone = ServerCrypto.AesDecrypt2(r["Phone"]), pwd = ServerCrypto.AesDecrypt2(r["Password"]), code = ServerCrypto.AesDecrypt2(r["PhoneCode"]);
		if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(pwd)) return J(BadField, "Phone and Password needed");
		if (ByAccount(phone) != null) return J(Exists, "phone already registered");
		if (!TakeCode("phone:register:" + phone, code)) return J(BadCode, "wrong phone code");
		User u = NewUser();
		u.Phone = phone;
		u.Password = pwd;
		u.App = r["app"] ?? "";
		return Ok("registered");
	}

	object PhoneForgot(Req r)
	{
		string phone = ServerCrypto.AesDecrypt2(r["phone"]), pwd = ServerCrypto.AesDecrypt2(r["password"]), code = ServerCrypto.AesDecrypt2(r["phonecode"]);
		if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(pwd)) return J(BadField, "phone and password needed");
		User u = ByAccount(phone);
		if (u == null) return J(NoAccount, "no account with this phone");
		if (!TakeCode("phone:find:" + phone, code)) return J(BadCode, "wrong phone code");
		u.Password = pwd;
		return Ok("password reset");
	}

	object MailForgot(Req r)
	{
		string mail = ServerCrypto.AesDecrypt2(r["mailbox"]), pwd = ServerCrypto.AesDecrypt2(r["pwd"]), code = ServerCrypto.AesDecrypt2(r["mailboxCode"]);
		if (string.IsNullOrEmpty(mail) || string.IsNullOrEmpty(pwd)) return J(BadField, "mailbox and pwd needed");
		User u = ByAccount(mail);
		if (u == null) return J(NoAccount, "no account with this e-mail");
		if (!TakeCode("mail:MailboxForgotPwd:" + mail.ToLowerInvariant(), code)) return J(BadCode, "wrong e-mail code");
		u.Password = pwd;
		return Ok("password reset");
	}

	object ChangePassword(Req r, User u)
	{
		string old = ServerCrypto.AesDecrypt2(r["pwd"]), p1 = ServerCrypto.AesDecrypt2(r["pwd1"]), p2 = ServerCrypto.AesDecrypt2(r["pwd2"]);
		if (old == null || string.IsNullOrEmpty(p1) || p2 == null) return J(BadField, "pwd, pwd1 and pwd2 needed");
		if (old != u.Password || p1 != p2) return J(BadPwd, "old password wrong or new passwords differ");
		u.Password = p1;
		return Ok("password changed");
	}

	object BindPhone(Req r, User u)
	{
		string phone = r["Phone"];
		if (string.IsNullOrEmpty(phone)) return J(BadField, "Phone needed");
		User owner = ByAccount(phone);
		if (owner != null && owner != u) return J(Taken, "phone bound to another account");
		if (!TakeCode("phone:bind:" + phone, r["phonecode"])) return J(BadCode, "wrong phone code");
		u.Phone = phone;
		return Ok("phone bound");
	}

	object BindMail(Req r, User u)
	{
		string mail = ServerCrypto.AesDecrypt2(r["mailbox"]), code = ServerCrypto.AesDecrypt2(r["mailboxCode"]);
		if (string.IsNullOrEmpty(mail)) return J(BadField, "mailbox needed");
		User owner = ByAccount(mail);
		if (owner != null && owner != u) return J(Taken, "e-mail bound to another account");
		if (!TakeCode("mail:UpdateMailbox:" + mail.ToLowerInvariant(), code)) return J(BadCode, "wrong e-mail code");
		u.Email = mail;
		return Ok("e-mail bound");
	}

	object UpdateInfo(Req r, User u)
	{
		if (!string.IsNullOrEmpty(r["nickname"])) u.Nick = r["nickname"];
		u.Sex = r["sex"] ?? u.Sex;
		u.Country = r["country"] ?? u.Country;
		u.Age = r["age"] ?? u.Age;
		u.Hobby = r["hobby"] ?? u.Hobby;
		return Ok("saved");
	}

	object UploadAvatar(Req r, User u)
	{
		(byte[] data, string type) f;
		if (!r.Files.TryGetValue("filedata", out f) || f.data.Length == 0) return J(BadField, "filedata needed");
		string type = f.data.Length < 4 ? f.type : f.data[0] == 0x89 && f.data[1] == 'P' ? "image/png"
			: f.data[0] == 0xFF && f.data[1] == 0xD8 ? "image/jpeg" : f.type;
		if (type == null || !type.StartsWith("image/")) return J(BadField, "filedata is not an image");
		u.Avatar = f.data;
		u.AvatarType = type;
		u.AvatarVersion++;
		return Ok("uploaded", "avatar", AvatarUrl(u, r.Base));
	}
	#endregion

	#region Saves and badges
	object Push(Req r, User u)
	{
		string push = r["push"] ?? "";
		byte[] xml;
		try { xml = Convert.FromBase64String(push); }
		catch (FormatException) { return J(BadSave, "push is not Base64"); }
		if (xml.Length == 0) return J(BadSave, "push is empty");
		u.Save = push;
		ReadSave(u, xml);
		return Ok("push");
	}

	static readonly Dictionary<string, string[]> badgeTexts = new Dictionary<string, string[]>
	{
		["意念园丁"] = new[] { "拥有第二种盆景", "Mind Gardener", "Own a second bonsai" },
		["坚毅禅修者"] = new[] { "禅修结束界面的点标/树标达到5个以上", "Steadfast Meditator", "Reach 5 or more marks at the end of the sessions" },
		["盆景收藏家"] = new[] { "拥有盆景园中所有7种盆景", "Bonsai Collector", "Own all 7 bonsai of the garden" },
		["园林庄主"] = new[] { "获得所有饰品", "Garden Owner", "Get all the ornaments" },
	};
	readonly List<string> badgeIds = new List<string>();

	object AddBadge(Req r, User u)
	{
		string name = r["badgename"];
		if (string.IsNullOrEmpty(name)) return J(BadField, "badgename needed");
		if (u.Badges.Any(b => b.name == name)) return J(HasBadge, "badge already owned");
		u.Badges.Add((name, DateTime.Now, u.App == "" ? "禅定花园" : u.App));
		if (!badgeIds.Contains(name)) badgeIds.Add(name);
		return Ok("badge added");
	}

	object ListBadges(Req r, User u)
	{
		List<object> data = new List<object>();
		foreach (var b in u.Badges)
		{
			string[] t;
			if (!badgeTexts.TryGetValue(b.name, out t)) t = new[] { "", b.name, "" };
			string when = b.time.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			data.Add(new Dictionary<string, object>
			{
				["app_name"] = b.app, ["badge_img"] = r.Base + "/img/badge/" + (badgeIds.IndexOf(b.name) + 1) + ".png",
				["badge_name"] = b.name, ["badge_description"] = t[0], ["addTime"] = when,
				["en_app_name"] = b.app, ["en_badge_name"] = t[1], ["en_badge_description"] = t[2], ["en_addTime"] = when,
			});
		}
		return Ok("ok", "data", data);
	}
	#endregion
}

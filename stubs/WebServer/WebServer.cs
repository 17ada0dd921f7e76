// Stand-in for the game's web back-ends (VelnodexCloudAPI.URL, WODAccountWWW.URL), the crash-report address
// (CrashReporter.ReportURL) and the device registry (OwnershipManager.DB_url): a plain HTTP server on
// 127.0.0.1 with a free port, inside this process. It answers the endpoints the game calls by their file
// name (whatever the folder), from the data it stores while it runs, in the reply formats the game's
// parsers read: "" for "none / refused", an echo of the key value for success, "{k=v, …}~{…}~{…}" (ints,
// floats, strings) for saved data, "f0,f1,…,rank|" rows for the leaderboard. Any POST is kept as a report.
// Host side (tests and the start): Url, Reset, the public tables, Calls(name), restoreHash.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class WebServer
{
	public class Account
	{
		public string email, password, token, callsign, tempPassword;
		public string[] data; // ints, floats, strings as the game sent them
	}

	public class Call
	{
		public string name, body;
		public Dictionary<string, string> query = new Dictionary<string, string>();
		public string this[string key] { get { string v; return query.TryGetValue(key, out v) ? v : null; } }
	}

	public static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();	// by lower-case email
	public static readonly Dictionary<string, string[]> saves = new Dictionary<string, string[]>();	// "player:ID" / "device:ID"
	public static readonly HashSet<string> callsigns = new HashSet<string>();	// lower case, taken
	public static readonly HashSet<string> vipDevices = new HashSet<string>();
	public static readonly HashSet<string> bannedDevices = new HashSet<string>();
	public static readonly Dictionary<string, string> generalInfo = new Dictionary<string, string>();
	public static readonly Dictionary<string, string> keyValues = new Dictionary<string, string>();
	public static readonly Dictionary<string, string> profiles = new Dictionary<string, string>();	// DeviceRestore id -> callsign registered with that email and password (lower case)
	public static readonly Dictionary<string, string> devices = new Dictionary<string, string>();	// callsign (lower case) -> device id of its last SaveTransactionData
	public static readonly Dictionary<string, int> promoCodes = new Dictionary<string, int>();	// claimed once
	public static readonly Dictionary<string, string[]> leaderboard = new Dictionary<string, string[]>();	// by player ID
	public static readonly List<Call> calls = new List<Call>();

	// The game's keyed hash that DeviceRestore's id is made with (GlobalSecurity.StringEnc: the game and
	// its server share the keys); the host hands it over. Without it, registration links no restore.
	public static Func<string, string> restoreHash;

	static readonly object sync = new object();
	static HttpListener listener;
	static string url;

	// "http://127.0.0.1:PORT/", the server started on first use.
	public static string Url
	{
		get
		{
			lock (sync)
			{
				if (listener == null)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					int port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
					url = "http://127.0.0.1:" + port + "/";
					listener = new HttpListener();
					listener.Prefixes.Add(url);
					listener.Start();
					Thread thread = new Thread(Serve);
					thread.IsBackground = true;
					thread.Start();
				}
				return url;
			}
		}
	}

	public static void Reset()
	{
		lock (sync)
		{
			accounts.Clear(); saves.Clear(); callsigns.Clear(); vipDevices.Clear(); bannedDevices.Clear();
			generalInfo.Clear(); keyValues.Clear(); profiles.Clear(); devices.Clear(); promoCodes.Clear(); leaderboard.Clear(); calls.Clear();
		}
	}

	public static Account AddAccount(string email, string passwordHash)
	{
		lock (sync)
		{
			Account a = new Account { email = email.ToLower(), password = passwordHash };
			accounts[a.email] = a;
			return a;
		}
	}

	// The requests made to one endpoint ("AccountSaveData.php", "crashreport.php"), oldest first.
	public static List<Call> Calls(string name)
	{
		lock (sync)
			return calls.FindAll(c => c.name == name);
	}

	static void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			// each request on its own thread and connection, so one slow client holds up no other
			ThreadPool.QueueUserWorkItem(_ => Handle(context));
		}
	}

	static void Handle(HttpListenerContext context)
	{
		string reply;
		int status = 200;
		try
		{
			Call call = Parse(context.Request);
			lock (sync)
			{
				calls.Add(call);
				reply = Answer(call);
			}
			if (reply == null)
			{
				status = 404;
				reply = "Not Found";
			}
		}
		catch (Exception e)
		{
			status = 500;
			reply = e.Message;
		}
		try
		{
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.StatusCode = status;
			context.Response.KeepAlive = false;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
		catch (Exception) { }
	}

	static Call Parse(HttpListenerRequest request)
	{
		Call call = new Call();
		string raw = request.RawUrl;
		int q = raw.IndexOf('?');
		string path = q < 0 ? raw : raw.Substring(0, q);
		call.name = path.Substring(path.LastIndexOf('/') + 1);
		if (q >= 0)
		{
			foreach (string pair in raw.Substring(q + 1).Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					call.query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
		}
		if (request.HasEntityBody)
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				call.body = reader.ReadToEnd();
		return call;
	}

	static string Answer(Call c)
	{
		if (c.body != null)
			return "OK";	// a crash report
		Account a;
		string v;
		switch (c.name)
		{
			// account back-end (WODAccountWWW)
			case "AccountEmailCheck.php":
				return accounts.ContainsKey(Lower(c["email"])) ? Lower(c["email"]) : "";
			case "AccountFindCallsign.php":
				foreach (Account each in accounts.Values)
					if (Lower(each.callsign) == Lower(c["callsign"]))
						return each.email;
				return "";
			case "AccountSignUp.php":
				if (string.IsNullOrEmpty(c["email"]) || string.IsNullOrEmpty(c["password"]) || accounts.ContainsKey(Lower(c["email"])))
					return "";
				AddAccount(c["email"], c["password"]);
				return Lower(c["email"]);
			case "AccountSignIn.php":
				if (!accounts.TryGetValue(Lower(c["email"]), out a) || a.password != c["password"])
					return "";
				a.token = Guid.NewGuid().ToString("N");
				return a.token;
			case "AccountSaveData.php":
				if ((a = ByToken(c["access_token"])) == null)
					return "";
				a.callsign = c["callsign"];
				a.data = new string[] { c["data_int"], c["data_float"], c["data_string"] };
				return a.token;
			case "AccountLoadData.php":
				a = ByToken(c["access_token"]);
				return a == null ? "" : Data(a.data);
			case "AccountForgotPassword.php":
				if (!accounts.TryGetValue(Lower(c["email"]), out a))
					return "";
				a.tempPassword = "tmp" + new Random().Next(100000, 999999);	// "mailed" to the player
				a.password = Sha256(a.tempPassword);
				return a.email;
			case "AccountChangePassword.php":
				if ((a = ByToken(c["access_token"])) == null || a.password != c["current_password"] || string.IsNullOrEmpty(c["new_password"]))
					return "";
				a.password = c["new_password"];
				return a.password;

			// game back-end (VelnodexCloudAPI)
			case "DeviceCallsignCheck.php":
				return callsigns.Contains(Lower(c["callsign"])) ? c["callsign"] : "";
			case "DeviceRegister.php":
			case "RegisterCallsign.php":
				callsigns.Add(Lower(c["callsign"]));
				// the registration's deviceID is a hash that matches no save's device id: the callsign links the profile to its saves
				if (c["email"] != null && restoreHash != null)
					profiles[restoreHash(c["email"] + c["password"])] = Lower(c["callsign"]);
				return c["callsign"] ?? "";
			case "ChangeCallsign.php":
				if (string.IsNullOrEmpty(c["new_callsign"]) || (callsigns.Contains(Lower(c["new_callsign"])) && Lower(c["new_callsign"]) != Lower(c["old_callsign"])))
					return "";
				callsigns.Remove(Lower(c["old_callsign"]));
				callsigns.Add(Lower(c["new_callsign"]));
				return c["new_callsign"];
			case "DeviceRestore.php":
				// the registered callsign's saving device: RestorePlayerAccountData1 answers its saves
				return profiles.TryGetValue(c["id"] ?? "", out v) && devices.TryGetValue(v, out v) ? v : "";
			case "Time.php":
				return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
			case "PromoCodeClaim.php":
				int amount;
				if (c["code"] == null || !promoCodes.TryGetValue(c["code"], out amount))
					return "";
				promoCodes.Remove(c["code"]);
				return amount.ToString();
			case "GetGeneralInfo.php":
				return generalInfo.TryGetValue(c["key"] ?? "", out v) ? v : "";
			case "KeyValueSet.php":
				keyValues[c["id"] ?? ""] = c["value"] ?? "";
				return c["value"] ?? "";
			case "KeyValueGet.php":
				return keyValues.TryGetValue(c["id"] ?? "", out v) ? v : "";
			case "SaveTransactionData.php":
				string[] data = { c["data_int"], c["data_float"], c["data_string"] };
				if (!string.IsNullOrEmpty(c["playerID"]))
					saves["player:" + c["playerID"]] = data;
				if (!string.IsNullOrEmpty(c["deviceid"]))
					saves["device:" + c["deviceid"]] = data;
				devices[Lower(c["callsign"])] = c["deviceid"];
				return "OK";
			case "SaveTransactionDataShort.php":
			case "FraudReport.php":
			case "RegisterDevice.php":
				return "OK";
			case "FraudCheck.php":
				return bannedDevices.Contains(c["deviceid"] ?? "") ? c["deviceid"] : "";
			case "VIPCheck.php":
				return vipDevices.Contains(c["deviceid"] ?? "") ? c["deviceid"] : "";
			case "RestorePlayerAccountData1.php":
				return Data(Saved("device:" + c["restore_code"]));
			case "RestorePlayerAccountData.php":
				return Data(Saved("device:" + c["device_id"]));
			case "RestorePlayerAccountDataPlayerID.php":
				return Data(Saved("player:" + c["player_id"]));
			case "LeaderboardAddData.php":
				string id = c["playerID"] ?? "";
				leaderboard[id] = new string[] { id, c["teamID"] ?? "", c["callsign"] ?? "", c["airkill"], c["groundkill"],
					c["navalkill"], c["death"], c["bailout"], c["victory"], c["friendly"], c["rescue"], c["score"] };
				return "OK";
			case "LeaderboardSinglePlayer.php":
				return Board(c["playerID"] ?? "");
		}
		return null;
	}

	static string Lower(string s)
	{
		return s == null ? "" : s.ToLower();
	}

	static Account ByToken(string token)
	{
		if (!string.IsNullOrEmpty(token))
			foreach (Account a in accounts.Values)
				if (a.token == token)
					return a;
		return null;
	}

	static string[] Saved(string key)
	{
		string[] data;
		return saves.TryGetValue(key, out data) ? data : null;
	}

	// "{ints}~{floats}~{strings}"; an empty table is an empty section; nothing saved is "".
	static string Data(string[] data)
	{
		if (data == null)
			return "";
		string[] parts = new string[3];
		for (int i = 0; i < 3; i++)
			parts[i] = data[i] == null || data[i] == "{}" ? "" : data[i];
		return string.Join("~", parts);
	}

	// The player's own row first, then the board by score: every row "f0,…,f11,rank|".
	static string Board(string playerID)
	{
		List<string[]> rows = new List<string[]>(leaderboard.Values);
		rows.Sort((x, y) => Score(y).CompareTo(Score(x)));
		StringBuilder sb = new StringBuilder();
		int own = rows.FindIndex(r => r[0] == playerID);
		if (own >= 0)
			sb.Append(string.Join(",", rows[own])).Append(',').Append(own + 1).Append('|');
		for (int i = 0; i < rows.Count; i++)
			sb.Append(string.Join(",", rows[i])).Append(',').Append(i + 1).Append('|');
		return sb.ToString();
	}

	static int Score(string[] row)
	{
		int score;
		return int.TryParse(row[11], out score) ? score : 0;
	}

	static string Sha256(string s)
	{
		return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
	}
}

// Stand-in for the game's server (the one WebModel calls at GetBaseURL): an HTTP server on 127.0.0.1 that
// answers WebModel's calls from the request and what it keeps in memory; server vars come from servervars.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>A call as it reached the server: the verb (X-HTTP-Method-Override, else the HTTP one), path, headers, body.</summary>
	public class Call
	{
		public string Method;
		public string Path;
		public Dictionary<string, string> Headers;
		public string Body;
	}

	public class Server : IDisposable
	{
		// An answer of the error shape WebModel reads: { "_error": { "http_code": ..., "message": ... } }.
		class Fail : Exception
		{
			public readonly string code;
			public Fail(string iCode, string iMessage) : base(iMessage) { code = iCode; }
		}

		readonly HttpListener listener;
		readonly string serverVarsPath;
		readonly TextWriter log;
		readonly object gate = new object();
		readonly Dictionary<string, JsonObject> players = new Dictionary<string, JsonObject>();	// by the id the player sent
		readonly Dictionary<string, string> tokens = new Dictionary<string, string>();			// token -> player id
		readonly Dictionary<string, int> claims = new Dictionary<string, int>();				// "player|day|reward_type" -> claims
		readonly Dictionary<string, string> advertisingIDs = new Dictionary<string, string>();
		readonly List<Call> calls = new List<Call>();

		public string Url { get; private set; }

		/// <summary>Listens on http://127.0.0.1:iPort/ (0 = a free port); server vars are read from iServerVarsPath
		/// (default: servervars.json beside this assembly) at each call; iLog gets one line a call.</summary>
		public static Server Start(int iPort, string iServerVarsPath = null, TextWriter iLog = null)
		{
			for (int attempt = 0; ; attempt++)
			{
				int port = iPort;
				if (port == 0)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				try
				{
					return new Server(port, iServerVarsPath, iLog);
				}
				catch (HttpListenerException) when (iPort == 0 && attempt < 10)
				{
				}
			}
		}

		Server(int iPort, string iServerVarsPath, TextWriter iLog)
		{
			serverVarsPath = iServerVarsPath ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "servervars.json");
			log = iLog;
			Url = "http://127.0.0.1:" + iPort + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			if (listener.IsListening)
			{
				listener.Stop();
			}
			listener.Close();
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>Every call so far, oldest first.</summary>
		public List<Call> Calls
		{
			get { lock (gate) { return new List<Call>(calls); } }
		}

		/// <summary>The stored player of that id (the device id it sent), or null.</summary>
		public JsonObject GetPlayer(string iID)
		{
			lock (gate) { return players.TryGetValue(iID, out JsonObject player) ? (JsonObject)player.DeepClone() : null; }
		}

		async Task Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				Call call = new Call
				{
					Method = (context.Request.Headers["X-HTTP-Method-Override"] ?? context.Request.HttpMethod).ToUpperInvariant(),
					Path = context.Request.Url.AbsolutePath.Trim('/'),
					Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase),
					Body = body,
				};
				foreach (string key in context.Request.Headers.AllKeys)
				{
					call.Headers[key] = context.Request.Headers[key];
				}
				string answer;
				lock (gate)
				{
					calls.Add(call);
					answer = Answer(call).ToJsonString();
				}
				log?.WriteLine(call.Method + " /" + call.Path + " -> " + answer);
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				try
				{
					context.Response.StatusCode = 200;
					context.Response.ContentType = "application/json";
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		// Errors go in the body with status 200: WebModel reads "_error" only from an answer that arrived.
		JsonObject Answer(Call iCall)
		{
			try
			{
				JsonObject serverVars = JsonNode.Parse(File.ReadAllText(serverVarsPath)).AsObject();
				string latestVersion = (string)serverVars["latestVersion"];
				Match accept = Regex.Match(iCall.Headers.GetValueOrDefault("Accept") ?? "", @"-v([0-9.]+)\+json");
				if (accept.Success && latestVersion != null && IsOlder(accept.Groups[1].Value, latestVersion))
				{
					JsonObject update = Error("need_update", "version " + accept.Groups[1].Value + " is older than " + latestVersion);
					update["latest_version"] = latestVersion;
					return update;
				}
				switch (iCall.Path)
				{
				case "resources/server_vars":
					Verb(iCall, "GET");
					return serverVars;
				case "resources/server_time":
					Verb(iCall, "GET");
					return new JsonObject { ["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 };
				case "resources/player":
					Verb(iCall, "POST", "PUT");
					return SyncPlayer(iCall);
				case "resources/daily_reward_count":
					{
						Verb(iCall, "GET");
						string prefix = PlayerKey(iCall) + "|" + Today() + "|";
						JsonObject counts = new JsonObject();
						foreach (KeyValuePair<string, int> claim in claims)
						{
							if (claim.Key.StartsWith(prefix, StringComparison.Ordinal))
							{
								counts[claim.Key.Substring(prefix.Length)] = claim.Value;
							}
						}
						return new JsonObject { ["daily_reward_count"] = counts };
					}
				case "actions/reward/collect_daily":
					{
						Verb(iCall, "POST");
						JsonObject body = Body(iCall);
						string rewardType = Text(body, "reward_type");
						int amount = 1;
						if (body["claim_amount"] != null && !int.TryParse(body["claim_amount"].ToString(), out amount))
						{
							throw new Fail("400", "malformed request: claim_amount is not a whole number");
						}
						string key = PlayerKey(iCall) + "|" + Today() + "|" + rewardType;
						// A daily freebie: one claim of each reward type a UTC day.
						if (claims.ContainsKey(key))
						{
							return Error("400", "rewards claimed");
						}
						claims[key] = amount;
						return new JsonObject { ["reward_type"] = rewardType, ["claim_amount"] = amount };
					}
				case "actions/request_support":
					Verb(iCall, "GET");
					return new JsonObject { ["support_code"] = PlayerKey(iCall) };
				case "advertising_id":
					{
						Verb(iCall, "POST");
						string key = PlayerKey(iCall);
						advertisingIDs[key] = Text(Body(iCall), "id");
						return new JsonObject { ["id"] = advertisingIDs[key] };
					}
				case "resources/unread_messages":
					Verb(iCall, "GET");
					return new JsonObject { ["unread_messages"] = new JsonArray(), ["unread_count"] = 0 };
				case "actions/iap_verify/ios":
				case "actions/iap_verify/android":
				case "actions/iap_verify/amazon":
					Verb(iCall, "POST");
					return new JsonObject
					{
						["verification_result"] = 0,
						["product_id"] = Text(Body(iCall), "product_id"),
						["log"] = "not verified",
					};
				default:
					throw new Fail("404", "no such resource: /" + iCall.Path);
				}
			}
			catch (Fail fail)
			{
				return Error(fail.code, fail.Message);
			}
			catch (Exception e)
			{
				return Error("500", e.Message);
			}
		}

		// The id is the one the player sent: the id its token stands for, else device_id (create) or deviceID.
		// The answer is the stored player, with its token.
		JsonObject SyncPlayer(Call iCall)
		{
			JsonObject body = Body(iCall);
			string token = Token(iCall);
			string id = null;
			if (token == null || !tokens.TryGetValue(token, out id))
			{
				id = (body["device_id"] ?? body["deviceID"])?.ToString();
			}
			if (string.IsNullOrEmpty(id))
			{
				throw new Fail("400", "malformed request: no device_id");
			}
			if (!players.TryGetValue(id, out JsonObject player))
			{
				player = new JsonObject();
				players[id] = player;
			}
			foreach (KeyValuePair<string, JsonNode> field in body)
			{
				player[field.Key] = field.Value?.DeepClone();
			}
			token = token ?? (string)player["token"] ?? Guid.NewGuid().ToString("N");
			player["token"] = token;
			tokens[token] = id;
			return (JsonObject)player.DeepClone();
		}

		static string Token(Call iCall)
		{
			string authorization = iCall.Headers.GetValueOrDefault("Authorization");
			if (authorization == null || !authorization.StartsWith("token ", StringComparison.Ordinal))
			{
				return null;
			}
			return authorization.Substring("token ".Length);
		}

		// The player a call is about: the id its token stands for, or the token itself when unknown here.
		string PlayerKey(Call iCall)
		{
			string token = Token(iCall);
			if (token == null)
			{
				throw new Fail("401", "no player token");
			}
			return tokens.TryGetValue(token, out string id) ? id : token;
		}

		static void Verb(Call iCall, params string[] iVerbs)
		{
			if (Array.IndexOf(iVerbs, iCall.Method) < 0)
			{
				throw new Fail("405", iCall.Method + " not allowed on /" + iCall.Path);
			}
		}

		static JsonObject Body(Call iCall)
		{
			try
			{
				if (JsonNode.Parse(iCall.Body) is JsonObject body)
				{
					return body;
				}
			}
			catch (Exception)
			{
			}
			throw new Fail("400", "malformed request: the body is not a JSON object");
		}

		static string Text(JsonObject iBody, string iKey)
		{
			JsonNode value = iBody[iKey];
			if (value == null || value.ToString().Length == 0)
			{
				throw new Fail("400", "malformed request: no " + iKey);
			}
			return value.ToString();
		}

		static string Today()
		{
			return DateTime.UtcNow.ToString("yyyy-MM-dd");
		}

		static bool IsOlder(string iVersion, string iLatest)
		{
			return Version.TryParse(iVersion.Contains('.') ? iVersion : iVersion + ".0", out Version version)
				&& Version.TryParse(iLatest.Contains('.') ? iLatest : iLatest + ".0", out Version latest)
				&& version < latest;
		}

		static JsonObject Error(string iCode, string iMessage)
		{
			return new JsonObject { ["_error"] = new JsonObject { ["http_code"] = iCode, ["message"] = iMessage } };
		}
	}
}

// Stand-in for the remote hosts the game talks to: its own server, Viber's API, Facebook's graph and the ad host.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>
/// Serves every request from the seed data in ServerData/, loaded once; sent scores and notification
/// confirmations change the loaded state.
/// </summary>
public class StubServer : IDisposable
{
	private const int _pageSize = 50;
	private const int _nearCount = 5;

	private readonly HttpListener listener = new HttpListener();
	private readonly Random random = new Random();
	private readonly byte[] png = BlankPng();

	private Dictionary<string, JsonObject> players = new Dictionary<string, JsonObject>();
	private List<JsonObject> scores = new List<JsonObject>();
	private List<JsonObject> notifications = new List<JsonObject>();
	private HashSet<string> confirmed = new HashSet<string>();
	private JsonObject ads;
	private JsonObject viberPeople;
	private Dictionary<string, JsonObject> viberAccounts = new Dictionary<string, JsonObject>();
	private List<JsonObject> facebookAccounts = new List<JsonObject>();
	private Dictionary<string, string> adHost = new Dictionary<string, string>();

	public static IDisposable Start(int port)
	{
		var server = new StubServer();
		server.Load(Path.Combine(AppContext.BaseDirectory, "ServerData"));
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		var thread = new Thread(server.Serve);
		thread.IsBackground = true;
		thread.Start();
		return server;
	}

	public void Dispose()
	{
		listener.Close();
	}

	private void Load(string folder)
	{
		foreach (JsonObject player in Read(folder, "players.json").AsArray())
			players[(string)player["id"]] = player;
		foreach (JsonObject score in Read(folder, "scores.json").AsArray())
			scores.Add(score);
		foreach (JsonObject notification in Read(folder, "notifications.json").AsArray())
			notifications.Add(notification);
		ads = Read(folder, "ads.json").AsObject();
		var viber = Read(folder, "viber.json");
		viberPeople = viber["people"].AsObject();
		foreach (JsonObject account in viber["accounts"].AsArray())
			viberAccounts[(string)account["token"]] = account;
		foreach (JsonObject account in Read(folder, "facebook.json").AsArray())
			facebookAccounts.Add(account);
		foreach (var file in Directory.GetFiles(Path.Combine(folder, "adhost"), "*.txt"))
			adHost[Path.GetFileNameWithoutExtension(file)] = File.ReadAllText(file).Trim();
	}

	private static JsonNode Read(string folder, string name)
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(folder, name)));
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Answer(context);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
			}
		}
	}

	private void Answer(HttpListenerContext context)
	{
		var request = context.Request;
		string path = request.Url.AbsolutePath;
		var query = request.QueryString;
		string body = string.Empty;
		if (request.HasEntityBody)
		{
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
		}
		string[] parts = path.Trim('/').Split('/');

		// Image URLs, including Facebook's /picture, get the PNG body directly, whereas the Graph
		// API answers /picture with a redirect to the image.
		if (path == "/")
			Send(context, 200, "text/plain", Encoding.UTF8.GetBytes("ok"));
		else if (path.StartsWith("/ads/get_image/") || path.EndsWith("/photo_download") || path.EndsWith("/picture"))
			Send(context, 200, "image/png", png);
		else if (path == "/scores")
			Json(context, Scores(query["level"], query["user"], query["ids"]));
		else if (path == "/scores/add")
			Json(context, AddScore(JsonNode.Parse(body).AsObject()));
		else if (path == "/scores/near")
			Json(context, NearScores(query["level"], query["user"]));
		else if (path == "/shadows/random")
			Json(context, RandomShadow(query["level"], query["user"]));
		else if (path.StartsWith("/shadows/"))
			Json(context, Shadow(parts[1]));
		else if (path == "/notifications")
			Json(context, Notifications(query["user"]));
		else if (path == "/notifications/confirm")
			Json(context, Confirm(JsonNode.Parse(body)));
		else if (path == "/ads/ids")
			Json(context, AdsIds(query["country"]));
		else if (path.StartsWith("/viberapi/1/"))
			Json(context, Viber(parts[2], JsonNode.Parse(body)));
		else if (path == "/v2.2/me")
			Json(context, FacebookMe(query["access_token"]));
		else if (path.StartsWith("/v2.2/") && path.EndsWith("/friends"))
			Json(context, FacebookFriends(parts[1]));
		else if (path.EndsWith(".txt"))
			Text(context, AdHostFile(parts));
		else
			Json(context, null);
	}

	private static void Json(HttpListenerContext context, JsonNode node)
	{
		if (node == null)
			Send(context, 404, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"not found\"}"));
		else
			Send(context, 200, "application/json", Encoding.UTF8.GetBytes(node.ToJsonString()));
	}

	private static void Text(HttpListenerContext context, string text)
	{
		if (text == null)
			Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
		else
			Send(context, 200, "text/plain", Encoding.UTF8.GetBytes(text));
	}

	private static void Send(HttpListenerContext context, int status, string type, byte[] data)
	{
		context.Response.StatusCode = status;
		context.Response.ContentType = type;
		context.Response.ContentLength64 = data.Length;
		context.Response.OutputStream.Write(data, 0, data.Length);
		context.Response.Close();
	}

	#region Game server

	/// <summary>
	/// A level's scores, fastest first.
	/// </summary>
	private List<JsonObject> Ranking(string level)
	{
		return scores.Where(s => (string)s["level_id"] == level)
			.OrderBy(s => (int)s["time"]).ThenByDescending(s => (int)s["points"]).ThenBy(s => (int)s["id"])
			.ToList();
	}

	/// <summary>
	/// A score as the game reads it: the player's name and record joined in, its world position
	/// counted from 0, the shadow only when asked.
	/// </summary>
	private JsonObject ScoreJson(JsonObject score, int position, bool withShadow)
	{
		JsonObject player;
		players.TryGetValue((string)score["user_id"], out player);
		var json = new JsonObject();
		json["id"] = (int)score["id"];
		json["position"] = position;
		json["user_id"] = (string)score["user_id"];
		json["user_name"] = player == null ? (string)score["user_id"] : (string)player["name"];
		json["level_id"] = (string)score["level_id"];
		json["time"] = (int)score["time"];
		json["points"] = (int)score["points"];
		json["character"] = score["character"] == null ? null : (string)score["character"];
		json["bike"] = (string)score["bike"];
		json["victories"] = player == null ? 0 : (int)player["victories"];
		json["defeats"] = player == null ? 0 : (int)player["defeats"];
		json["rate"] = player == null ? 0 : (int)player["rate"];
		if (withShadow)
			json["shadow"] = (string)score["shadow"];
		return json;
	}

	/// <summary>
	/// {"scores": [...], "position": the player's rank as shown (from 1), -1 when unranked}.
	/// </summary>
	private JsonObject ScoreList(List<JsonObject> ranking, IEnumerable<int> indexes, string user)
	{
		var list = new JsonArray();
		foreach (int i in indexes)
			list.Add(ScoreJson(ranking[i], i, false));
		var reply = new JsonObject();
		reply["scores"] = list;
		int rank = ranking.FindIndex(s => (string)s["user_id"] == user);
		reply["position"] = rank < 0 ? -1 : rank + 1;
		return reply;
	}

	/// <summary>
	/// The world top, or only the players among ids (a comma-separated list) when ids is given.
	/// </summary>
	private JsonObject Scores(string level, string user, string ids)
	{
		var ranking = Ranking(level);
		var indexes = Enumerable.Range(0, ranking.Count);
		if (ids == null)
		{
			indexes = indexes.Take(_pageSize);
		}
		else
		{
			var friends = ids.Split(',');
			indexes = indexes.Where(i => friends.Contains((string)ranking[i]["user_id"]));
		}
		return ScoreList(ranking, indexes, user);
	}

	/// <summary>
	/// The scores around the player's own; an unranked player sits below the last.
	/// </summary>
	private JsonObject NearScores(string level, string user)
	{
		var ranking = Ranking(level);
		int rank = ranking.FindIndex(s => (string)s["user_id"] == user);
		if (rank < 0)
			rank = ranking.Count;
		int first = Math.Max(0, rank - _nearCount);
		int last = Math.Min(ranking.Count - 1, rank + _nearCount);
		return ScoreList(ranking, Enumerable.Range(first, last - first + 1), user);
	}

	/// <summary>
	/// Body: a score as stored, without its id. It takes the place of the player's own on that level
	/// (and its id) when faster; the reply is the player's score as kept.
	/// </summary>
	private JsonObject AddScore(JsonObject score)
	{
		var own = scores.FirstOrDefault(s => (string)s["user_id"] == (string)score["user_id"] && (string)s["level_id"] == (string)score["level_id"]);
		if (own == null || (int)score["time"] < (int)own["time"])
		{
			score["id"] = own == null ? scores.Max(s => (int)s["id"]) + 1 : (int)own["id"];
			scores.Remove(own);
			scores.Add(score);
			own = score;
		}
		return ScoreJson(own, Ranking((string)own["level_id"]).IndexOf(own), false);
	}

	private JsonObject Shadow(string id)
	{
		foreach (var score in scores)
		{
			if (score["id"].ToString() == id)
				return ScoreJson(score, Ranking((string)score["level_id"]).IndexOf(score), true);
		}
		return null;
	}

	/// <summary>
	/// Another player's score on the level, with its shadow.
	/// </summary>
	private JsonObject RandomShadow(string level, string user)
	{
		var ranking = Ranking(level);
		var others = Enumerable.Range(0, ranking.Count).Where(i => (string)ranking[i]["user_id"] != user).ToList();
		if (others.Count == 0)
			return null;
		int pick = others[random.Next(others.Count)];
		return ScoreJson(ranking[pick], pick, true);
	}

	/// <summary>
	/// Those addressed to the player or to "*" (everyone) that the player has not confirmed; the
	/// opponent and level are those of the score.
	/// </summary>
	private JsonObject Notifications(string user)
	{
		var list = new JsonArray();
		foreach (var notification in notifications)
		{
			string to = (string)notification["to"];
			int id = (int)notification["id"];
			if ((to != "*" && to != user) || confirmed.Contains(user + "|" + id))
				continue;
			var score = scores.First(s => (int)s["id"] == (int)notification["score_id"]);
			JsonObject opponent;
			players.TryGetValue((string)score["user_id"], out opponent);
			var json = new JsonObject();
			json["id"] = id;
			json["opponent_id"] = (string)score["user_id"];
			json["opponent_name"] = opponent == null ? (string)score["user_id"] : (string)opponent["name"];
			json["level_id"] = (string)score["level_id"];
			json["score_id"] = (int)score["id"];
			json["kind"] = (int)notification["kind"];
			json["text"] = (string)notification["text"];
			list.Add(json);
		}
		var reply = new JsonObject();
		reply["notifications"] = list;
		return reply;
	}

	/// <summary>
	/// Body {"user": id, "ids": [...]}; those notifications are gone for that player.
	/// </summary>
	private JsonObject Confirm(JsonNode body)
	{
		string user = (string)body["user"];
		int count = 0;
		foreach (var id in body["ids"].AsArray())
		{
			if (confirmed.Add(user + "|" + (int)id))
				count++;
		}
		var reply = new JsonObject();
		reply["confirmed"] = count;
		return reply;
	}

	/// <summary>
	/// {"ads": [{"id": ...}]}: the country's ad boards, else the default ones.
	/// </summary>
	private JsonObject AdsIds(string country)
	{
		var ids = ads[country ?? string.Empty] ?? ads["default"];
		var list = new JsonArray();
		foreach (var id in ids.AsArray())
		{
			var item = new JsonObject();
			item["id"] = (string)id;
			list.Add(item);
		}
		var reply = new JsonObject();
		reply["ads"] = list;
		return reply;
	}

	#endregion

	#region Viber

	/// <summary>
	/// get_profile, get_contacts, send_message, on_active_user; status 1 for an unknown token, 12
	/// for a contact that cannot be invited.
	/// </summary>
	private JsonObject Viber(string method, JsonNode body)
	{
		var reply = new JsonObject();
		JsonObject account;
		if (!viberAccounts.TryGetValue((string)body["token"] ?? string.Empty, out account))
		{
			reply["status"] = 1;
			return reply;
		}
		string id = (string)account["id"];
		var contacts = account["contacts"].AsArray().Select(c => (string)c).ToList();

		reply["status"] = 0;
		if (method == "get_profile")
		{
			reply["Id"] = id;
			reply["Name"] = (string)viberPeople[id]["Name"];
			reply["Photo"] = (string)viberPeople[id]["Photo"];
		}
		else if (method == "get_contacts")
		{
			var book = new JsonObject();
			foreach (var contact in contacts)
			{
				var entry = new JsonObject();
				entry["Name"] = (string)viberPeople[contact]["Name"];
				entry["Photo"] = (string)viberPeople[contact]["Photo"];
				entry["Has"] = players.ContainsKey("V:" + contact);
				book[contact] = entry;
			}
			reply["AppAddressBook"] = book;
		}
		else if (method == "send_message")
		{
			string dest = (string)body["dest"];
			if (!contacts.Contains(dest) || viberPeople[dest]["Invitable"] != null && !(bool)viberPeople[dest]["Invitable"])
				reply["status"] = 12;
		}
		else if (method != "on_active_user")
		{
			return null;
		}
		return reply;
	}

	#endregion

	#region Facebook and the ad host

	private JsonObject FacebookMe(string token)
	{
		var account = facebookAccounts.FirstOrDefault(a => (string)a["token"] == token);
		// An unknown token gets a 404 here; the Graph API answers an invalid token with status 400
		// and an OAuthException error.
		if (account == null)
			return null;
		var reply = new JsonObject();
		reply["id"] = (string)account["id"];
		reply["name"] = (string)account["name"];
		return reply;
	}

	/// <summary>
	/// {"data": [{"id", "installed"}]}: installed when the friend is a player of the game.
	/// </summary>
	private JsonObject FacebookFriends(string id)
	{
		var account = facebookAccounts.FirstOrDefault(a => (string)a["id"] == id);
		if (account == null)
			return null;
		var list = new JsonArray();
		// Lists every friend, each marked installed or not; the Graph API's v2.2 friends edge
		// returns only friends who also use the app.
		foreach (var friend in account["friends"].AsArray())
		{
			var item = new JsonObject();
			item["id"] = (string)friend;
			item["installed"] = players.ContainsKey((string)friend);
			list.Add(item);
		}
		var reply = new JsonObject();
		reply["data"] = list;
		return reply;
	}

	/// <summary>
	/// The folder holding the file names the service: FREE_GAMES_LINKS/x.txt is free-games-links.txt.
	/// A file named after its own folder is the app's interstitial network list, inter-ads.txt.
	/// </summary>
	private string AdHostFile(string[] parts)
	{
		if (parts.Length < 2)
			return null;
		string folder = parts[parts.Length - 2];
		string key = folder + ".txt" == parts[parts.Length - 1] ? "inter-ads" : folder.ToLowerInvariant().Replace('_', '-');
		string text;
		return adHost.TryGetValue(key, out text) ? text : null;
	}

	#endregion

	#region Placeholder image

	/// <summary>
	/// A 4x4 light grey PNG.
	/// </summary>
	private static byte[] BlankPng()
	{
		const int size = 4;
		var raw = new MemoryStream();
		for (int y = 0; y < size; y++)
		{
			raw.WriteByte(0);
			for (int x = 0; x < size * 4; x++)
				raw.WriteByte((byte)(x % 4 == 3 ? 255 : 200));
		}
		var packed = new MemoryStream();
		using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
			raw.WriteTo(zlib);

		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		var header = new MemoryStream();
		WriteInt(header, size);
		WriteInt(header, size);
		header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
		WriteChunk(png, "IHDR", header.ToArray());
		WriteChunk(png, "IDAT", packed.ToArray());
		WriteChunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	private static void WriteChunk(Stream stream, string type, byte[] data)
	{
		var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		WriteInt(stream, data.Length);
		stream.Write(typed, 0, typed.Length);
		WriteInt(stream, (int)Crc(typed));
	}

	private static void WriteInt(Stream stream, int value)
	{
		stream.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
	}

	private static uint Crc(byte[] data)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in data)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		return ~crc;
	}

	#endregion
}

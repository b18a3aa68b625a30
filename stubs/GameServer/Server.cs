// Stand-in for the game's web server: a plain HTTP server on loopback (HttpListener) with one handler per path the
// game calls. It answers from the posted form and what it has stored, in the JSON shape the callers read. What the
// players posted is kept in a JSON file (the host's GAME_SERVER_DATA), loaded at the start and written when a request
// changed it; without a file (the tests) it is kept in memory only.
// A refused request answers 400 (the game's failure callback runs); an unknown path answers 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using LitJson;
using Row = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public partial class Server
	{
		const string Jewel = "/ForestLife_2Web/rest/", Custom = "/ForestLifeCustom2Web/rest/";

		readonly Dictionary<string, Func<Row, object>> routes;
		readonly Dictionary<string, Row> devices = new Dictionary<string, Row>();      // device id -> user status (several devices after a change)
		readonly Dictionary<string, string> changeCodes = new Dictionary<string, string>(); // resistered_id -> device change code
		readonly Dictionary<string, Row> crossUsers = new Dictionary<string, Row>();   // deviceId -> user of the cross-platform service
		readonly Dictionary<string, List<Row>> tables = new Dictionary<string, List<Row>>();
		readonly Random random = new Random(0);
		int lastUserId;
		HttpListener listener;
		readonly string storeFile;
		string stored;
		HashSet<string> content;	// the tables of the server's own content (the JSON files beside it), not written to the store

		/// <summary>The store file: the players, their change codes and the tables that requests filled.</summary>
		class Store
		{
			public Dictionary<string, Row> devices, crossUsers;
			public Dictionary<string, string> changeCodes;
			public Dictionary<string, List<Row>> tables;
			public int lastUserId;
		}

		/// <summary>The stages that players posted (GameServer/posting_stages.json beside the program), for the stage lists.</summary>
		public readonly List<PostedStage> postedStages;

		public class PostedStage
		{
			public int id, user_id, play_count, star1, star2, star3, good;
			public int days;	// days since it was posted
			public string user_name, stage_data;
		}

		/// <summary>Where it listens, e.g. http://127.0.0.1:18080 (the value for GAME_SERVER_URL).</summary>
		public string Url { get; private set; }

		/// <summary>A server whose players' data is kept in storeFile (null: in memory only, new at each start).</summary>
		public Server(string storeFile = null)
		{
			routes = new Dictionary<string, Func<Row, object>> {
				{ Jewel + "user/updateUserStatus", UpdateUserStatus },
				{ Jewel + "user/loadUserStatusJewel12d", LoadUserStatusJewel12 },
				{ Jewel + "device/loadChangeCode", LoadChangeCode },
				{ Jewel + "device/executeDeviceChange", ExecuteDeviceChange },
				{ Jewel + "history/insertUserItems", f => Insert("userItems", f) },
				{ Jewel + "history/insertUserAction", f => Insert("userAction", f) },
				{ Jewel + "user/requestPresentItem", f => Once("present", "present_id", f) },
				{ "/RewardApi/rest/user/submit_reward", f => Once("reward", "package_name", f) },
				{ Jewel + "facebook/insertFacebook", f => Upsert("facebook", "facebook_id", f) },
				{ Jewel + "facebook/updateFacebookUser", f => Upsert("facebook", "facebook_id", f) },
				{ Jewel + "user/losdPostingStageList", LoadPostingStageList },
				{ Jewel + "history/insertUserAction_2", f => Insert("userAction", f) },
				{ Custom + "user/register", Register },
				{ Custom + "user/login", UpdateCrossUser },
				{ Custom + "user/updateUserName", UpdateCrossUser },
				{ Custom + "history/insertCommonHistory", f => Insert("commonHistory", f) },
				{ Custom + "history/addStageHistoryPlay", f => Insert("stageHistoryPlay", f) },
				{ Custom + "history/updateStageHistoryContinue", f => Insert("stageHistoryContinue", f) },
				{ Custom + "history/updateUserDailyHistory", UpdateUserDailyHistory },
				{ Jewel + "user/loadGaccaList", LoadGaccaList },
			};
			AddFriendRoutes();
			AddEventAndVisitRoutes();
			AddAppRoutes();
			for (int i = 1; i <= 10; i++) routes[Custom + "user/updateInt" + i.ToString("00")] = UpdateCrossUser;
			postedStages = JsonMapper.ToObject<List<PostedStage>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "posting_stages.json")));
			// the home screen's start-up and saves (MainManager)
			routes[Jewel + "user/loadIncentiveFlgResource"] = LoadIncentiveFlgResource;
			routes[Jewel + "user/loadAdStatus"] = f => new Row { { "adList", Table("adStatus").ToArray() } };
			routes[Jewel + "history/insertUserLogin"] = f => Insert("userLogin", f);
			foreach (string state in new[] { "updateCatStatus3", "updateHouseStatus", "updateBowlStatus", "updateTrimStatus", "updateFroolStatus",
				"updateFoodStatus", "updateWallStatus", "updateWindowStatus", "updateMatStatus", "updateDangleStatus", "updateUserDecoration",
				"updateSliderStatus", "updateWheelStatus", "updateSwingStatus", "updateUserCollection", "updateUserDress" })
				routes[Jewel + "user/" + state] = f => Upsert(state, "device_id", f);
			// お知らせ: the notices the server holds (notices.json beside the program)
			string notices = Path.Combine(AppContext.BaseDirectory, "GameServer", "notices.json");
			if (File.Exists(notices))
				foreach (JsonData n in JsonMapper.ToObject(File.ReadAllText(notices)))
					Table("notices").Add(n.Keys.ToDictionary(k => k, k => n[k].IsInt ? (object)(int)n[k] : (string)n[k]));
			content = new HashSet<string>(tables.Keys);
			this.storeFile = storeFile;
			if (storeFile == null || !File.Exists(storeFile)) return;
			Store s = JsonMapper.ToObject<Store>(stored = File.ReadAllText(storeFile));
			lastUserId = s.lastUserId;
			foreach (KeyValuePair<string, List<Row>> t in s.tables) tables[t.Key] = t.Value;
			foreach (KeyValuePair<string, string> c in s.changeCodes) changeCodes[c.Key] = c.Value;
			foreach (KeyValuePair<string, Row> u in s.crossUsers) crossUsers[u.Key] = u.Value;
			// the devices of one player (after a device change) share one status again
			foreach (KeyValuePair<string, Row> d in s.devices)
				devices[d.Key] = devices.Values.FirstOrDefault(u => I(u, "user_id") == I(d.Value, "user_id")) ?? d.Value;
		}

		/// <summary>Writes the store file when what it holds has changed.</summary>
		void Save()
		{
			if (storeFile == null) return;
			string json = JsonMapper.ToJson(new Store { devices = devices, crossUsers = crossUsers, changeCodes = changeCodes, lastUserId = lastUserId,
				tables = tables.Where(t => !content.Contains(t.Key)).ToDictionary(t => t.Key, t => t.Value) });
			if (json == stored) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(storeFile)));
			File.WriteAllText(storeFile, stored = json);
		}

		/// <summary>Listens on 127.0.0.1:port; port 0 takes a free one.</summary>
		public void Start(int port)
		{
			if (port == 0) port = FreePort();
			Url = "http://127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			Task.Run(Serve);
		}

		/// <summary>Stops listening once the request being answered is done (and stored).</summary>
		public void Stop()
		{
			listener.Close();
			lock (routes) { }
		}

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>The rows a table holds (stageHistoryPlay, commonHistory, facebook...), for tests to read.</summary>
		public List<Row> Table(string name)
		{
			List<Row> rows;
			if (!tables.TryGetValue(name, out rows)) tables[name] = rows = new List<Row>();
			return rows;
		}

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				lock (routes) Answer(c);
			}
		}

		void Answer(HttpListenerContext c)
		{
			string body = new StreamReader(c.Request.InputStream).ReadToEnd();
			NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
			q.Add(HttpUtility.ParseQueryString(body));
			Row form = q.AllKeys.Where(k => k != null).ToDictionary(k => k, k => (object)q[k]);
			Func<Row, object> handler;
			object answer = null;
			c.Response.StatusCode = 404;
			if (routes.TryGetValue(c.Request.Url.AbsolutePath, out handler))
			{
				try { answer = handler(form); c.Response.StatusCode = answer != null ? 200 : 400; Save(); }
				catch (Exception e) { c.Response.StatusCode = 500; Console.Error.WriteLine("GameServer " + c.Request.Url.AbsolutePath + ": " + e.Message); }
			}
			byte[] bytes = Encoding.UTF8.GetBytes(JsonMapper.ToJson(answer ?? new Row { { "status", false } }));
			c.Response.ContentType = "application/json; charset=utf-8";
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}

		static string S(Row r, string key)
		{
			object v;
			return r.TryGetValue(key, out v) ? v as string : null;
		}

		static void Copy(Row from, Row to)
		{
			foreach (KeyValuePair<string, object> kv in from) to[kv.Key] = kv.Value;
		}

		object Insert(string table, Row f)
		{
			Table(table).Add(f);
			return new Row { { "status", true }, { "id", Table(table).Count } };
		}

		/// <summary>Once per device and key (a present, an app's reward): a second request is refused.</summary>
		object Once(string table, string key, Row f)
		{
			if (Table(table).Any(r => S(r, "device_id") == S(f, "device_id") && S(r, key) == S(f, key))) return null;
			return Insert(table, f);
		}

		object Upsert(string table, string key, Row f)
		{
			Row row = Table(table).LastOrDefault(r => S(r, key) == S(f, key));
			if (row == null) Table(table).Add(f);
			else Copy(f, row);
			return new Row { { "status", true } };
		}

		/// <summary>The active notices of the display type asked for.</summary>
		object LoadIncentiveFlgResource(Row f)
		{
			return new Row { { "incentive_list", Table("notices").Where(n => n["dispType"].ToString() == S(f, "disp_type")).ToArray() } };
		}

		// ---- user status (src/Service.cs) ----

		Row UserOf(Row f)
		{
			Row u;
			devices.TryGetValue(S(f, "device_id") ?? "", out u);
			return u;
		}

		static Row Status(Row u, bool first)
		{
			return new Row(u) { { "isFirst", first ? 1 : 0 }, { "status", true }, { "eof", true } };
		}

		object UpdateUserStatus(Row f)
		{
			Row u = UserOf(f);
			bool first = u == null;
			if (first)
			{
				int id = ++lastUserId;
				u = devices[S(f, "device_id")] = new Row { { "user_id", id }, { "deviceId", S(f, "device_id") }, { "resistered_id", (10000000 + id).ToString() }, { "delete_flg", 0 } };
			}
			if (f.ContainsKey("delete_flg")) u["delete_flg"] = int.Parse(S(f, "delete_flg"));
			// after a device change the account is kept until the new device has loaded it (delete_flg back to 0)
			else if ((int)u["delete_flg"] == 0) Copy(f, u);
			return Status(u, first);
		}

		object LoadUserStatusJewel12(Row f)
		{
			Row u = UserOf(f);
			if (u == null) return new Row { { "status", false } };
			Row status = new Row {
				{ "status", true }, { "eof", true },
				{ "userAchieve", S(u, "user_achieve") }, { "userEvent", S(u, "user_event") },
				{ "userDifficult", S(u, "user_difficult") }, { "userItems", S(u, "user_items") },
			};
			// the pets (name_st01.._st07_no_useFlag_st08, joined by &), as updateCatStatus3 posted them
			Row cats = Posted("updateCatStatus3", u);
			if (cats != null)
				status["userCats"] = S(cats, "cat_state").Split('&', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('_')).Select(c => new Row {
					{ "name", c[0] }, { "st01", int.Parse(c[1]) }, { "st02", int.Parse(c[2]) }, { "st03", int.Parse(c[3]) }, { "st04", int.Parse(c[4]) },
					{ "st05", int.Parse(c[5]) }, { "st06", int.Parse(c[6]) }, { "st07", int.Parse(c[7]) }, { "no", int.Parse(c[8]) },
					{ "useFlag", int.Parse(c[9]) }, { "st08", int.Parse(c[10]) } }).ToList();
			// the furniture: each item's use flag (h1_1, h2_1...) and the placed one's x, y, f
			foreach (KeyValuePair<string, string> k in FurnitureStates)
			{
				Row r = Posted(k.Key, u);
				if (r == null) continue;
				status[k.Value + "1Array"] = Enumerable.Range(1, 99).TakeWhile(i => r.ContainsKey(k.Value + i + "_1")).Select(i => I(r, k.Value + i + "_1")).ToList();
				foreach (string p in new[] { "x", "y", "f" })
					if (r.ContainsKey(p)) status[k.Value + "1" + p] = I(r, p);
			}
			Row decos = Posted("updateUserDecoration", u), collection = Posted("updateUserCollection", u), dress = Posted("updateUserDress", u);
			if (decos != null)
				status["userDecos"] = (S(decos, "deco_state") ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries).Select(Ints).Select(d => new Row {
					{ "userId", I(u, "user_id") }, { "itemId", d[0] }, { "useFlag", d[1] }, { "x", d[2] }, { "y", d[3] }, { "f", d[4] } }).ToList();
			if (collection != null) status["co1Array"] = Ints(S(collection, "coll_state"));
			if (dress != null) status["dress"] = new Row { { "h", S(dress, "h") }, { "c", S(dress, "c") }, { "f", S(dress, "f") } };
			return status;
		}

		// the furniture saves and the prefix of their values (BuyDiamondWindow.GetItemPost)
		static readonly Dictionary<string, string> FurnitureStates = new Dictionary<string, string> {
			{ "updateHouseStatus", "h" }, { "updateBowlStatus", "b" }, { "updateTrimStatus", "t" }, { "updateFroolStatus", "f" },
			{ "updateFoodStatus", "fd" }, { "updateWallStatus", "w" }, { "updateWindowStatus", "wd" }, { "updateMatStatus", "m" },
			{ "updateDangleStatus", "d" }, { "updateSliderStatus", "s" }, { "updateWheelStatus", "wh" }, { "updateSwingStatus", "sw" },
		};

		/// <summary>What the player (any of their devices) last posted to a user/update... path.</summary>
		Row Posted(string state, Row u)
		{
			return Table(state).LastOrDefault(r => UserOf(r) == u);
		}

		object LoadChangeCode(Row f)
		{
			Row u = UserOf(f);
			if (u == null) return null;
			string code = random.Next(10000000, 100000000).ToString();
			changeCodes[S(u, "resistered_id")] = code;
			return new Row { { "status", true }, { "change_code", code }, { "resistered_id", S(u, "resistered_id") } };
		}

		object ExecuteDeviceChange(Row f)
		{
			string id = S(f, "invitation_code") ?? "", code;
			if (!changeCodes.TryGetValue(id, out code) || code != S(f, "change_code")) return null;
			changeCodes.Remove(id);
			Row u = devices.Values.First(r => S(r, "resistered_id") == id);
			devices[S(f, "device_id")] = u;
			u["delete_flg"] = 1;
			return Status(u, false);
		}

		// ---- users of the cross-platform service (src/Cross/WebService/Service.cs) ----

		object Register(Row f)
		{
			Row u;
			string id = S(f, "deviceId") ?? "";
			if (!crossUsers.TryGetValue(id, out u))
			{
				u = crossUsers[id] = f;
				u["resisteredId"] = (10000000 + crossUsers.Count).ToString();
			}
			return u;
		}

		/// <summary>login, updateUserName and updateInt01-10: the posted values are kept on the registered user.</summary>
		object UpdateCrossUser(Row f)
		{
			Row u;
			if (!crossUsers.TryGetValue(S(f, "deviceId") ?? "", out u)) return null;
			Copy(f, u);
			return u;
		}

		// ---- collection roulette (src/CollectionRoulette.cs, src/GachaTest.cs) ----

		/// <summary>The roulette table the server holds (rows of gacca_id, piece_id, weight, piece_weight, name, e_cat, e_id, e_vol):
		/// gacca 1 is bought with coins, its piece 0 row giving the price; gacca 2 is the free one after a share;
		/// a negative piece is the miss that stands in for a piece of its own roulette whose collection items are all owned.</summary>
		static readonly object[][] Gacca = {
			new object[] { 1, 0, 300, -1, "price", 1, -1, -1 },
			new object[] { 1, 1, 15, 60, "collection", 73, 1, 1 }, new object[] { 1, 1, 15, 40, "collection", 73, 2, 1 },
			new object[] { 1, 2, 40, -1, "coin", 1, -1, 150 },
			new object[] { 1, 3, 10, 50, "collection", 73, 3, 1 }, new object[] { 1, 3, 10, 50, "collection", 73, 4, 1 },
			new object[] { 1, 4, 20, -1, "heart", 5, -1, 3 },
			new object[] { 1, 5, 5, 50, "collection", 73, 5, 1 }, new object[] { 1, 5, 5, 50, "collection", 73, 6, 1 },
			new object[] { 1, 6, 10, -1, "nut", 21, -1, 1 },
			new object[] { 1, -1, 15, -1, "nut", 21, -1, 1 }, new object[] { 1, -3, 10, -1, "nut", 21, -1, 1 }, new object[] { 1, -5, 5, -1, "nut", 21, -1, 2 },
			new object[] { 2, 1, 50, -1, "coin", 1, -1, 100 },
			new object[] { 2, 3, 30, 50, "collection", 73, 7, 1 }, new object[] { 2, 3, 30, 50, "collection", 73, 8, 1 },
			new object[] { 2, 5, 20, -1, "heart", 5, -1, 1 },
		};

		object LoadGaccaList(Row f)
		{
			if (string.IsNullOrEmpty(S(f, "device_id"))) return null;
			List<Row> rows = Table("gacca");
			if (rows.Count == 0)
				foreach (object[] g in Gacca)
					rows.Add(new Row { { "id", rows.Count }, { "gacca_id", g[0] }, { "piece_id", g[1] }, { "weight", g[2] }, { "piece_weight", g[3] },
						{ "name", g[4] }, { "e_cat", g[5] }, { "e_id", g[6] }, { "e_vol", g[7] } });
			return new Row { { "status", true }, { "gacca_list", rows } };
		}

		object UpdateUserDailyHistory(Row f)
		{
			if (!crossUsers.ContainsKey(S(f, "deviceId") ?? "")) return null;
			f["date"] = DateTime.Now.ToString("yyyy-MM-dd");
			if (!Table("userDailyHistory").Any(r => S(r, "deviceId") == S(f, "deviceId") && S(r, "date") == S(f, "date"))) Table("userDailyHistory").Add(f);
			return new Row { { "status", true }, { "days", Table("userDailyHistory").Count(r => S(r, "deviceId") == S(f, "deviceId")) } };
		}

		// ---- players' stages (src/UserStageManager.cs) ----

		const int StagePage = 10;

		/// <summary>A page of posted stages: list 0 at random, 1 the most liked, 2 the hardest (fewest stars a play); is_weekly keeps this week's.</summary>
		object LoadPostingStageList(Row f)
		{
			IEnumerable<PostedStage> stages = postedStages.Where(s => S(f, "is_weekly") != "1" || s.days < 7);
			switch (S(f, "list_id"))
			{
			case "1": stages = stages.OrderByDescending(s => s.good); break;
			case "2": stages = stages.OrderBy(s => (s.star1 + s.star2 + s.star3) / (float)Math.Max(1, s.play_count)); break;
			default: stages = stages.OrderBy(s => random.Next()); break;
			}
			return new Row { { "status", true }, { "stageList", stages.Take(StagePage).ToList() } };
		}
	}
}

// Stand-in for the game's web server: a plain HTTP server on loopback (HttpListener) with one handler per path the
// game calls. It answers from the posted form and what it has stored in memory, in the JSON shape the callers read.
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

		/// <summary>Where it listens, e.g. http://127.0.0.1:18080 (the value for GAME_SERVER_URL).</summary>
		public string Url { get; private set; }

		public Server()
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
				{ Custom + "user/register", Register },
				{ Custom + "user/login", UpdateCrossUser },
				{ Custom + "user/updateUserName", UpdateCrossUser },
				{ Custom + "history/insertCommonHistory", f => Insert("commonHistory", f) },
				{ Custom + "history/addStageHistoryPlay", f => Insert("stageHistoryPlay", f) },
				{ Custom + "history/updateStageHistoryContinue", f => Insert("stageHistoryContinue", f) },
				{ Custom + "history/updateUserDailyHistory", UpdateUserDailyHistory },
			};
			AddFriendRoutes();
			for (int i = 1; i <= 10; i++) routes[Custom + "user/updateInt" + i.ToString("00")] = UpdateCrossUser;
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

		public void Stop()
		{
			listener.Close();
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
				Answer(c);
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
				try { answer = handler(form); c.Response.StatusCode = answer != null ? 200 : 400; }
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
			return new Row {
				{ "status", true }, { "eof", true },
				{ "userAchieve", S(u, "user_achieve") }, { "userEvent", S(u, "user_event") },
				{ "userDifficult", S(u, "user_difficult") }, { "userItems", S(u, "user_items") },
			};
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

		object UpdateUserDailyHistory(Row f)
		{
			if (!crossUsers.ContainsKey(S(f, "deviceId") ?? "")) return null;
			f["date"] = DateTime.Now.ToString("yyyy-MM-dd");
			if (!Table("userDailyHistory").Any(r => S(r, "deviceId") == S(f, "deviceId") && S(r, "date") == S(f, "date"))) Table("userDailyHistory").Add(f);
			return new Row { { "status", true }, { "days", Table("userDailyHistory").Count(r => S(r, "deviceId") == S(f, "deviceId")) } };
		}
	}
}

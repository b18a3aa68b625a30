// Stand-in for the game's web server, continued: the event (current event, scores, ranking, rewards) and the visits
// (the players' homes). The events and their rewards are the server's stored data, read from events.json beside the
// program (tests may add their own rows to the "event" and "eventReward" tables); scores, homes and the rewards
// given are kept from what the players post.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using Row = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public partial class Server
	{
		const string Battle = Jewel + "battle/", Friend = Jewel + "friend/";
		// the parts of a home, as updateUserOuchiInfo posts them; the placed ones come as id_x_y, the others as ids
		static readonly string[] HomeParts = { "bowl", "curtain", "dangle", "floor", "food", "house", "mat", "toy", "trimmer", "wall", "window", "decoration", "slider", "wheel", "swing" };
		static readonly string[] Placed = { "bowl", "dangle", "house", "mat", "trimmer", "decoration", "slider", "wheel", "swing" };
		string marketURL, marketURLiOS;

		void AddEventAndVisitRoutes()
		{
			routes[Battle + "LoadCurrentEvent"] = LoadCurrentEvent;
			routes[Battle + "insertEventUserScore"] = InsertEventUserScore;
			routes[Battle + "LoadEventUserRank"] = LoadEventUserRank;
			routes[Battle + "LoadEventRewards"] = LoadEventRewards;
			routes[Friend + "updateUserOuchiInfo"] = f => Upsert("ouchi", "device_id", f);
			routes[Friend + "loadOuchiUserList"] = LoadOuchiUserList;
			routes[Friend + "loadUserOuchiInfo"] = LoadUserOuchiInfo;
			JsonData data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "events.json")));
			marketURL = (string)data["marketURL"];
			marketURLiOS = (string)data["marketURLiOS"];
			foreach (JsonData e in data["events"]) Table("event").Add(ToRow(e));
			foreach (JsonData r in data["rewards"]) Table("eventReward").Add(ToRow(r));
		}

		static Row ToRow(JsonData d)
		{
			return d.Keys.ToDictionary(k => k, k => d[k].IsInt ? (object)(int)d[k] : (string)d[k]);
		}

		static int I(Row r, string key)
		{
			object v;
			return r.TryGetValue(key, out v) && v != null && v as string != "" ? Convert.ToInt32(v) : 0;
		}

		static DateTime At(Row r, string key)
		{
			return DateTime.Parse(S(r, key), CultureInfo.InvariantCulture);
		}

		static int[] Ints(string s)
		{
			return (s ?? "").Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		}

		// ---- the event (EventRankingManager) ----

		/// <summary>The event shown now: active, between its start and end (its play period, ttl, lies inside).</summary>
		Row CurrentEvent()
		{
			DateTime now = DateTime.Now;
			return Table("event").LastOrDefault(e => I(e, "activeFlag") >= 1 && At(e, "eventStartDatetime") <= now && now <= At(e, "eventEndDatetime"));
		}

		Row Score(string deviceId, int eventId)
		{
			return Table("eventScore").LastOrDefault(r => S(r, "device_id") == deviceId && I(r, "event_id") == eventId);
		}

		/// <summary>The scores of an event, best first (the earlier of two equal scores first).</summary>
		List<Row> Ranking(int eventId, string value)
		{
			return Table("eventScore").Where(r => I(r, "event_id") == eventId && I(r, value) > 0)
				.OrderByDescending(r => I(r, value)).ThenBy(r => S(r, "login_datetime")).ToList();
		}

		object LoadCurrentEvent(Row f)
		{
			Row answer = new Row { { "status", true }, { "marketURL", marketURL }, { "marketURLiOS", marketURLiOS } };
			Row e = CurrentEvent();
			if (e == null) return answer;
			Row score = Score(S(f, "device_id"), I(e, "eventId"));
			DateTime now = DateTime.Now;
			answer["EventInfoBean"] = e;
			answer["eventUserValue01"] = score == null ? 0 : I(score, "user_value01");
			answer["isTtlStart"] = At(e, "ttlStartDatetime") <= now && now <= At(e, "ttlEndDatetime") ? 1 : 0;
			return answer;
		}

		/// <summary>The player's score in the current event: the values posted replace the ones before.</summary>
		object InsertEventUserScore(Row f)
		{
			Row e = CurrentEvent();
			if (e == null) return null;
			f["event_id"] = I(e, "eventId");
			Table("eventScore").Remove(Score(S(f, "device_id"), I(e, "eventId")));
			Table("eventScore").Add(f);
			return new Row { { "status", true } };
		}

		object LoadEventUserRank(Row f)
		{
			string value = "user_value0" + (S(f, "type_id") ?? "1");
			List<Row> list = new List<Row>();
			foreach (Row r in Ranking(I(f, "event_id"), value))
			{
				Row u;
				devices.TryGetValue(S(r, "device_id") ?? "", out u);
				list.Add(new Row {
					{ "deviceId", S(r, "device_id") }, { "userRank", list.Count + 1 }, { "userValue", I(r, value) },
					{ "userName", S(u ?? r, "user_name") ?? "" }, { "countryCode", S(u ?? r, "country_code") ?? "" },
					{ "updateDatetime", S(r, "login_datetime") ?? "" },
				});
			}
			// 圏外なら順位 0、名前だけ
			Row self = list.FirstOrDefault(r => S(r, "deviceId") == S(f, "device_id"))
				?? new Row { { "deviceId", null }, { "userRank", 0 }, { "userValue", 0 }, { "userName", S(UserOf(f) ?? f, "user_name") ?? "" } };
			return new Row { { "status", true }, { "SelfUserRankDto", self }, { "EventUserRankDtoList", list } };
		}

		/// <summary>
		/// The rewards of an event. Once its play period has ended, the reward whose places hold the player's rank is
		/// theirs (rankingStatus01 1) and goes once into their present box; the others are not (-1).
		/// </summary>
		object LoadEventRewards(Row f)
		{
			int id = I(f, "event_id");
			string device = S(f, "device_id");
			Row e = Table("event").LastOrDefault(r => I(r, "eventId") == id);
			List<Row> rewards = Table("eventReward").Where(r => I(r, "eventId") == id).Select(r => new Row(r) { ["eventId"] = id.ToString() }).ToList();
			if (e != null && I(e, "rankingType02") != 1 && DateTime.Now > At(e, "ttlEndDatetime"))
			{
				int place = Ranking(id, "user_value01").FindIndex(r => S(r, "device_id") == device) + 1;
				foreach (Row r in rewards)
				{
					bool mine = place > 0 && I(r, "ptNeededStart") <= place && place <= I(r, "ptNeededEnd");
					r["rankingStatus01"] = mine ? 1 : -1;
					if (mine && !Table("present").Any(p => S(p, "device_id") == device && I(p, "event_id") == id))
						Table("present").Add(new Row {
							{ "id", Table("present").Count + 1 }, { "device_id", device }, { "event_id", id },
							{ "present_type", I(r, "presentCatId") }, { "element_id", I(r, "presentId") }, { "element_volume", I(r, "presentVolume") },
						});
				}
			}
			return new Row { { "status", true }, { "EventRewardBeanList", rewards } };
		}

		// ---- the players' homes (VisitManager, MainManager.UpdateUserOuchiInfo) ----

		Row UserOfHome(Row home)
		{
			Row u;
			devices.TryGetValue(S(home, "device_id") ?? "", out u);
			return u;
		}

		/// <summary>The other players who have sent their home, with their first pet and their bed.</summary>
		object LoadOuchiUserList(Row f)
		{
			List<Row> users = new List<Row>();
			foreach (Row h in Table("ouchi"))
			{
				Row u = UserOfHome(h);
				if (u == null || S(h, "device_id") == S(f, "device_id")) continue;
				users.Add(new Row {
					{ "userId", I(u, "user_id") }, { "userName", S(u, "user_name") ?? "" },
					{ "catId", Ints(S(h, "cats")).FirstOrDefault() }, { "bedId", Ints(S(h, "house")).FirstOrDefault() },
				});
			}
			return new Row { { "status", true }, { "userList", users } };
		}

		/// <summary>A player's home as they sent it: their pets (id, scale in percent) and their furniture (id, x, y).</summary>
		object LoadUserOuchiInfo(Row f)
		{
			Row h = Table("ouchi").LastOrDefault(r => UserOfHome(r) != null && I(UserOfHome(r), "user_id") == I(f, "ouchi_user_id"));
			if (h == null) return null;
			int[] cats = Ints(S(h, "cats"));
			Row home = new Row { { "status", true } };
			home["cats"] = Enumerable.Range(0, cats.Length / 2).Where(i => cats[i * 2] > 0).Select(i => new Row { { "id", cats[i * 2] }, { "s", cats[i * 2 + 1] } }).ToList();
			foreach (string part in HomeParts)
			{
				int[] v = Ints(S(h, part));
				int n = Placed.Contains(part) ? 3 : 1;
				List<Row> items = Enumerable.Range(0, v.Length / n)
					.Select(i => new Row { { "id", v[i * n] }, { "x", n == 3 ? v[i * n + 1] : -9999 }, { "y", n == 3 ? v[i * n + 2] : -9999 } }).ToList();
				home[part] = part == "decoration" ? (object)items : items.FirstOrDefault();
			}
			return home;
		}
	}
}

// Stand-in for the game's web server, continued: invite codes and the rewards for them, the Facebook invites of
// Cross/FacebookService, the LINE sends of Cross/LineService and the players' share actions (insertUserAction).
using System;
using System.Collections.Generic;
using System.Linq;
using Row = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public partial class Server
	{
		const string GameWeb = "/GameWeb/rest/";

		// The invite rewards the server holds: a reward is reached at invite_needed_num friends
		// (present_cat_id is BuyDiamondWindow.Category: 42 bed, 41 animal, 73 collection item).
		static readonly Row[] InviteRewards = {
			new Row { { "id", 1 }, { "invite_needed_num", 1 }, { "present_cat_id", 42 }, { "present_id", 2 }, { "present_volume", 1 }, { "description", "ベッド" }, { "description_en", "Bed" } },
			new Row { { "id", 2 }, { "invite_needed_num", 3 }, { "present_cat_id", 41 }, { "present_id", 2 }, { "present_volume", 1 }, { "description", "どうぶつ" }, { "description_en", "Animal" } },
			new Row { { "id", 3 }, { "invite_needed_num", 5 }, { "present_cat_id", 73 }, { "present_id", 5 }, { "present_volume", 3 }, { "description", "コレクション" }, { "description_en", "Collection" } },
		};

		void AddFriendRoutes()
		{
			routes[Jewel + "user/loadInviteRewardList"] = LoadInviteRewardList;
			routes[Jewel + "user/submitInviteCode"] = SubmitInviteCode;
			routes[Jewel + "history/insertUserAction"] = f => Insert("userAction", f);
			routes[GameWeb + "facebook/login"] = FacebookLogin;
			routes[GameWeb + "facebook/loadCanInvite"] = LoadCanInvite;
			routes[GameWeb + "facebook/invite"] = FacebookInvite;
			routes[GameWeb + "line/sendMessage"] = LineSendMessage;
		}

		/// <summary>The rewards, and how many players have entered this player's serial code (none before the player is known).</summary>
		object LoadInviteRewardList(Row f)
		{
			Row u = UserOf(f);
			int invited = u == null ? 0 : Table("inviteCode").Count(r => S(r, "invite_code") == S(u, "resistered_id"));
			return new Row { { "invite_num", invited }, { "reward_list", InviteRewards } };
		}

		/// <summary>error_code 0 when another player's serial code is entered (kept); 1 the player's own, 2 nobody's,
		/// 3 this player has entered one already, 4 not a code at all.</summary>
		object SubmitInviteCode(Row f)
		{
			Row u = UserOf(f);
			if (u == null) return null;
			string code = S(f, "invite_code") ?? "";
			int error = 0;
			if (code.Length == 0 || !code.All(char.IsDigit)) error = 4;
			else if (code == S(u, "resistered_id")) error = 1;
			else if (!devices.Values.Any(r => S(r, "resistered_id") == code)) error = 2;
			else if (Table("inviteCode").Any(r => UserOf(r) == u)) error = 3;
			else Table("inviteCode").Add(f);
			return new Row { { "error_code", error } };
		}

		object FacebookLogin(Row f)
		{
			Upsert("facebookLogin", "device_id", f);
			return new Row { { "generateId", S(f, "device_id") }, { "userFacebookId", S(f, "user_facebook_id") } };
		}

		/// <summary>The friends of the list (ids joined with "_") that this player has not invited with this type
		/// within time_limit minutes (without a limit: ever).</summary>
		object LoadCanInvite(Row f)
		{
			return new Row { { "list", FacebookIds(f).Where(id => !Invited(f, id)).Select(id => new Row { { "facebookId", id } }).ToList() } };
		}

		/// <summary>One invite kept for each friend of the list.</summary>
		object FacebookInvite(Row f)
		{
			foreach (string id in FacebookIds(f))
				Table("facebookInvite").Add(new Row(f) { ["receive_facebook_id"] = id, ["time"] = DateTime.UtcNow.ToString("o") });
			return new Row { { "status", true } };
		}

		static string[] FacebookIds(Row f)
		{
			return (S(f, "receive_facebook_id") ?? "").Split('_', StringSplitOptions.RemoveEmptyEntries);
		}

		bool Invited(Row f, string id)
		{
			string limit = S(f, "time_limit");
			DateTime since = string.IsNullOrEmpty(limit) ? DateTime.MinValue : DateTime.UtcNow.AddMinutes(-int.Parse(limit));
			return Table("facebookInvite").Any(r => S(r, "device_id") == S(f, "device_id") && S(r, "type") == S(f, "type")
				&& S(r, "receive_facebook_id") == id && DateTime.Parse(S(r, "time"), null, System.Globalization.DateTimeStyles.RoundtripKind) > since);
		}

		/// <summary>How many times this player has sent this type through LINE today, this send included.</summary>
		object LineSendMessage(Row f)
		{
			f["date"] = DateTime.Now.ToString("yyyy-MM-dd");
			Table("lineMessage").Add(f);
			return new Row { { "count", Table("lineMessage").Count(r => S(r, "device_id") == S(f, "device_id") && S(r, "type") == S(f, "type") && S(r, "date") == S(f, "date")) } };
		}
	}
}

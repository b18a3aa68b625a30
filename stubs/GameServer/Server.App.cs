// Stand-in for the game's web server, continued: the app-wide ad settings that MainManager loads at the start: the
// install-referrer ad campaigns (the referrer types whose installs are shown the referrer ad) and the ad status list
// (loadAdStatus, Server.cs: each ad's appearance and odds, ad_status.json beside the program).
using System;
using System.IO;
using System.Linq;
using LitJson;
using Row = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public partial class Server
	{
		void AddAppRoutes()
		{
			foreach (int type in new[] { 1, 2 }) Table("adReferrerType").Add(new Row { { "referrerType", type } });
			routes[Jewel + "referrer/loadAdReferrerType"] = f => string.IsNullOrEmpty(S(f, "device_id")) ? null
				: new Row { { "referrerTypeList", Table("adReferrerType").ToArray() } };
			foreach (JsonData a in JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "ad_status.json"))))
				Table("adStatus").Add(ToRow(a));
		}
	}
}

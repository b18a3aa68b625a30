// Stand-in for the Facebook SDK's FB: sign-in, the Graph API calls the game makes, app requests and feed posts,
// answered from the identity and friend list in facebook.json (beside the program, or the file named by the
// setting GAME_FACEBOOK_FILE). As with the SDK, each answer comes back on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Facebook;
using LitJson;
using UnityEngine;

public static class FB
{
	// facebook.json
	class Person
	{
		public string id;
		public string first_name;
		public string name;
		public int score;
	}

	class Account
	{
		public Person me;
		public Person[] friends;
	}

	// Runs the answers on the next frame.
	class Answers : MonoBehaviour
	{
		internal readonly Queue<Action> pending = new Queue<Action>();

		void Update()
		{
			while (pending.Count > 0)
				pending.Dequeue()();
		}
	}

	static Account account;
	static string accountFile;
	static Answers answers;
	static int sent;

	static Account Data
	{
		get
		{
			// read again when the setting names another file
			string file = Settings.Get("GAME_FACEBOOK_FILE", Path.Combine(AppContext.BaseDirectory, "Facebook", "facebook.json"));
			if (account == null || file != accountFile)
			{
				account = JsonMapper.ToObject<Account>(File.ReadAllText(file));
				accountFile = file;
			}
			return account;
		}
	}

	public static bool IsLoggedIn { get; private set; }

	public static string UserId { get { return IsLoggedIn ? Data.me.id : string.Empty; } }

	/// <summary>
	/// onHideUnity is never called in this stub, and init finishes on the next frame without any
	/// SDK setup.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, Action<bool> onHideUnity)
	{
		Debug.Log("FB.Init: " + Data.me.id);
		Later(() => onInitComplete());
	}

	/// <summary>
	/// Unlike the SDK, no sign-in dialog opens: the scope is only logged, and on the next frame the
	/// player is signed in as me from facebook.json with a random token.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("FB.Login: " + scope);
		JsonData r = new JsonData();
		r["is_logged_in"] = true;
		r["user_id"] = Data.me.id;
		r["access_token"] = Guid.NewGuid().ToString("N");
		r["access_token_expires_at"] = DateTime.UtcNow.AddDays(60).ToString("yyyy-MM-ddTHH:mm:ssZ");
		Later(() =>
		{
			IsLoggedIn = true;
			if (callback != null)
				callback(new FBResult(r.ToJson(), null, null));
		});
	}

	public static void Logout()
	{
		Debug.Log("FB.Logout");
		IsLoggedIn = false;
	}

	/// <summary>
	/// Only the Graph paths that Graph handles are answered; any other query gives an error result
	/// instead of reaching Facebook.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
	{
		Debug.Log("FB.API: " + method + " " + query);
		FBResult result = IsLoggedIn ? Graph(query, method, formData) : new FBResult(null, "An active access token must be used.", null);
		Later(() => { if (callback != null) callback(result); });
	}

	public static void AppRequest(string message, string[] to, object filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Debug.Log("FB.AppRequest: " + title + " / " + message + " to " + (to == null ? "(picker)" : string.Join(",", to)));
		// The picker of the real dialog is not here: with no list, every friend is chosen.
		string[] ids = (to ?? Data.friends.Select(f => f.id).ToArray())
			.Where(id => Data.friends.Any(f => f.id == id)).Take(maxRecipients ?? int.MaxValue).ToArray();
		FBResult result;
		if (!IsLoggedIn || ids.Length == 0)
		{
			result = new FBResult(null, IsLoggedIn ? "No friend to send the request to." : "An active access token must be used.", null);
		}
		else
		{
			JsonData r = new JsonData();
			r["request"] = (++sent).ToString();
			r["to"] = List(ids.Select(id => new JsonData(id)));
			result = new FBResult(r.ToJson(), null, null);
		}
		Later(() => { if (callback != null) callback(result); });
	}

	/// <summary>
	/// Unlike the SDK, no share dialog opens: when signed in, the post always succeeds with the id
	/// of me, an underscore and a counter.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, object properties, FacebookDelegate callback)
	{
		Debug.Log("FB.Feed: " + linkName + " / " + linkDescription + " " + link + " " + picture);
		FBResult result = new FBResult(null, "An active access token must be used.", null);
		if (IsLoggedIn)
		{
			JsonData r = new JsonData();
			r["id"] = Data.me.id + "_" + (++sent);
			result = new FBResult(r.ToJson(), null, null);
		}
		Later(() => { if (callback != null) callback(result); });
	}

	static void Later(Action action)
	{
		if (answers == null)
		{
			GameObject go = new GameObject("FB");
			UnityEngine.Object.DontDestroyOnLoad(go);
			answers = go.AddComponent<Answers>();
		}
		answers.pending.Enqueue(action);
	}

	// The Graph paths the game asks for: /me?fields=..., /app/scores, POST /me/scores, /{id}/picture.
	static FBResult Graph(string query, HttpMethod method, WWWForm form)
	{
		int q = query.IndexOf('?');
		string path = q < 0 ? query : query.Substring(0, q);
		string args = q < 0 ? string.Empty : query.Substring(q + 1);
		string[] parts = path.Trim('/').Split('/');

		if (method == HttpMethod.POST && path == "/me/scores")
		{
			string body = form == null ? string.Empty : form.Content().ReadAsStringAsync().Result;
			Data.me.score = int.Parse(Arg(body, "score"));
			JsonData ok = new JsonData();
			ok["success"] = true;
			return new FBResult(ok.ToJson(), null, null);
		}
		if (method == HttpMethod.GET && path == "/me")
			return new FBResult(Fields(Data.me, Arg(args, "fields") ?? "id,name", true).ToJson(), null, null);
		if (method == HttpMethod.GET && path == "/app/scores")
		{
			JsonData r = new JsonData();
			r["data"] = List(new[] { Data.me }.Concat(Data.friends).OrderByDescending(p => p.score).Take(Limit(args, 25)).Select(p =>
			{
				JsonData s = new JsonData();
				s["score"] = p.score;
				s["user"] = Fields(p, "name", false);
				return s;
			}));
			return new FBResult(r.ToJson(), null, null);
		}
		if (method == HttpMethod.GET && parts.Length == 2 && parts[1] == "picture")
		{
			Person p = new[] { Data.me }.Concat(Data.friends).FirstOrDefault(x => x.id == parts[0]);
			if (p == null)
				return new FBResult(null, "No user with the id " + parts[0] + ".", null);
			string type = Arg(args, "type");
			// The picture is a blank texture 200, 50 or 100 pixels square, chosen by type, and not
			// the person's photo.
			int size = type == "large" ? 200 : type == "square" || type == "small" ? 50 : 100;
			Texture2D picture = new Texture2D(size, size, TextureFormat.RGB24, false);
			picture.name = p.id;
			return new FBResult(string.Empty, null, picture);
		}
		return new FBResult(null, "Unsupported request: " + method + " " + query, null);
	}

	// The person's fields in a comma list (id always); "friends.limit(n).fields(...)" gives the friend list.
	static JsonData Fields(Person p, string fields, bool withFriends)
	{
		JsonData r = new JsonData();
		r["id"] = p.id;
		foreach (string f in Split(fields))
		{
			if (f == "first_name")
				r["first_name"] = p.first_name;
			else if (f == "name")
				r["name"] = p.name;
			else if (f == "score")
				r["score"] = p.score;
			else if (withFriends && f.StartsWith("friends"))
			{
				int open = f.IndexOf(".fields(");
				string inner = open < 0 ? "id" : f.Substring(open + 8, f.LastIndexOf(')') - open - 8);
				JsonData friends = new JsonData();
				friends["data"] = List(Data.friends.Take(Limit(f, 25)).Select(x => Fields(x, inner, false)));
				r["friends"] = friends;
			}
		}
		return r;
	}

	// Splits at the commas outside brackets.
	static IEnumerable<string> Split(string fields)
	{
		int depth = 0, start = 0;
		for (int i = 0; i <= fields.Length; i++)
		{
			if (i == fields.Length || (fields[i] == ',' && depth == 0))
			{
				yield return fields.Substring(start, i - start).Trim();
				start = i + 1;
			}
			else if (fields[i] == '(')
				depth++;
			else if (fields[i] == ')')
				depth--;
		}
	}

	static int Limit(string text, int otherwise)
	{
		int at = text.IndexOf("limit(");
		return at < 0 ? otherwise : int.Parse(text.Substring(at + 6, text.IndexOf(')', at) - at - 6));
	}

	// One value of a query string or form body (name=value&...).
	static string Arg(string text, string name)
	{
		foreach (string pair in text.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0 && pair.Substring(0, eq) == name)
				return WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return null;
	}

	static JsonData List(IEnumerable<JsonData> items)
	{
		JsonData list = new JsonData();
		list.SetJsonType(JsonType.Array);
		foreach (JsonData item in items)
			list.Add(item);
		return list;
	}
}

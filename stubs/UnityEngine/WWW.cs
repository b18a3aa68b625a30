// Stand-in for Unity's WWW: real HTTP through one shared HttpClient, run off the frame loop.
// Every http/https address written in the code goes, path and query kept, to the setting GAME_SERVER_URL.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static int inFlight;
		/// <summary>Requests not answered yet (the host paces its frames to real time while there are any).</summary>
		public static int InFlight { get { return inFlight; } }

		readonly Task task;
		byte[] _bytes;
		string _error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string to = ServerUrl(url);
			System.Threading.Interlocked.Increment(ref inFlight);
			task = Task.Run(() => Send(to, form)).ContinueWith(t => System.Threading.Interlocked.Decrement(ref inFlight));
		}

		/// <summary>GAME_SERVER_URL (default http://127.0.0.1:18080) in place of the scheme, host and port written in the code.</summary>
		static string ServerUrl(string url)
		{
			Uri u = new Uri(url);
			if (u.Scheme != "http" && u.Scheme != "https") return url;
			return Settings.Get("GAME_SERVER_URL", "http://127.0.0.1:18080").TrimEnd('/') + u.PathAndQuery;
		}

		async Task Send(string to, WWWForm form)
		{
			try
			{
				using (HttpResponseMessage res = form == null ? await client.GetAsync(to) : await client.PostAsync(to, form.Content()))
				{
					_bytes = await res.Content.ReadAsByteArrayAsync();
					if (!res.IsSuccessStatusCode) _error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e.Message; }
		}

		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return isDone ? _error : null; } }
		public byte[] bytes { get { return isDone && _bytes != null ? _bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// the answer is read whole, so nothing is held
		public void Dispose() { }
	}
}

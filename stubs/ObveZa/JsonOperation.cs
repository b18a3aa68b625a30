// Stand-in for the ObveZa web library's JsonOperation: one request to the game's server.
// Start posts the key/value form with the engine's WWW in a coroutine, parses the answer with LitJson,
// then calls success (or failure when the server is down, answers an error status or no JSON), then finally.
using System;
using System.Collections;
using LitJson;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	public class JsonOperation
	{
		readonly string url;
		readonly string[] keyValues;
		readonly Action<JsonOperation> success, failure, @finally;
		string text;
		string error;
		JsonData json;

		internal JsonOperation(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string[] keyValues)
		{
			this.url = url;
			this.success = success;
			this.failure = failure;
			this.@finally = @finally;
			this.keyValues = keyValues ?? new string[0];
		}

		public void Start()
		{
			Runner.Get().StartCoroutine(Run());
		}

		IEnumerator Run()
		{
			UnityEngine.WWWForm form = new UnityEngine.WWWForm();
			for (int i = 0; i + 1 < keyValues.Length; i += 2) form.AddField(keyValues[i], keyValues[i + 1]);
			using (UnityEngine.WWW www = new UnityEngine.WWW(url, form))
			{
				yield return www;
				text = www.text;
				error = www.error;
			}
			if (error == null)
			{
				try { json = JsonMapper.ToObject(text); }
				catch (JsonException e) { error = e.Message; }
			}
			if (error == null) { if (success != null) success(this); }
			else if (failure != null) failure(this);
			if (@finally != null) @finally(this);
		}

		/// <summary>The answer mapped onto the caller's class; default when no JSON came back.</summary>
		public T GetJson<T>()
		{
			return json == null ? default(T) : JsonMapper.ToObject<T>(text);
		}

		public void DebugLog()
		{
			UnityEngine.Debug.Log("JsonOperation " + url + " : " + (error ?? text));
		}

		/// <summary>Hidden object that runs the requests' coroutines across scenes.</summary>
		sealed class Runner : UnityEngine.MonoBehaviour
		{
			static Runner instance;

			public static Runner Get()
			{
				if (instance == null)
				{
					UnityEngine.GameObject go = new UnityEngine.GameObject("JsonOperationRunner");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Runner>();
				}
				return instance;
			}
		}
	}
}

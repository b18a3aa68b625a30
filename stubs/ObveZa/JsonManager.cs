// Stand-in for the ObveZa web library's JsonManager: builds the JsonOperation of one server call.
// The cross-platform layer's calls (namespace Cross) pass int? values too: the object overload takes them as text.
using System;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	public static class JsonManager
	{
		public static JsonOperation Create(string url, params string[] keyValues)
		{
			return Create(url, null, null, null, keyValues);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> success, params string[] keyValues)
		{
			return Create(url, success, null, null, keyValues);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params string[] keyValues)
		{
			return new JsonOperation(url, success, failure, @finally, keyValues);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] keyValues)
		{
			return Create(url, success, failure, @finally, Array.ConvertAll(keyValues, v => Convert.ToString(v)));
		}
	}
}

// Stand-in for the Facebook SDK (a sign-in service, not rebuilt). Login answers from the settings
// file stubs/facebook.csv (user id, name, cancelled, friends); app requests and event logs are
// printed; Json hands the parsing on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult { string Error { get; } string RawResult { get; } bool Cancelled { get; } }
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

	class Result : ILoginResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
	}

	public class AccessToken
	{
		public string UserId { get; internal set; }
		public static AccessToken CurrentAccessToken { get; internal set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>Reads stubs/facebook.csv: lines "key,value"; friend lines "friend,id,full name".</summary>
		static Dictionary<string, string> Settings(out List<string[]> friends)
		{
			var settings = new Dictionary<string, string>();
			friends = new List<string[]>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "stubs", "facebook.csv")))
			{
				string[] cols = line.Split(',');
				if (cols.Length < 2) continue;
				if (cols[0] == "friend") friends.Add(cols);
				else settings[cols[0]] = cols[1];
			}
			return settings;
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		/// <summary>
		/// This stub shows no dialog and ignores the permissions: the settings file decides whether
		/// login is cancelled and which user id it gives, whereas the Facebook SDK asks the player
		/// to sign in.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var settings = Settings(out _);
			var result = new Result { Cancelled = settings["cancelled"] == "1" };
			if (!result.Cancelled)
			{
				AccessToken.CurrentAccessToken = new AccessToken { UserId = settings["id"] };
				result.AccessToken = AccessToken.CurrentAccessToken;
			}
			callback(result);
		}

		/// <summary>
		/// The Facebook SDK sends the query to the Graph API; this stub ignores the method and
		/// answers only queries starting with /me? or /me/friends from the settings file, failing
		/// any other.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback)
		{
			var settings = Settings(out List<string[]> friends);
			if (!IsLoggedIn) { callback(new Result { Error = "not logged in" }); return; }
			object body;
			if (query.StartsWith("/me?")) body = new Dictionary<string, string> { { "id", settings["id"] }, { "name", settings["name"] } };
			else if (query.StartsWith("/me/friends")) body = new { data = friends.Select(f => new Dictionary<string, string> { { "id", f[1] }, { "name", f[2] } }) };
			else { callback(new Result { Error = "unknown query " + query }); return; }
			callback(new Result { RawResult = JsonSerializer.Serialize(body) });
		}

		/// <summary>
		/// The Facebook SDK opens a request dialog; this stub ignores the filters, excluded ids,
		/// recipient limit and data, prints the message and answers with a fixed result.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IResult> callback = null)
		{
			Console.WriteLine("[FB] AppRequest title '" + title + "' message '" + message + "'");
			if (callback != null) callback(new Result { RawResult = "{\"request\":\"1\"}" });
		}

		public static void ActivateApp() { Console.WriteLine("[FB] ActivateApp"); }

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			Console.WriteLine("[FB] LogPurchase " + logPurchase + " " + currency + Params(parameters));
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Console.WriteLine("[FB] LogAppEvent " + logEvent + " " + valueToSum + Params(parameters));
		}

		static string Params(Dictionary<string, object> p)
		{
			return p == null ? string.Empty : " " + string.Join(" ", p.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Utilities
	{
		public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
		{
			if (dictionary.TryGetValue(key, out object o) && o is T t) { value = t; return true; }
			value = default(T);
			return false;
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

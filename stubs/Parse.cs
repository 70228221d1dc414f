// Stand-in for the Parse cloud SDK: a working client over a plain stand-in of the game's server, a
// store with one table per class name, kept in one JSON file beside the device's save folder so that
// it outlives the program. Calls fault with ConnectionFailed while the network is NotReachable, and
// a query with no match faults with ObjectNotFound. Lists come back as IList<object>, as the SDK
// gives them.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Parse {

	public class ParseException : System.Exception {
		public enum ErrorCode {
			ConnectionFailed = 100,
			ObjectNotFound = 101
		}

		public ErrorCode Code { get; private set; }

		public ParseException(ErrorCode code, string message) : base(message) {
			Code = code;
		}

		internal static Task Offline() {
			return Application.internetReachability == NetworkReachability.NotReachable
				? Task.FromException(new ParseException(ErrorCode.ConnectionFailed, "The device is offline.")) : null;
		}
	}

	/// <summary>The game's server: one table of records per class name, read from its file on first use and written at each save.</summary>
	public static class ParseServer {
		static Dictionary<string, List<Dictionary<string, object>>> tables;

		/// <summary>Host side: the server's file; by default beside the device's save folder.</summary>
		public static string path;

		static string FilePath { get { return path ?? Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "game-server.json"); } }

		static object Plain(JToken token) {
			return token is JArray ? token.Select(Plain).ToList() : ((JValue)token).Value;
		}

		internal static List<Dictionary<string, object>> Table(string className) {
			if (tables == null) {
				tables = new Dictionary<string, List<Dictionary<string, object>>>();
				JObject file = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
				foreach (JProperty table in file.Properties()) {
					tables[table.Name] = table.Value.Select(r => ((JObject)r).Properties().ToDictionary(f => f.Name, f => Plain(f.Value))).ToList();
				}
			}
			if (!tables.ContainsKey(className)) tables[className] = new List<Dictionary<string, object>>();
			return tables[className];
		}

		internal static void Write() {
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(tables, Formatting.Indented));
		}

		/// <summary>The program ends: what the server holds is read again from its file at the next start.</summary>
		internal static void Forget() {
			tables = null;
		}

		/// <summary>Host side: an empty server.</summary>
		public static void Clear() {
			tables = new Dictionary<string, List<Dictionary<string, object>>>();
			Write();
		}
	}

	public class ParseObject {

		internal readonly string className;
		internal Dictionary<string, object> record;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		readonly HashSet<string> changed = new HashSet<string>();
		readonly Dictionary<string, List<object>> uniqueAdds = new Dictionary<string, List<object>>();

		public ParseObject(string className) {
			this.className = className;
		}

		static object Copy(object value) {
			return value is IList && !(value is string) ? ((IList)value).Cast<object>().ToList() : value;
		}

		internal static ParseObject FromRecord(string className, Dictionary<string, object> record) {
			ParseObject obj = new ParseObject(className) { record = record };
			foreach (KeyValuePair<string, object> field in record) obj.fields[field.Key] = Copy(field.Value);
			return obj;
		}

		public object this[string key] {
			get { return fields[key]; }
			set {
				fields[key] = Copy(value);
				changed.Add(key);
			}
		}

		public T Get<T>(string key) {
			return (T)fields[key];
		}

		public void AddUniqueToList(string key, object value) {
			if (!uniqueAdds.ContainsKey(key)) uniqueAdds[key] = new List<object>();
			uniqueAdds[key].Add(value);
			List<object> list = fields.ContainsKey(key) ? (List<object>)fields[key] : new List<object>();
			if (!list.Contains(value)) list.Add(value);
			fields[key] = list;
		}

		/// <summary>Writes the changed fields to the server; unique adds join the list the server holds.</summary>
		public Task SaveAsync() {
			Task offline = ParseException.Offline();
			if (offline != null) return offline;
			if (record == null) {
				record = new Dictionary<string, object>();
				ParseServer.Table(className).Add(record);
			}
			foreach (string key in changed) record[key] = Copy(fields[key]);
			foreach (KeyValuePair<string, List<object>> add in uniqueAdds) {
				List<object> list = record.ContainsKey(add.Key) ? (List<object>)Copy(record[add.Key]) : new List<object>();
				list.AddRange(add.Value.Where(v => !list.Contains(v)).ToList());
				record[add.Key] = list;
				fields[add.Key] = Copy(list);
			}
			changed.Clear();
			uniqueAdds.Clear();
			ParseServer.Write();
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className) {
			return new ParseQuery<ParseObject>(className);
		}
	}

	public class ParseQuery<T> where T : ParseObject {
		readonly string className;
		readonly List<KeyValuePair<string, object>> conditions = new List<KeyValuePair<string, object>>();

		internal ParseQuery(string className) {
			this.className = className;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value) {
			ParseQuery<T> query = new ParseQuery<T>(className);
			query.conditions.AddRange(conditions);
			query.conditions.Add(new KeyValuePair<string, object>(key, value));
			return query;
		}

		public Task<T> FirstAsync() {
			Task offline = ParseException.Offline();
			if (offline != null) return Task.FromException<T>(offline.Exception.InnerException);
			Dictionary<string, object> found = ParseServer.Table(className).FirstOrDefault(r => conditions.All(c => Equals(r.ContainsKey(c.Key) ? r[c.Key] : null, c.Value)));
			if (found == null) return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query."));
			return Task.FromResult((T)ParseObject.FromRecord(className, found));
		}
	}
}

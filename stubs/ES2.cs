// Stand-in for the Easy Save 2 plug-in: a working replacement. Every key lives in one JSON file
// under Application.persistentDataPath, written with Newtonsoft.Json at each Save and Delete and read
// back by Load, so progress survives a restart of the program.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES2 {
	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "save.json"); } }

	static JObject Read() {
		return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
	}

	static void Write(JObject data) {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, data.ToString());
	}

	public static void Save<T>(T data, string key) {
		JObject all = Read();
		all[key] = data == null ? JValue.CreateNull() : JToken.FromObject(data);
		Write(all);
	}

	public static T Load<T>(string key) {
		JToken value = Read()[key];
		if (value == null) throw new KeyNotFoundException("ES2: no data saved under " + key);
		return value.ToObject<T>();
	}

	public static List<T> LoadList<T>(string key) {
		return Load<List<T>>(key);
	}

	public static bool Exists(string key) {
		return Read().ContainsKey(key);
	}

	public static void Delete(string key) {
		JObject all = Read();
		all.Remove(key);
		Write(all);
	}
}

// Stand-in for the I2 Localization plug-in's manager: a working replacement. It reads the game's
// language source (I2Languages.csv beside the program: a term, then one column per language) and
// answers each term in the current language, which starts as "English (United States)".
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace I2.Loc {

	public static class LocalizationManager {
		static List<string> languages;
		static readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

		public static string CurrentLanguage { get; set; } = "English (United States)";

		static void Load() {
			if (languages != null) return;
			using (TextFieldParser csv = new TextFieldParser(Path.Combine(AppContext.BaseDirectory, "I2Languages.csv"))) {
				csv.SetDelimiters(",");
				languages = new List<string>(csv.ReadFields());
				while (!csv.EndOfData) {
					string[] row = csv.ReadFields();
					terms[row[0]] = row;
				}
			}
		}

		public static bool HasLanguage(string language) {
			Load();
			return languages.IndexOf(language) > 0;
		}

		public static string GetTermTranslation(string term) {
			Load();
			return terms[term][languages.IndexOf(CurrentLanguage)];
		}
	}
}

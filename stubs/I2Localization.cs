// Replacement for the I2 Localization plug-in: terms and their translations are read from
// Resources/Localization.json (one object of term: text).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc {
	public static class LocalizationManager {
		private static Dictionary<string, string> terms;

		/// <summary>The term's text, or an empty string when the term is unknown.</summary>
		public static string GetTermTranslation(string pTerm) {
			if (terms == null) {
				TextAsset file = (TextAsset)Resources.Load("Localization");
				terms = file == null ? new Dictionary<string, string>() : JsonSerializer.Deserialize<Dictionary<string, string>>(file.text);
			}
			string text;
			return terms.TryGetValue(pTerm, out text) ? text : string.Empty;
		}
	}

	public static class ScriptLocalization {
		public static string Get(string pTerm) { return LocalizationManager.GetTermTranslation(pTerm); }
	}

	/// <summary>Shows the text of its term on the Text beside it.</summary>
	public class Localize : MonoBehaviour {
		private string term;
		public string Term {
			get { return term; }
			set {
				term = value;
				UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();
				if (text != null) text.text = LocalizationManager.GetTermTranslation(term);
			}
		}
	}
}

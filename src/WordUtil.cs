using System;
using System.Linq;

/// <summary>
/// Turns enum ids such as FIFTY_ACRE_WOODS into words.
/// </summary>
public static class WordUtil {
	/// <summary>
	/// Lower-case words ("fifty acre woods"); pCapitalFirst capitalises the first letter, and
	/// without pSpaces the words stay joined by '_'.
	/// </summary>
	public static string IDName(string pID, bool pCapitalFirst, bool pSpaces) {
		string words = pID.ToLowerInvariant().Replace("_", pSpaces ? " " : "_");
		return pCapitalFirst ? Capitalise(words) : words;
	}

	/// <summary>
	/// Every word capitalised ("Fifty Acre Woods"), the first one only with pCapitalFirst; without
	/// pSpaces the words stay joined by '_', so the result parses back to the id ignoring case.
	/// </summary>
	public static string IDNameCaps(string pID, bool pCapitalFirst, bool pSpaces) {
		string[] words = pID.ToLowerInvariant().Split('_');
		for (int i = (pCapitalFirst ? 0 : 1); i < words.Length; i++) {
			words[i] = Capitalise(words[i]);
		}
		return string.Join(pSpaces ? " " : "_", words);
	}

	private static string Capitalise(string pWord) {
		return pWord.Length == 0 ? pWord : char.ToUpperInvariant(pWord[0]) + pWord.Substring(1);
	}
}

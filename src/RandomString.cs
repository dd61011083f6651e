using System;

/// <summary>
/// Makes the random keys of creos: 12 letters and digits (what an export string keeps), so no '_' or ';'.
/// </summary>
public class RandomString {
	private const string CHARACTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	private const int LENGTH = 12;

	public string NextString() {
		char[] key = new char[LENGTH];
		for (int i = 0; i < LENGTH; i++) {
			key[i] = CHARACTERS[GameManager.random.Next(CHARACTERS.Length)];
		}
		return new string(key);
	}
}

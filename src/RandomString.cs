using System;

/// <summary>
/// Makes the random keys of creos: 16 letters and digits, so no '_' or ';'.
/// </summary>
public class RandomString {
	private const string CHARACTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	private const int LENGTH = 16;

	public string NextString() {
		char[] key = new char[LENGTH];
		for (int i = 0; i < LENGTH; i++) {
			key[i] = CHARACTERS[GameManager.random.Next(CHARACTERS.Length)];
		}
		return new string(key);
	}
}

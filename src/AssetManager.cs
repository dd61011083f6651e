/*
 * Loads sprites from Resources by path and caches each one, so a path is loaded once per
 * AssetManager. The single instance is made on the first GetInstance call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites by name: icons, and the background layers of each location type.
/// </summary>
public class AssetManager {
	private static AssetManager instance;

	private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public static AssetManager GetInstance() {
		if (instance == null) {
			instance = new AssetManager();
		}
		return instance;
	}

	private Sprite Get(string pPath) {
		Sprite sprite;
		// A missing sprite is cached as null too, so asking for it again doesn't reload it.
		if (!sprites.TryGetValue(pPath, out sprite)) {
			sprite = Resources.Load<Sprite>(pPath);
			sprites.Add(pPath, sprite);
		}
		return sprite;
	}

	public Sprite GetIcon(string pName) {
		return Get("Icons/" + pName);
	}

	public Sprite GetBGPlatform(ELocation_Type pLocation) {
		// Paths follow the enum value's name, as Backgrounds/<location>_PLATFORM.
		return Get("Backgrounds/" + pLocation + "_PLATFORM");
	}

	public Sprite GetBGFloor(ELocation_Type pLocation) {
		return Get("Backgrounds/" + pLocation + "_FLOOR");
	}

	public Sprite GetBGSky(ELocation_Type pLocation) {
		return Get("Backgrounds/" + pLocation + "_SKY");
	}

	public Sprite GetBGElite(EElements pElement) {
		return Get("Backgrounds/ELITE_" + pElement);
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The creos kept out of the party, and the thumbnails and level list of the party and storage
/// screens.
/// </summary>
public class StorageGlobalManager : MonoBehaviour {
	private static StorageGlobalManager instance = null;

	public Image[] partyThumbnails;
	public Image[] storageThumbnails;
	public Text[] creoLevels;

	public List<ExportCreo> storageCreo { private get; set; } = new List<ExportCreo>();

	public static StorageGlobalManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;
	}

	public List<ExportCreo> getStorageCreo() {
		return storageCreo;
	}

	public void AddToCreo(ExportCreo pCreo) {
		storageCreo.Add(pCreo);
	}

	/// <summary>
	/// Stores the creo unless one with its key is already stored.
	/// </summary>
	public bool AddToStorage(ExportCreo pCreo) {
		if (storageCreo.Exists(stored => stored.key == pCreo.key)) {
			return false;
		}
		storageCreo.Add(pCreo);
		return true;
	}

	public void UpdateCreoThumbnails() {
		Creo[] party = PartyManager.GetInstance().partyCreo;
		for (int i = 0; i < partyThumbnails.Length && i < party.Length; i++) {
			partyThumbnails[i].sprite = party[i] == null ? null : party[i].GetFrames()[0];
		}
	}

	public void UpdateStorageThumbnails() {
		for (int i = 0; i < storageThumbnails.Length; i++) {
			storageThumbnails[i].sprite = i < storageCreo.Count ? storageCreo[i].GetFrames()[0] : null;
		}
	}

	public void updateCreoLevelList() {
		Creo[] party = PartyManager.GetInstance().partyCreo;
		for (int i = 0; i < creoLevels.Length && i < party.Length; i++) {
			creoLevels[i].text = party[i] == null ? string.Empty : "Lv. " + party[i].level;
		}
	}
}

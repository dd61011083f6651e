using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message panel (closed by the player) and the warning panel (closed by the code).
/// </summary>
public class MessageManager : MonoBehaviour {
	private static MessageManager instance = null;

	public GameObject messagePanel;
	public Text messageText;
	public GameObject warningPanel;
	public Text warningText;

	private Action onClose;

	public static MessageManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;
	}

	public void ShowMessage(string pMessage, Action pOnClose = null) {
		messageText.text = pMessage;
		messagePanel.SetActive(true);
		onClose = pOnClose;
		Debug.Log("Message: " + pMessage);
	}

	/// <summary>
	/// The message panel's close button.
	/// </summary>
	public void CloseMessage() {
		messagePanel.SetActive(false);
		Action close = onClose;
		onClose = null;
		if (close != null) {
			close();
		}
	}

	public void ShowWarning(string pWarning) {
		warningText.text = pWarning;
		warningPanel.SetActive(true);
	}

	public void DismissWarning() {
		warningPanel.SetActive(false);
	}
}

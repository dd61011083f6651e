using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One marker of the stage track; it moves to the place its state names, and DESTROY removes it.
/// </summary>
public class StageIndicatorObject : MonoBehaviour {
	private const float SPACING = 150f;

	public Text StageNumber;
	public Image StageThumbnail;

	public StageState stageState { get; set; }

	public void StageIndicatorMovement() {
		switch (stageState) {
		case StageState.FIRST:
			transform.position = new Vector3(SPACING, 0, 0);
			break;
		case StageState.CENTER:
			transform.position = new Vector3(0, 0, 0);
			break;
		case StageState.LAST:
			transform.position = new Vector3(-SPACING, 0, 0);
			break;
		case StageState.DESTROY:
			Destroy(gameObject);
			break;
		}
	}
}

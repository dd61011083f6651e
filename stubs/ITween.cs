// Stand-in for the iTween plug-in: MoveBy moves the transform by the amount; FadeTo sets the alpha of
// the object's sprite renderer. Both take effect at once.
using UnityEngine;

public class iTween {
	public enum EaseType { easeInOutExpo, linear }
}

public static class iTweenExtensions {
	public static void MoveBy(this GameObject pTarget, Vector3 pAmount, float pTime, float pDelay, iTween.EaseType pEase) {
		pTarget.transform.position = pTarget.transform.position + pAmount;
	}

	public static void FadeTo(this GameObject pTarget, float pAlpha, float pTime) {
		SpriteRenderer renderer = pTarget.GetComponent<SpriteRenderer>();
		if (renderer != null) {
			Color c = renderer.color;
			renderer.color = new Color(c.r, c.g, c.b, pAlpha);
		}
	}
}

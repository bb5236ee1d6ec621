/*
 * Extension helpers on GameObject: CanvasGroup switches for input and visibility, Image alpha and
 * fades, DOTween moves and scales with an optional SendMessage when a move ends, transform
 * position, rotation and scale, sprites and Animator states. Helpers that read an Image,
 * RectTransform or Animator fetch it with GetComponent on every call, so the object must carry
 * that component. Sprite resizing and random arrays are handed on to CommonManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Short forms on GameObject that every scene's manager uses: dragging on or off, alpha, tweens,
/// position, scale, sprites and animation.
/// </summary>
public static class ExtensionMethods {

	/// <summary>Lets taps and drags through to the object and its children, or not.</summary>
	public static void EnableDrag(this GameObject obj, bool value){
		// Reuses an existing CanvasGroup or adds one, so VisibleObj and later calls find it; the
		// group governs the object's children as well.
		CanvasGroup group = obj.GetComponent<CanvasGroup> () ?? obj.AddComponent<CanvasGroup> ();
		group.blocksRaycasts = value;
		group.interactable = value;
	}
	public static void VisibleObj(this GameObject obj, bool value){
		obj.EnableDrag (value);
		// EnableDrag ran first, so the CanvasGroup exists; alpha 0 hides the object and its
		// children while it stays active.
		obj.GetComponent<CanvasGroup> ().alpha = value ? 1 : 0;
	}

	public static void setAlpha(this GameObject obj, float alpha){
		Image img = obj.GetComponent<Image> ();
		// Color is a struct, so it is copied, changed and assigned back; writing img.color.a in
		// place would not compile.
		Color c = img.color;
		c.a = alpha;
		img.color = c;
	}
	public static float getAlpha(this GameObject obj){
		return obj.GetComponent<Image> ().color.a;
	}
	public static void setAlpha(this GameObject[] objs, float alpha){
		foreach (GameObject obj in objs) {
			obj.setAlpha (alpha);
		}
	}
	/// <summary>The sum of the alphas; callers divide by Length.</summary>
	public static float getAlpha(this GameObject[] objs){
		// Example: alphas 1, 0.5 and 0 give 1.5, which divided by 3 is 0.5; an empty array gives
		// 0.
		return objs.Sum (obj => obj.getAlpha ());
	}
	public static void FadeTo(this GameObject obj, float from, float to, float time){
		// Set at once because DOFade starts from the current alpha, so the fade runs from from.
		obj.setAlpha (from);
		obj.GetComponent<Image> ().DOFade (to, time);
	}

	public static void popUp(this GameObject obj, float from, float to, float time){
		obj.SetActive (true);
		// Scale jumps to from on all three axes first; e.g. popUp(0, 1, 0.3f) grows the object
		// from nothing to full size in 0.3 seconds.
		obj.SetScale (from);
		obj.scaleTo (to, to, to, time);
	}
	public static void SetScale(this GameObject obj, float s){
		obj.SetScale (s, s, s);
	}
	public static void SetScale(this GameObject obj, float x, float y, float z){
		obj.transform.localScale = new Vector3 (x, y, z);
	}
	public static Vector3 GetScale(this GameObject obj){
		return obj.transform.localScale;
	}
	public static void scaleTo(this GameObject obj, float x, float y, float z, float time){
		obj.transform.DOScale (new Vector3 (x, y, z), time);
	}
	/// <summary>Maps value linearly from inMin..inMax onto outMin..outMax.</summary>
	public static float SetRange(this GameObject obj, float value, float inMin, float inMax, float outMin, float outMax){
		// Example: 5 in 0..10 onto 100..200 gives 100 + 5 * 100 / 10 = 150; values outside the
		// input range extrapolate, and inMin equal to inMax divides by zero.
		return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
	}

	public static void SetPosition(this GameObject obj, GameObject target){
		obj.transform.position = target.transform.position;
	}
	public static void SetPosition(this GameObject obj, Vector3 pos){
		obj.transform.position = pos;
	}
	public static void SetPosition(this GameObject obj, float x, float y, float z){
		obj.transform.position = new Vector3 (x, y, z);
	}
	public static Vector3 GetPosition(this GameObject obj){
		return obj.transform.position;
	}
	public static void SetRotation(this GameObject obj, GameObject target){
		obj.transform.rotation = target.transform.rotation;
	}
	public static void SetRotation(this GameObject obj, float x, float y, float z){
		obj.transform.rotation = Quaternion.Euler (x, y, z);
	}
	public static void SetPositionAndVisible(this GameObject obj, GameObject target, bool visible = true){
		obj.SetPosition (target);
		obj.SetActive (visible);
	}

	/// <summary>
	/// Starts at from, moves to to in time seconds, then sends method, with arg when given, to
	/// receiver.
	/// </summary>
	public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time, GameObject receiver = null, string method = null, object arg = null){
		// Jumps to from first so the move starts there; the end point is read once now, so moving
		// to afterwards does not change it.
		obj.SetPosition (from);
		obj.transform.DOMove (to.transform.position, time).OnComplete (() => {
			// Nothing is sent unless both receiver and method are given; SendMessage runs method
			// on each MonoBehaviour of receiver that defines it.
			if (receiver == null || method == null) {
				return;
			}
			if (arg == null) {
				receiver.SendMessage (method);
			} else {
				receiver.SendMessage (method, arg);
			}
		});
	}

	/// <summary>Shows the hint hand moving from from to to, over and over.</summary>
	public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to, float time = 1){
		// Kills the earlier tween on this transform, including a looping one, so repeated calls do
		// not stack moves.
		DOTween.Kill (hand.transform);
		hand.SetPositionAndVisible (from);
		// The loops never end by themselves; only HideHand or another arrowhandAnim call stops
		// them.
		hand.transform.DOMove (to.transform.position, time).SetLoops (-1);
	}
	public static void HideHand(this GameObject hand){
		DOTween.Kill (hand.transform);
		hand.SetActive (false);
	}

	/// <summary>Moves the object to the pointer, keeping its own z.</summary>
	public static void getMousePosition(this GameObject obj){
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		// Only x and y come from the pointer, so the object keeps its depth; Camera.main must
		// exist.
		obj.transform.position = new Vector3 (pos.x, pos.y, obj.transform.position.z);
	}
	public static float getDistance(this GameObject obj, GameObject other){
		return Vector3.Distance (obj.transform.position, other.transform.position);
	}

	public static Sprite GetSprite(this GameObject obj){
		return obj.GetComponent<Image> ().sprite;
	}
	/// <summary>With resize the object takes the sprite's size times ratio.</summary>
	public static void SetSprite(this GameObject obj, Sprite spr, float ratio = 100, bool resize = true){
		if (resize) {
			CommonManager.SetSprite (obj, spr, ratio);
		} else {
			obj.GetComponent<Image> ().sprite = spr;
		}
	}
	public static void SetSpriteG(this GameObject obj, Sprite spr, GameObject panel3, GameObject resize, GameObject[] btns){
		CommonManager.SetSpriteG (obj, spr, panel3, resize, btns);
	}
	public static void SetPivot(this GameObject obj, GameObject other){
		obj.GetComponent<RectTransform> ().pivot = other.GetComponent<RectTransform> ().pivot;
	}

	public static void Play(this GameObject obj, string state, bool activate = false){
		if (activate) {
			obj.SetActive (true);
		}
		obj.GetComponent<Animator> ().Play (state);
	}
	public static int Length(this GameObject obj){
		// Counts direct children only, not grandchildren.
		return obj.transform.childCount;
	}
	public static int[] GenerateRandArray(this int[] ary, int n){
		return CommonManager.GenerateRandArray1 (ary, n);
	}
}

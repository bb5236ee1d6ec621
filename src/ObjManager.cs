using UnityEngine;

/// <summary>
/// Tags a generated or listed item: its id and group, the place it returns to, and the objects
/// linked to it.
/// </summary>
public class ObjManager : MonoBehaviour {
	public int myID, myGroup;
	public Vector3 myStartPos;
	public GameObject[] myParts = new GameObject[1];
	public GameObject btn;
	public bool isDragable = true;

	void Start () {
		myStartPos = transform.localPosition;
	}
}

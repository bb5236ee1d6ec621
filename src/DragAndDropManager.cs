using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Offers DragObjects in sets, one set at a time; ItemSeparator holds each set's size. Item i lands
/// only near DragHit[i], where it hides and DragEndObjects[i] shows; otherwise it goes back. Each
/// finished set raises onCompleteDragItem.
/// </summary>
public class DragAndDropManager : MonoBehaviour {
	public GameObject InnerParent;
	public GameObject[] DragObjects, DragHit, DragEndObjects;
	public string[] ItemSeparator;
	public UnityEvent onCompleteDragItem;
	int setCount, startIndx, endIndx, dragCount, curID;
	GameObject curObj;
	Vector3 Pos;
	private SettingsManager settingMngr;

	void Start () {
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		for (int i = 0; i < DragObjects.Length; i++) {
			// Names are indices so beginDragItems can parse them back into curID.
			DragObjects [i].name = i.ToString ();
			DragObjects [i].EnableDrag (false);
		}
	}

	public void InitGame(){
		setCount = 0;
		startIndx = 0;
		EnableSet ();
	}

	void EnableSet(){
		endIndx = startIndx + int.Parse (ItemSeparator [setCount]);
		for (int i = startIndx; i < endIndx; i++) {
			DragObjects [i].EnableDrag (true);
		}
	}

	public void beginDragItems(GameObject obj){
		curObj = obj;
		curID = int.Parse (obj.name);
		Pos = curObj.GetPosition ();
		curObj.transform.SetAsLastSibling ();
	}

	public void onDragItems(){
		curObj.getMousePosition ();
	}

	public void EndDragItems(){
		// A drop counts only within 2 units of the item's own target.
		if (curObj.getDistance (DragHit [curID]) < 2) {
			curObj.SetActive (false);
			DragEndObjects [curID].SetActive (true);
			settingMngr.DropSnd ();
			dragCount++;
			checkSetEnd ();
		}
		curObj.transform.SetParent (InnerParent.transform);
		curObj.SetPosition (Pos);
	}

	void checkSetEnd(){
		if (dragCount < endIndx) {
			return;
		}
		onCompleteDragItem.Invoke ();
		setCount++;
		if (setCount < ItemSeparator.Length) {
			startIndx = endIndx;
			EnableSet ();
		}
	}
}

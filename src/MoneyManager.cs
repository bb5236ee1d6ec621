/*
 * Runs the cash-register step. The player drags the drawer open, drags each generated coin or note
 * into its group's drawer slot, drags the drawer closed, and then drags a bill to the first
 * customer to end the level. coinCount tracks how many generated pieces are still to place, and
 * reaching zero makes the drawer draggable again. The drawer and bill animations hand off to the
 * next step through callback names passed to moveTo.
 */
using UnityEngine;

using UnityEngine.UI;





public class MoneyManager : MonoBehaviour {

	public Camera myCamera;
	public SettingsManager settingsMngr;
	public GameObject moneyObj,nextBtn, arrow, hand,dra, draPoint, draPoint1, pos1, pos2, bill, billpos1, billPos2,dragBill;
	public Transform parentObj;
	public ParticleSystem partcle;
	public Text barTxt;
	public string levelMode;

	public GameObject[] moneyies;
	public GameObject[] customers;
	public GameObject[] Eye;
	public GameObject[] chars;

	//Sprite
	public Sprite[] moeneySprs;
	public Sprite[] charSprs;
	public int[] rsVals;


	/// <summary>
	/// Number of generated money pieces still to place, taken from the length of GenerateMoney's
	/// result.
	/// </summary>
	int coinCount;
	/// <summary>
	/// False until the first AnimDra call; after that, each call closes the drawer.
	/// </summary>
	bool isOpened;
	Vector3 pos;
	ObjManager objMngr;
	// Use this for initialization
	void Start ()
	{
		SetModelSprites ();
		// The character in the customer's slot (charSprIds[curCharId]) picks both the sprite and
		// the eye object, so charSprs and Eye must share one order.
		chars [0].SetSprite (charSprs [CommonManager.charSprIds [CommonManager.curCharId]],100);
		Eye [CommonManager.charSprIds [CommonManager.curCharId]].SetActive (true);
		GenerateCorrency ();
		parentObj.gameObject.EnableDrag (false);
		// At the start only the drawer can be dragged; the money stays locked until the drawer has
		// opened.
		EnableDra (draPoint);
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void SetModelSprites()
	{
		if (levelMode == string.Empty)
		{

		}
	}

	void SetSprites (Image[] imgs)
	{
		for (int i = 0; i < imgs.Length; i++)
		{
		

		}
	}

	void EnableDra (GameObject pos)
	{
		arrow.SetPositionAndVisible (pos, true);
		dra.EnableDrag (true);
	}

	public void AnimDra ()
	{
		arrow.SetActive (false);
		// The first call opens the drawer and unlocks the money; any later call closes it and
		// brings out the bill.
		if (!isOpened) {
			isOpened = true;
			dra.moveTo (pos1, pos2, 0.5f, gameObject, "EnableCoin");
		} else {
			dra.moveTo (pos2, pos1, 0.5f, gameObject, "ShowBill");
		}
		dra.EnableDrag (false);
	}

	void EnableCoin ()
	{
		parentObj.gameObject.EnableDrag (true);
		hand.arrowhandAnim (parentObj.gameObject, draPoint1, 1f);
	}

	void ShowBill ()
	{
		bill.SetPosition (billpos1);
		bill.SetActive (true);
		bill.moveTo (billpos1, billPos2, 1f, gameObject, "ShowDragBill");
	}

	void ShowDragBill ()
	{
		bill.SetActive (false);
		dragBill.SetActive (true);
		hand.arrowhandAnim (dragBill, customers [0], 1f);
	}

	public void BeginDrag (GameObject obj)
	{
		hand.HideHand ();
		pos = obj.transform.position;
	}

	public void OnDrag (GameObject obj)
	{
		// Depth 100 places the dragged item at that distance from the camera, and making it the
		// last sibling draws it above the other UI children.
		obj.transform.position = myCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100f));
		obj.transform.SetAsLastSibling();
	}

	public void HitTest (GameObject obj)
	{
		objMngr = obj.GetComponent<ObjManager> ();
		float dist = Vector3.Distance (moneyies [objMngr.myGroup].transform.position, obj.transform.position);
		// A drop within 3 world units of the group's slot counts; any other drop sends the piece
		// back to its stored local start position.
		if (dist < 3) {
			obj.transform.position = moneyies [objMngr.myGroup].transform.position;
			obj.SetActive (false);
			obj.EnableDrag (false);
			obj.SetRotation (moneyies [objMngr.myGroup]);
			partcle.Emit (30);
			coinCount--;
			if (coinCount == 0) {
				print ("Finished");
				EnableDra (draPoint1);
			}
		} else {
			obj.transform.localPosition = objMngr.myStartPos;
		}
	}

	public void HitTest1 (GameObject obj)
	{
		objMngr = obj.GetComponent<ObjManager> ();
		float dist = Vector3.Distance (customers [0].transform.position, obj.transform.position);
		print (dist);
		if (dist < 3) {
			obj.SetActive (false);
			LevelEnd ();
		} else {
			obj.transform.localPosition = objMngr.myStartPos;
		}
	}

	void GenerateCorrency()
	{
		// Without a saved Money value, the amount is 87.
		coinCount = CommonManager.GenerateMoney (PlayerPrefs.GetInt("Money",87), moneyObj, moeneySprs, rsVals, parentObj, 100).Length;
	}


	void LevelEnd ()
	{
		CommonManager.isDonutReady = true;
		nextBtn.SetActive (true);
		settingsMngr.LevelFinishSnd ();
	}

	public void nextLevel ()
	{
	}
}

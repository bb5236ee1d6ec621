/*
 * Holds game-wide state in static fields that persist across scenes, along with helpers. These
 * draw random permutations, size UI images from sprite bounds, break an amount into money objects,
 * keep coin counts and level completion in PlayerPrefs, and lay out a vertical stack of buttons.
 * checkHeight and setPosition read panel3, resize, Btns and parentStartY, so those must be
 * assigned before either is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
  
public class CommonManager : MonoBehaviour{
	public static GameObject panel3, resize;
	public static GameObject[] Btns;
	public static Rect[] pos = new Rect[4]; 

	/// <summary>
	/// The coin value for each level is found by its index.
	/// </summary>
	public static int[] levelCoin = { 25, 30, 10, 50, 15, 100, 20, 20, 5, 5, 10 };
	public static int curLevel = -1;
	public static string[] levelsComplete = new string[18];
	public static int  curCoinCounter = 0, curMenu = 0;
	public static Sprite[] dress = new Sprite[6], donut = new Sprite[7];
	public static Sprite[] panel3props;
	public static int[] jars = new int[6];
	public static bool[] isMenuStepComplete = new bool[4];
	public static int[] winnersOrder = new int[3];
	public static int[] charSprIds = new int[3];
	public static int[] popupImgSprIds = new int[2];
	public static float btnHeight, btnSpace, parentStartY;
	public static bool isDoorOpened = false;
	public static int curCharId;
	public static bool isDonutReady = false;

	/// <summary>
	/// Fills ary with a random ordering of 0..maxN-1 by drawing each remaining number once. ary
	/// must hold at least maxN entries.
	/// </summary>
	public static int[] GenerateRandArray1(int[] ary, int maxN)
	{
		int index = 0;
		List<int> baseN = new List<int>();
		for (int i = 0; i < maxN; i++)
		{
			baseN.Add(i);
		}

		for (int i = 0; i < maxN; i++)
		{
			// The int overload of Random.Range excludes its upper bound, so every index it returns
			// is valid for baseN.
			index = Random.Range(0, baseN.Count);
			ary[i] = baseN[index];
			baseN.RemoveAt(index);
		}
		return ary;
	}


	public static GameObject SetSprite(GameObject obj, Sprite spr,float ratio=100)
	{
		float sizex = 0, sizey = 0;
		obj.GetComponent<UnityEngine.UI.Image>().sprite = spr;
		// Size in pixels is the sprite's world-space bounds times ratio. Bounds of 2.56 × 1.28 at
		// 100 give 256 × 128.
		sizex = spr.bounds.size.x*ratio;
		sizey = spr.bounds.size.y*ratio;
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(sizex, sizey);
		return obj;
	}

	public static GameObject CreateGameObject(GameObject obj, Sprite spr, Vector3 pos, Transform parentObj, int itemID = 0, float ratio = 100,int groupID=0)
	{
		GameObject nObj = Instantiate(obj, pos, Quaternion.identity);
		nObj.transform.SetParent(parentObj);
		nObj.transform.localScale = new Vector3(1, 1, 1);
		ObjManager nObjMngr = nObj.GetComponent<ObjManager>();
		nObjMngr.myID = itemID;
		nObjMngr.myGroup = groupID;
		// The object is named after its item id, so its value can later be read back from the
		// name.
		nObj.name = itemID.ToString();
		nObj.SetActive(true);
		return SetSprite(nObj, spr, ratio);
	}

	public static GameObject[] GenerateMoney(int totalValue, GameObject runTimeObj, Sprite[] moneySprs, int[] moneyVal, Transform parentObj, float spriteRatio=100)
	{
		List<GameObject> nObjs = new List<GameObject>();
		// Works greedily from the last denomination down, which assumes moneyVal is sorted in
		// ascending order. With {1,5,10} and 27 it makes 10, 10, 5, 1, 1. Any remainder below the
		// smallest value is dropped.
		for (int i = moneyVal.Length - 1; i >= 0; i--)
		{
			if (totalValue <= 0) break;
			while (totalValue >= moneyVal[i])
			{
				totalValue -= moneyVal[i];
				Vector3 worldPos = parentObj.transform.position;
				// These are int arguments, so each offset is -1 or 0.
				float xPos =  Random.Range(-1, 1);
				float yPos = Random.Range(-1, 1);
				worldPos = new Vector3(worldPos.x + xPos, worldPos.y + yPos, worldPos.z) ;
				nObjs.Add(CreateGameObject(runTimeObj, moneySprs[i], worldPos, parentObj, moneyVal[i],spriteRatio,i));
			}
		}
		return nObjs.ToArray();
	}

	public static Animator EyeControl(Animator ac, string stateName)
	{
		// The state is played only if layer 0 is not already in it, so a running state is not
		// restarted.
		if (ac.GetCurrentAnimatorStateInfo(0).IsName(stateName)) {
		}
		else
		{
			ac.Play(stateName);
		}
		return ac;
	}
	
	public static void AddCoins(int n)
	{
		int cVal = PlayerPrefs.GetInt("CoinCount", 0);
		cVal += n;
		PlayerPrefs.SetInt("CoinCount", cVal);
	}

	public static void RemoveCoins(int n)
	{
		int cVal = PlayerPrefs.GetInt("CoinCount", 0);
		// There is no lower bound, so the stored count can go negative.
		cVal -= n;
		PlayerPrefs.SetInt("CoinCount", cVal);
	}

	public static void UpdateLevels(int n)
	{
		string savedLevels = PlayerPrefs.GetString("Level");
		print(levelsComplete.Length);
		// Each character of the saved string fills one level slot, and an unset slot is saved as
		// "0". A string longer than 18 characters throws.
		for (int i = 0; i < savedLevels.Length; i++)
		{
			levelsComplete[i] = savedLevels[i].ToString();
		}
		// n must be in the range 0–17.
		levelsComplete[n] = "1";
		savedLevels = string.Empty;
		for (int i = 0; i < levelsComplete.Length; i++)
		{
			savedLevels += levelsComplete[i] ?? "0";
		}
		PlayerPrefs.SetString("Level", savedLevels);
		print("STR "+savedLevels);
	}

	public static GameObject SetSpriteG(GameObject obj, Sprite spr, GameObject _panel3, GameObject _resize, GameObject[] _Btns)
	{

		float sizex = 0, sizey = 0;
		obj.GetComponent<UnityEngine.UI.Image>().sprite = spr;
		// Sets the width to 130 and scales the height to keep the sprite's aspect ratio, rounding
		// down. Bounds of 2 × 1 give 260 × 130, a ratio of 2, and a final size of 130 × 65.
		// Smaller sprites are enlarged to 130 as well.
		sizex = spr.bounds.size.x * 130;
		sizey = spr.bounds.size.y * 130;
		float ratio = sizex/sizey;

		for(;sizex > 130;sizex--){
		}
		sizex = 130;
		sizey = sizex/ratio;
		sizey = Mathf.Floor (sizey);	

		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(sizex, sizey);
		return obj;
	}
	
	public static GameObject resizeButtons(GameObject obj, Rect rect)
	{
		float sizeX, sizeY;
		sizeX = rect.width;
		sizeY = rect.height;
		float ratio = sizeX / sizeY;
		// Each call shrinks the width by 1 pixel while keeping the ratio. 200 × 100 becomes 199 ×
		// 99 after flooring.
		sizeX -= 1;
		sizeY = (sizeX / ratio);
		sizeY = Mathf.Floor(sizeY);

		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeX, sizeY);
		return obj;
	}

	public static void checkHeight()
	{
		float totalHeight = 0;
		// pos has 4 slots, so Btns can hold at most four buttons.
		for (int i = 0; i < Btns.Length;i++) {
			pos[i] = Btns[i].GetComponent<RectTransform>().rect;
			totalHeight += pos[i].height;
		}
		btnHeight = totalHeight;
		// The usable height is the panel height minus 77. btnSpace splits what is left evenly over
		// the n+1 gaps: a 500-high panel with three buttons totalling 300 gives (423−300)/4 =
		// 30.75.
		btnSpace = (panel3.GetComponent<RectTransform>().rect.height - 77 - btnHeight) / (Btns.Length + 1);
		// Requires at least 3 pixels per gap. While the buttons do not fit, each one shrinks by a
		// pixel and the check runs again, recursing until they fit.
		float ht = panel3.GetComponent<RectTransform>().rect.height - 77 - ((Btns.Length + 1) * 3);
		if (totalHeight > ht)
		{
			for (int i = 0; i < Btns.Length;i++) { 
				resizeButtons(Btns[i],pos[i]);
			}
			checkHeight();
		}
		else
		{
			setPosition();
		}
	}

	public static void setPosition()
	{
		// The first button's top edge sits at 0. Each following button is placed half its own
		// height, plus btnSpace, plus half the previous button's height below the previous one.
		Btns[0].transform.localPosition = new Vector3(0, -(Btns[0].GetComponent<RectTransform>().rect.height/ 2 ), 0);
		for(int i=1;i<Btns.Length;i++){
			float posY = Btns[i-1].GetComponent<RectTransform>().anchoredPosition.y - (Btns[i-1].GetComponent<RectTransform>().rect.height/2 + btnSpace + Btns[i].GetComponent<RectTransform>().rect.height / 2);
			Btns[i].transform.localPosition = new Vector3(0,posY, 0);
		}

		// Offsets the container so the stack is centred. Continuing the example gives (423 − (300
		// + 30.75×2)) / 2 = 30.75.
		float start_Y = ((panel3.GetComponent<RectTransform>().rect.height - 77) - (btnHeight + btnSpace * (Btns.Length-1)))/2 ;
		resize.transform.localPosition = new Vector3(0, parentStartY -start_Y, 0 );
	}
}

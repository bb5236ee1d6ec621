/*
 * Seats the first three winners from CommonManager.winnersOrder in the chairs, each with its
 * character sprite and the eye object at chair*3 + character id.
 */
using UnityEngine;

public class PrizeIssue : MonoBehaviour {

	public GameObject[]chars,Eye;
	public GameObject nextBtn,moreBtn,AD;
	public Sprite[]charSpr;

	int[]charNo = new int[3];
	// Use this for initialization
	void Start () {
		for (int a = 0; a < charNo.Length; a++) {
			charNo [a] = CommonManager.winnersOrder [a];

		}
		setCharInchair ();
	}
	void setCharInchair(){
		for (int a = 0; a < chars.Length; a++) {
						chars [a].SetSprite (charSpr[charNo [a]], 100, true);
						Eye [a * 3 + charNo [a]].SetActive (true);
		}
	}

}

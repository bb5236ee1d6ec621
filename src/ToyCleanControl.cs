/*
 * Runs a cleaning scene that visits each toy in animals in turn. ShowArrow points at the current
 * toy and lets it be dragged. ShowPopup then opens this panel with the model at full size and
 * enables the first tool from cleaningOrder. Only tool 0 wipes dust here: once the progress bar
 * nears full, ProgressEndCheck hides that tool and enables the next one in order. After the last
 * tool, the model shrinks back onto the toy, and LevelEndCheck moves on to the next toy or fires
 * OnComplete.
 */
using UnityEngine;
using UnityEngine.Events;
public class ToyCleanControl : MonoBehaviour {
	public GameObject arrow,hand,model,modelPos,towel,loader,bar;
	public string cleaningOrder;	
	public int soundStartIndex;
	public GameObject[] animals;
	public GameObject[] animalParts;
	public GameObject[] cleanObjs;
	public GameObject[] dust;
	public ParticleSystem[] cleanParticles;
	public bool[] rub;
	public UnityEvent OnComplete;
	int curID,curStep,count;
	float dist, scaleVal;
	Vector3 Pos;
	GameObject curObj,curAnimal;
	private int[]cleanOrderAry;
	private SettingsManager settingMngr;
	void Start () {
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		if (cleaningOrder.Length > 0) {
			cleanOrderAry = new int[cleaningOrder.Length];
			for (int a = 0; a < cleaningOrder.Length; a++) {
				// cleaningOrder is read as single-digit tool indexes, so "021" gives {0,2,1}; an
				// empty string leaves cleanOrderAry unset.
				cleanOrderAry [a] = int.Parse (cleaningOrder [a].ToString ());
			}
			rub = new bool[cleanOrderAry.Length];
			curID = cleanOrderAry [curStep];
		}
	}	
	void Update () {}
	public void StartPopup(){
		ShowArrow ();
	}
	void ShowArrow(){
		gameObject.VisibleObj (false);
		curAnimal = animals [count];
		arrow.SetPosition (curAnimal);
		arrow.SetActive (true);
		curAnimal.EnableDrag (true);
	}
	public void ShowPopup(){
		curAnimal.SetActive (false);
		arrow.SetActive (false);
		gameObject.VisibleObj (true);
		towel.EnableDrag (true);
		towel.SetRotation (0, 0, 90);
		model.SetScale (1f);
		model.SetPosition(modelPos);
		hand.arrowhandAnim (towel,model);
		dust.setAlpha (1);
		EnableObj (cleanOrderAry[curStep]);
	}
	public void BeginDrag(GameObject obj){
		hand.HideHand ();
		// Tool objects must be named by their index, and that index also picks the sound at
		// soundStartIndex plus the index.
		curID = int.Parse (obj.name);
		curObj = obj;
		Pos = curObj.transform.position;
		loader.SetActive (true);
		setSounds (curID);
		if (cleanParticles.Length > 0 && curID == 0) {
			cleanParticles[curID].gameObject.SetActive (true);
		}
		if (curID == 0) {
			curObj.SetRotation (0, 0, 0);
		}
	}
	public void onDrag(){
		if (rub [curID]) {
			curObj.getMousePosition ();
			if (curID == 0) {
				for (int a = 0; a < dust.Length; a++) {
					if (dust [a].getAlpha () > 0) {
						dist = curObj.getDistance (dust [a]);
						if (dist < 3.5f) {
							// Each drag event near a dust object removes 0.005 alpha, so a fully
							// visible dust object needs 200 such events.
							dust [a].setAlpha (dust [a].getAlpha () - 0.005f);
							// The bar width is 1 minus dust.getAlpha() divided by the dust count,
							// so it grows as that value falls.
							scaleVal = dust.getAlpha () / dust.Length;
							scaleVal = 1 - scaleVal;
							bar.transform.localScale = new Vector3 (scaleVal, 1f, 1f);
						}
						ProgressEndCheck ();
					}
				}
			}
		}
	}
	public void EndDrag(){
		StopParticle();
		settingMngr.StopSounds ();
		curObj.transform.position = Pos;

	}
	void StopParticle(){
		if (cleanParticles.Length > 0 && curID == 0) {
			cleanParticles[curID].gameObject.SetActive (false);
		}
	}
	void setSounds(int n){
		settingMngr.PlayParticleSnd (soundStartIndex + n);

	}
	void ProgressEndCheck(){
		// At 0.98 the step completes without every last trace of dust having to reach zero.
		if (scaleVal >= 0.98f) {
			curStep++;
			scaleVal = 0;			
			rub [curID] = false;
			loader.SetActive (false);
			StopParticle();
			settingMngr.StopSounds ();
			curObj.transform.position = Pos;
			bar.transform.localScale = new Vector3 (0.01f, 1f, 1f);
			curObj.SetActive (false);
			checkCleaningEnd ();
		}
	}
	void checkCleaningEnd(){
		if (curStep >= cleaningOrder.Length) {
			// curStep returns to 0 so the next toy starts its cleaning order from the beginning.
			curStep = 0;
			model.moveTo (model, curAnimal, 2f,gameObject,"LevelEndCheck");
			model.scaleTo(0.19f, 0.19f ,0.19f, 2);
		} else {
			EnableObj (cleanOrderAry [curStep]);
		}
	}
	public void EnableObj(int n){
		cleanObjs[n].SetActive (true);
		cleanObjs[n].EnableDrag (true);
		rub [n] = true;
	}

	void LevelEndCheck(){
		curAnimal.SetActive (true);
		animalParts [count].SetActive (false);

		// count indexes both animals and animalParts, so animalParts needs at least as many
		// entries as animals.
		count++;
		if (count >= animals.Length) {
			gameObject.VisibleObj (false);
			OnComplete.Invoke ();
		} else {
			ShowArrow ();
		}
	}
}

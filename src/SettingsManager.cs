using UnityEngine;

/// <summary>
/// Lives on the object named "SettingPanel". One source loops the effect sounds, the other plays
/// clips once.
/// </summary>
public class SettingsManager : MonoBehaviour {
	public AudioSource particleSource, clipSource;
	public AudioClip[] particleClips, clips;
	public AudioClip levelFinishClip, revealClip, btnClickClip, dropClip;

	public void PlayParticleSnd(int n){
		particleSource.clip = particleClips [n];
		particleSource.loop = true;
		particleSource.Play ();
	}
	public void StopSounds(){
		particleSource.Stop ();
	}
	public void PlayAtOnce(int n){
		clipSource.PlayOneShot (clips [n]);
	}
	public void LevelFinishSnd(){
		clipSource.PlayOneShot (levelFinishClip);
	}
	public void RevealSnd(){
		clipSource.PlayOneShot (revealClip);
	}
	public void BtnClickSnd(){
		clipSource.PlayOneShot (btnClickClip);
	}
	public void DropSnd(){
		clipSource.PlayOneShot (dropClip);
	}
}

using UnityEngine;

public class GameHandler : MonoBehaviour {
	public bool CanSpawnPowerUp () { return false; }
	public void PlayHitAudio () {}
	public void PlayKillTargetSound () {}
	public void NewGame () {}
	public void QuitGame () {}
	public void AddToBomb () {}
	public void decrementHealth () {}
}

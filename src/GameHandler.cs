using UnityEngine;

/// <summary>
/// Runs the game: the menu, the rounds, health and bombs, and hands the typed keys on.
/// </summary>
public class GameHandler : MonoBehaviour {
	public TargetPool targetPool;
	public Keyboard keyboard;
	public TextAsset wordFile;
	public AudioClip hitSound;
	public AudioClip killSound;
	public int startHealth;
	public int maxBombs;
	public float spawnDelay;
	public int minWordLength;

	public int health;
	public int bombs;
	
	WordHandler wordHandler;
	bool playing = false;
	bool paused = false;
	float spawnTimer = 0f;

	// Use this for initialization
	void Start () {
		wordHandler = new WordHandler(wordFile);
		ShowMenu();
	}
	
	// Update is called once per frame
	void Update () {
		for(KeyCode key = KeyCode.A; key <= KeyCode.Z; key++){
			if(Input.GetKeyDown(key)){
				keyboard.highlightKey(key);
				if(!paused)
					targetPool.HandleChar((char)key);
			}
			if(Input.GetKeyUp(key))
				keyboard.unhighlightKey(key);
		}
		if(!playing)
			return;
		
		if(Input.GetKeyDown(KeyCode.Space)){
			paused = !paused;
			if(paused)
				targetPool.Pause();
			else
				targetPool.UnPause();
		}
		if(paused)
			return;
		
		if(Input.GetKeyDown(KeyCode.Return) && bombs > 0){
			bombs--;
			StartCoroutine(targetPool.PowerUpDestroyAll());
		}
		
		spawnTimer += Time.deltaTime;
		if(spawnTimer >= spawnDelay){
			spawnTimer = 0f;
			targetPool.SpawnObject(wordHandler.pickWord(Random.Range(minWordLength, wordHandler.maxSize() + 1)));
		}
	}
	
	// The menu's targets stand still until one is typed
	void ShowMenu () {
		playing = paused = false;
		// A bomb still going off stays out of the menu
		StopAllCoroutines();
		targetPool.Reset();
		targetPool.SpawnObject("start");
		targetPool.SpawnObject("quit");
		targetPool.Pause();
	}
	
	public void NewGame () {
		targetPool.Reset();
		health = startHealth;
		bombs = 0;
		spawnTimer = 0f;
		playing = true;
	}
	
	public void QuitGame () {
		Application.Quit();
	}
	
	public void decrementHealth () {
		health--;
		if(health <= 0)
			ShowMenu();
	}
	
	public void AddToBomb () {
		bombs++;
	}
	
	public bool CanSpawnPowerUp () {
		return playing && bombs < maxBombs;
	}
	
	public void PlayHitAudio () {
		audio.PlayOneShot(hitSound);
	}
	
	public void PlayKillTargetSound () {
		audio.PlayOneShot(killSound);
	}
}

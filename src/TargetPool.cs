using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps a fixed set of child targets that are reused round-robin, tracks the one the camera looks
/// at, and checks typed letters against its word.
/// </summary>
public class TargetPool : MonoBehaviour {

	public Target[] targets;

	public float xLimit;
	public float yLimit;
	public float zLimit;

	private int currentTargetI = 0;
	private int currentTargetProgressI = 0;
	public Target currentTarget;
	public string currentTargetProgress = string.Empty;
	private bool playOnce = true;
	
	public Transform myTrans;
	public Transform camTrans;
	public Transform marker;
	public Transform shootTrans;
	
	public GameHandler gameHandler;
	public Laserpool myLaserPool;
	
	public float exploMinP;
	public float exploMaxP;
	public AudioClip[] explosion;
	public AudioClip targetAudio;

	// Find diffetrent objects
	private void Start () {
		targets = GetComponentsInChildren<Target>( );
		myTrans = transform;
		camTrans = Camera.main.transform;
		currentTarget = null;
	}
	
	// Find the target the camera is looking at with a raycast
	// and make it the current target
	private RaycastHit hit;
	private void Update( ) {
		if( Physics.Raycast( camTrans.position, camTrans.forward, out hit, 500 ) ) {
			// Check if the object has a Target tag
			if( hit.transform.tag == "Target" ) {
				
				// Looking at a different target abandons the word typed so far and restores the
				// old target's label.
				if( currentTarget != null && currentTarget.name != hit.transform.parent.GetComponent<Target>( ).name ) {
					currentTargetProgressI = 0;
					currentTarget.thisTextMesh.text = currentTarget.name;
					currentTarget.thisTextMeshTyped.text = string.Empty;
					currentTarget.DeHighlight( );
					currentTargetProgress = string.Empty;
					playOnce = true;
				}
				
				// playOnce makes the target sound play once per newly aimed target, not every
				// frame.
				if( playOnce ) { audio.pitch = 1; audio.PlayOneShot( targetAudio ); playOnce = false; }
				
				// If it has a target tag set it to the current target and highlight it
				currentTarget = hit.transform.parent.GetComponent<Target>( );
				currentTarget.Highlight( );
				
				marker.position = hit.point;
			}
		} else {
			// With no hit, the marker is parked out of the way instead of left at the last hit
			// point.
			marker.position = new Vector3( -10, -10, -10 );
		}
	}
	
	// Spawn a new object
	public void SpawnObject( string myName ) {
		// Wraps through the pool, so once all targets are out, the oldest is relabelled and
		// respawned.
		Target newTarget = targets[ currentTargetI ];
		newTarget.thisTextMeshTyped.text = string.Empty;
		newTarget.name = myName;
		
		// Set the Target to the new name
		newTarget.thisTextMesh.text = newTarget.name;
		
		// Get a random spawn location
		Vector3 spawnLoc = new Vector3( Random.Range( -xLimit, xLimit ), Random.Range( 0, yLimit ), Random.Range( 1, zLimit ) );
		
		// Spawn the new target to it's location
		newTarget.SpawnAtPoint( spawnLoc );
		
		currentTargetI++;
		if( currentTargetI >= targets.Length ) {
			currentTargetI = 0;
		}
	}
	
	// Reset the whole pool of targets
	public void Reset() {
		
		foreach( Target target in targets ) {
			target.move = false;
			target.inPlay = false;
			ResetTarget( target.gameObject );
		}
	}
	
	public void Pause() {
		foreach( Target thisTarget in targets ) {
			if( thisTarget.inPlay ) {
				thisTarget.move = false;
			}
		}		
	}
	
	public void UnPause() {
		foreach( Target thisTarget in targets ) {
			if( thisTarget.inPlay ) {
				thisTarget.move = true;
			}
		}
	}

// Check if the entered character corresponds to the correct part opf
// the current target. If so draw a line and check if the current target
// has been completed (all chars entered) else reset the current target
	public bool HandleChar( char check ) {
		if( currentTarget == null ) {
			return false;
		}
		
		if( currentTarget.name == string.Empty ) {
			return false;
		}
		
		if( currentTarget.name[ currentTargetProgressI ] == check ) {
			myLaserPool.SpawnLaser( shootTrans, currentTarget.transform, 50 );
			
			// Typed text holds the correct letters followed by underscores padding it to the
			// word's length, e.g. "cat": "c__" then "ca_".
			string tmp = currentTarget.thisTextMeshTyped.text;
			tmp = tmp.Trim( '_' );
			tmp += check;
			currentTarget.thisTextMeshTyped.text = tmp;
						
			for( int i = currentTarget.name.Length - currentTarget.thisTextMeshTyped.text.Length; i > 0; i-- ) {
				currentTarget.thisTextMeshTyped.text += "_";
			}
			
			// Each typed letter becomes a space so the remaining letters keep their positions,
			// e.g. "cat" after two letters reads "  t".
			string myText = currentTarget.thisTextMesh.text;
			myText = myText.Remove( currentTargetProgressI, 1 );
			myText = myText.Insert( currentTargetProgressI, " " );
			currentTarget.thisTextMesh.text = myText;
			
			currentTargetProgressI++;
			HandleComplete( );
			
			return true;
		}
		
		gameHandler.PlayHitAudio();
		
		// A wrong letter restarts the whole word.
		currentTargetProgressI = 0;
		currentTargetProgress = string.Empty;
		currentTarget.thisTextMeshTyped.text = string.Empty;
		currentTarget.thisTextMesh.text = currentTarget.name;
		return false;
	}
	
	// If the current index of the target name is at max length target is completed
	// Start or quit the game for menu targets, otherwise remove the target
	public void HandleComplete() {
		if( currentTargetProgressI >= currentTarget.name.Length ) {
			// The next letter begins the word again
			currentTargetProgressI = 0;
			if(currentTarget.name == "start") {
				gameHandler.NewGame();
				return;
			}
			else if(currentTarget.name == "quit") {
				gameHandler.QuitGame();
				return;
			}
			if( currentTarget.special ) {
				gameHandler.AddToBomb();
			}
				DestroyTarget( );
		}
	}
	
	// Reset a target and it's location
	public void ResetTarget( GameObject thisTarget ) {
		thisTarget.GetComponent<Target>( ).DeHighlight( );
		thisTarget.transform.position = myTrans.position;
		// Letters typed at a target that leaves play are abandoned
		if( currentTarget != null && currentTarget.gameObject == thisTarget ) currentTargetProgressI = 0;
	}
	
	// Decrease health
	public void GiveDamage() {
		gameHandler.decrementHealth();
	}
	
	// Destroy the current target
	private void DestroyTarget() {
		audio.pitch = Random.Range( exploMinP, exploMaxP );
		// The int overload excludes the upper bound, so any clip can be picked; an empty array
		// throws.
		audio.PlayOneShot( explosion[ Random.Range( 0, explosion.Length ) ] );
		
		currentTarget.Explode( );
		currentTarget.DeHighlight( );
		currentTargetProgressI = 0;
		ResetTarget( currentTarget.gameObject );
		gameHandler.PlayKillTargetSound();
		// "!" and inPlay false mark the target as out of play, so Pause, UnPause and
		// PowerUpDestroyAll skip it.
		currentTarget.name = "!";
		currentTarget.inPlay = false;
	}
	
	private void DestroyTarget( Target myTarg ) {
		audio.pitch = Random.Range( exploMinP, exploMaxP );
		audio.PlayOneShot( explosion[ Random.Range( 0, explosion.Length ) ] );
		
		myTarg.Explode( );
		myTarg.DeHighlight( );
		ResetTarget( myTarg.gameObject );
		gameHandler.PlayKillTargetSound();
		myTarg.name = "!";
		myTarg.inPlay = false;
	}
	
	/// <summary>
	/// Coroutine: destroys in-play targets one by one, 0.2 seconds apart.
	/// </summary>
	public IEnumerator PowerUpDestroyAll( ) {
		foreach( Target thisTarg in targets ) {
			if( thisTarg.inPlay ) {
				DestroyTarget( thisTarg );
				yield return new WaitForSeconds( 0.2f );
			}
		}
	}
	
}

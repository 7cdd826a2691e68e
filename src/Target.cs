/*
 * Drives a word target that flies toward the object tagged Player inside a box sized to its text.
 * SpawnAtPoint places and starts it; within 3 units of the player, RemoveFromView stops it,
 * returns it to the TargetPool and deals damage.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	public string name;
	public int minSpeed;
	public int maxSpeed;
    public int damage;
	public bool highlight;
	public bool move;
	public bool inPlay;
	public bool special;
	public TargetPool spawnPool;
	public GameObject player;
	public GameObject highlightCube;
	public GameObject box;
    public TextMesh thisTextMesh;
    public TextMesh thisTextMeshTyped;
	public ParticleSystem explosion;
	
	Transform myTrans;
	
	public Color origColor;

	// Use this for initialization
	void Start () {
		thisTextMesh = this.GetComponentInChildren<TextMesh>();
		myTrans = this.transform;
		player = GameObject.FindGameObjectWithTag ("Player");

	}
	
	// Update is called once per frame
	void Update () {
		
		if(move && inPlay){
			// A new speed is drawn every frame, and the int Random.Range excludes maxSpeed, so 2
			// and 5 give 2 to 4.
			int speed = Random.Range(minSpeed,maxSpeed);
			myTrans.Translate(Vector3.forward * Time.deltaTime * speed);
			if(Vector3.Distance(player.transform.position,myTrans.position)<= 3f){
				RemoveFromView();
				
			}
		}
	}
	
	public void Explode(){
		Object.Instantiate(explosion,myTrans.position,Quaternion.identity);
	}
	
	public void SpawnAtPoint(Vector3 pos){
		
			special = false;
			box.renderer.material.color = origColor;

		float randVal = Random.Range (0f, 1f);
		// About a 5% chance, taken only when the game handler allows a power-up; the box then
		// turns magenta.
		if (randVal <= 0.05f && this.spawnPool.gameHandler.CanSpawnPowerUp ()) {
			special = true;
			box.renderer.material.color = Color.magenta;

		} 

        thisTextMesh.text = name;
		myTrans.position = pos;
		myTrans.LookAt (player.transform.position);
		move = inPlay = true;
		
		// The text's half-width times 2.5 makes the box 1.25 times the word's width; the highlight
		// gets 1.5 times.
		Vector3 boxSize=new Vector3( thisTextMesh.renderer.bounds.extents.x*2.5f, thisTextMesh.renderer.bounds.extents.y*2f, 0.4f);
		box.transform.localScale = boxSize;
		Vector3 highlightSize = new Vector3 (thisTextMesh.renderer.bounds.extents.x*3f, thisTextMesh.renderer.bounds.extents.y*2.5f, 0.4f);
		highlightCube.transform.localScale = highlightSize;
	}
	
	public void RemoveFromView(){
		move = inPlay = false;
		spawnPool.ResetTarget(this.gameObject);
		spawnPool.GiveDamage();
	}
	
	public void Highlight(){
		this.highlightCube.SetActive(true);
	}
	
	public void DeHighlight(){
		this.highlightCube.SetActive(false);
	}
}

/*
 * Moves a pooled laser forward at its speed while in play and returns it to its pool on collision
 * or trigger contact.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
 
    Transform myTrans;

    public bool inPlay;
	public Laserpool myPool;
	public int speed;

    void Start()
    {
        myTrans = transform;
    }
	
	// Update is called once per frame
	void Update (){
		if(inPlay)
			myTrans.Translate(Vector3.forward * Time.deltaTime * speed);
	}
	
	void OnCollisionEnter(Collision hit){
		Debug.Log(hit.transform.name);
		myPool.StoreLaser(this);
	}	
	
	void OnTriggerEnter(){
		if(inPlay)
			myPool.StoreLaser(this);
	
	}
}

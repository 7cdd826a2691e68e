/*
 * Reuses the Laser children found at Start in round-robin order, aiming one per shot and parking
 * returned lasers at the pool's position.
 */
using UnityEngine;

public class Laserpool : MonoBehaviour {

public AudioClip laserSound;
	
    Laser[] myLasers;
    Transform myTrans;
    int currentLaser;


    // Use this for initialization
    void Start()
    {
        myLasers=gameObject.GetComponentsInChildren<Laser>();
        myTrans = transform;
    }

	public void SpawnLaser(Transform spawnTrans, Transform target, int speed){
		audio.PlayOneShot(laserSound);
        Laser l = myLasers[currentLaser];
        l.transform.position = spawnTrans.position;
        l.transform.LookAt(target.position);
        l.inPlay = true;
		l.speed = speed;
        // With 3 lasers, shots use 0, 1, 2, then 0 again, even if still flying.
        currentLaser++;
        if (currentLaser >= myLasers.Length)
            currentLaser = 0;

	}
	
	public void StoreLaser(Laser laser){
		laser.gameObject.transform.position = myTrans.position;
		laser.inPlay = false;
	}
}

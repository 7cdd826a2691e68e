/*
 * Keeps a plate in front of the player camera while Tab has adjusting switched on, letting the
 * arrow keys and W, S, A, D shift and tilt it; Escape quits the application.
 */
using UnityEngine;

public class KeyboardPlate : MonoBehaviour {
	private bool enabled = false;
	public OVRCameraController playerCam;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
				//Only Works for full application, not editor
				Application.Quit();
		}
		if(Input.GetKeyDown(KeyCode.Tab)) enabled = !enabled;
		
		if(enabled){
			if(Input.GetKey(KeyCode.UpArrow))
					offsetPos.y += 2.0f * Time.deltaTime;
			if(Input.GetKey(KeyCode.DownArrow))
					offsetPos.y += -2.0f * Time.deltaTime;
			if(Input.GetKey(KeyCode.LeftArrow))
					offsetPos.x += -2.0f * Time.deltaTime;
			if(Input.GetKey(KeyCode.RightArrow))
					offsetPos.x += 2.0f * Time.deltaTime;
			if(Input.GetKey(KeyCode.W))
					offsetPos.z += 2.0f * Time.deltaTime;
			if(Input.GetKey(KeyCode.S))
					offsetPos.z += -2.0f * Time.deltaTime;
			if(Input.GetKey(KeyCode.A))
					offsetRot.x += -50.0f * Time.deltaTime;
			if(Input.GetKey(KeyCode.D))
					offsetRot.x += 50.0f * Time.deltaTime;
		
		
		// Placement runs only while enabled; once Tab turns it off, the plate stays where it was
		// in the world.
		transform.rotation = playerCam.transform.rotation * Quaternion.Euler(offsetRot);
		// Base spot is one unit forward and one unit down from the camera; offsetPos is rotated
		// into camera space before adding.
		transform.position = playerCam.transform.position + playerCam.transform.forward - playerCam.transform.up + playerCam.transform.rotation*offsetPos;
		}
	}
	
	Vector3 offsetPos = new Vector3(0f,0f,0f);
	/// <summary>
	/// The 180 degree y start turns the plate's forward axis back toward the camera.
	/// </summary>
	Vector3 offsetRot = new Vector3(0f,180f,0f);	
}

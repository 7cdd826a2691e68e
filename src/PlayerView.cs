using UnityEngine;

public class PlayerView : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Transform playerTransform = Camera.main.transform;
		
		RaycastHit hit=new RaycastHit();

		// Casts up to 500 units along the main camera's view and only logs the result.
		Debug.Log (Physics.Raycast (playerTransform.position, playerTransform.forward, out hit, 500.0f));


		if (Physics.Raycast (playerTransform.position, playerTransform.forward, out hit, 500.0f)) {
		 Debug.Log ("here");
		}
	}
}

using UnityEngine;

public class ObjectScript : MonoBehaviour {
	public GameObject button;
	public GameObject text;
	
	/// <summary>
	/// The collider is toggled as well, so a hidden button cannot be hit.
	/// </summary>
	public void setVisibility(bool visibility){
		button.collider.enabled = visibility;
		button.renderer.enabled = visibility;
		text.renderer.enabled = visibility;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

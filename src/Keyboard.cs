/*
 * Lights up on-screen letter keys by mapping the A to Z key codes to key objects set in the
 * Inspector and swapping each key's material between a highlight material and the one saved at
 * start. Start must run before highlightKey or unhighlightKey, since it builds the lookup table
 * they read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Keyboard : MonoBehaviour {
	public GameObject a;
	public GameObject b;
	public GameObject c;
	public GameObject d;
	public GameObject e;
	public GameObject f;
	public GameObject g;
	public GameObject h;
	public GameObject i;
	public GameObject j;
	public GameObject k;
	public GameObject l;
	public GameObject m;
	public GameObject n;
	public GameObject o;
	public GameObject p;
	public GameObject q;
	public GameObject r;
	public GameObject s;
	public GameObject t;
	public GameObject u;
	public GameObject v;
	public GameObject w;
	public GameObject x;
	public GameObject y;
	public GameObject z;
	
	public Material highlightMat;
	
	/// <summary>
	/// Holds only A to Z, so digits, arrows and other codes find no entry and both highlight
	/// methods ignore them.
	/// </summary>
	Dictionary<KeyCode, GameObject> keyboard;
	Dictionary<KeyCode, string> letters;
	
	/// <summary>
	/// Taken from key a alone; unhighlightKey gives this same material back to every key, so a key
	/// that began with another material ends up looking like a.
	/// </summary>
	Material OrigMat;

	// Use this for initialization
	void Start () {
		OrigMat = this.a.renderer.material;
		keyboard = new Dictionary<KeyCode, GameObject>();
		// Dictionary.Add throws on a repeated key, so each KeyCode can be mapped once.
		keyboard.Add(KeyCode.A,this.a);
		keyboard.Add(KeyCode.B,this.b);
		keyboard.Add(KeyCode.C,this.c);
		keyboard.Add(KeyCode.D,this.d);
		keyboard.Add(KeyCode.E,this.e);
		keyboard.Add(KeyCode.F,this.f);
		keyboard.Add(KeyCode.G,this.g);
		keyboard.Add(KeyCode.H,this.h);
		keyboard.Add(KeyCode.I,this.i);
		keyboard.Add(KeyCode.J,this.j);
		keyboard.Add(KeyCode.K,this.k);
		keyboard.Add(KeyCode.L,this.l);
		keyboard.Add(KeyCode.M,this.m);
		keyboard.Add(KeyCode.N,this.n);
		keyboard.Add(KeyCode.O,this.o);
		keyboard.Add(KeyCode.P,this.p);
		keyboard.Add(KeyCode.Q,this.q);
		keyboard.Add(KeyCode.R,this.r);
		keyboard.Add(KeyCode.S,this.s);
		keyboard.Add(KeyCode.T,this.t);
		keyboard.Add(KeyCode.U,this.u);
		keyboard.Add(KeyCode.V,this.v);
		keyboard.Add(KeyCode.W,this.w);
		keyboard.Add(KeyCode.X,this.x);
		keyboard.Add(KeyCode.Y,this.y);
		keyboard.Add(KeyCode.Z,this.z);
	}
	
	public void highlightKey(KeyCode code){
		GameObject o;
		// TryGetValue keeps an unmapped code from throwing; nothing changes for it.
		if(keyboard.TryGetValue(code,out o)){
			o.gameObject.renderer.material=this.highlightMat;
		}
	}
	
	public void unhighlightKey(KeyCode code){
		GameObject o;
		if(keyboard.TryGetValue(code,out o)){
			o.gameObject.renderer.material=this.OrigMat;
		}
	}
	// Update is called once per frame
	void Update () {
	}
}

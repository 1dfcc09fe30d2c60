/*
 * Moves the ball by a hand-integrated velocity each frame, applying gravity, clamped speed and
 * spin, and shrinking it with height.
 */
using UnityEngine;

public class sBall : MonoBehaviour {
	public float _Touched = 0f;
	public Vector2 _Vec;

	public float vHeight;
	public float weight;
	public float rotation;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Height ratio: y equal to vHeight gives 1, and at or below zero no shrinking or damping
		// happens.
		float scale = gameObject.transform.position.y/vHeight;

		_Vec.y -= weight*Time.deltaTime;
		if(rotation > 3f ){ rotation = 3f; }
		if(rotation < -3f){ rotation = -3f; }
		gameObject.transform.Rotate (0f,0f,rotation);
		if(_Touched > 0f ){ _Touched -= Time.deltaTime; }
		if(_Vec.x > 0.1f) { _Vec.x = 0.1f; }
		if(_Vec.x < -0.1f){ _Vec.x = -0.1f; }
		if(_Vec.y > 0.25f){ _Vec.y = 0.25f; }
		if(_Vec.y < -0.2f){ _Vec.y = -0.2f; }
		
		// Example: scale 0.5 gives 1 - 0.15 = 0.85 on both axes.
		if(scale > 0f ){	gameObject.transform.localScale = new Vector3(1 -(0.3f*scale), 1 -(0.3f*scale),0f); }

		// Only rising motion is damped, e.g. 0.2 at scale 0.5 becomes 0.2 / 1.0625.
		if(_Vec.y > 0f && scale > 0f){	_Vec.y = _Vec.y / (1f + (scale/8.0f) );}

		gameObject.transform.position = new Vector3(gameObject.transform.position.x + _Vec.x, gameObject.transform.position.y + _Vec.y,0f);
	}
}

/*
 * Slides the "bear" object to x = 0 at constant speed, then plays the two flower animations. After
 * that it sways the bear and loads level 1 on a mouse press, each step found by name every frame.
 */
using UnityEngine;
using SmoothMoves;

public class sEnd : MonoBehaviour {
	
	Vector3 startMarker;
	Vector3 endMarker;

	float speed = 3f;
	float smooth = 5f;
	float startTime;
	float journeyLength;

	private Transform target;
	bool BearMove;
	bool BearGlide;

	// Use this for initialization
	void Start () {
		// Keeps the "sndMng" object alive across the level load below.
		DontDestroyOnLoad (GameObject.Find ("sndMng"));
		
		startTime = Time.time;
		startMarker = GameObject.Find ("bear").transform.position;
		endMarker = new Vector3 (0.0f, startMarker.y , startMarker.z);
		journeyLength = Vector3.Distance(startMarker, endMarker);

		BearMove = true;
	}
	
	// Update is called once per frame
	void Update () {
		// The x offset is added each frame, so the sway accumulates at 0.01 * sin(time).
		if(BearGlide){	GameObject.Find ("bear").transform.position = new Vector3(GameObject.Find ("bear").transform.position.x + 0.01f*Mathf.Sin (Time.time),GameObject.Find ("bear").transform.position.y, GameObject.Find ("bear").transform.position.z);}

		if(BearMove){
			float distCovered = (Time.time - startTime) * speed;
			// Distance travelled over total distance; Lerp clamps values above 1 to the end point.
			float fracJourney = distCovered / journeyLength;
			GameObject.Find ("bear").transform.position = Vector3.Lerp(startMarker, endMarker, fracJourney);
		
			// Slightly below 1 so the hand-off does not wait on an exact float match.
			if(fracJourney >= 0.99f)
			{
				BearMove = false;
				BearGlide = true;
				GameObject.Find ("flower1").GetComponent<BoneAnimation>().Play("flora");
				GameObject.Find ("flower2").GetComponent<BoneAnimation>().Play("flora2");
			}
		}

		if(BearGlide){ if (Input.GetMouseButtonDown(0)){ Application.LoadLevel(1);} }
	}
}

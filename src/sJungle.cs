/*
 * Runs one level of a timed keep-up game. Animated beasts on both sides throw balls of three
 * kinds, the player keeps them up by swiping or dragging, and the run ends when any ball drops
 * below the bottom of the view. Start fits the scene to the screen, loads the star thresholds for
 * the level and routes the beast and countdown animation events to SmoothMovesTrigger. The
 * "startEnd" event clears gameStop to begin play, and each "drop1" event adds a ball to aBalls.
 * Update then adjusts the balls' velocities, ends runs and fades the end panel, while OnGUI draws
 * the timer, stars and progress bar. Best times and unlocks are stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class sJungle : MonoBehaviour {	
	/// <summary>
	/// Balls in play, in spawn order. Only SmoothMovesTrigger adds to it. Update removes one per
	/// frame while gameStop is set, or all of them when one falls out.
	/// </summary>
	private List<GameObject> aBalls = new List<GameObject>();
	/// <summary>
	/// Half-width and half-height of the orthographic view in world units, so the visible area
	/// spans -vWidth..vWidth and -vHeight..vHeight.
	/// </summary>
	private float vWidth;
	private float vHeight;
	public Texture2D barEmpty;
	public Texture2D barFull;
	/// <summary>
	/// Seconds survived in the current run. It grows only while gameStop is false and becomes
	/// endScore when a ball falls.
	/// </summary>
	public float timeCur = 0;
	public float timeMax = 15f;
	private string loc = "1";
	private Vector3 vMouse = new Vector3();
	private int cols;
	private float maxy;
	private float ballSize;
	private GameObject tball;
	private string curBeast = string.Empty;
	private int curStar;
	/// <summary>
	/// Star thresholds in seconds, ascending, one array per level. The fifth value also decides
	/// unlocking the next level, or loading the win scene on level 3.
	/// </summary>
	private float[] lvl1Stars = {4f, 6f, 8f, 12f, 17f};
	private float[] lvl2Stars = {7f, 12f, 17f, 27f, 47f};
	private float[] lvl3Stars = {15f, 25f, 50f, 120f, 300f};

	private float[] lvlStars = new float[5];

	/// <summary>
	/// Kind (1–3) of the next ball. Update chooses it, and it is read when curBeast's animation
	/// fires "drop1".
	/// </summary>
	private int curItem;
	/// <summary>
	/// Countdown to the next throw. It starts at 3 and resets to 5 after each throw. It keeps
	/// counting while stopped, so the first throw of a run can come at once.
	/// </summary>
	private float dropDelay = 3f;
	/// <summary>
	/// True from load until "startEnd" and again after a ball falls. It freezes the timer, throws
	/// and OnGUI, and drains aBalls.
	/// </summary>
	private bool gameStop = true;
	/// <summary>
	/// showEnd and hideEnd fade the end panel in and out. Once the fade-in completes, starsTic runs
	/// the score count-up and the star reveal.
	/// </summary>
	private bool showEnd;
	private bool hideEnd;
	private bool start = true;
	private float endScore;
	private int level = 1;
	private GUIStyle textStyle = new GUIStyle();
	public AudioClip muz;
	private BannerView bannerView;
	public Font myFont;
	/// <summary>
	/// Seconds since the end panel became opaque. Star i may appear once this reaches 0.3*i.
	/// </summary>
	private float starTimer;
	private bool starsTic;
	/// <summary>
	/// Displayed end score, counting up toward endScore.
	/// </summary>
	private float scoreTic;
	public Texture rendT;
	private bool inEditor;
	private bool tutorial;
	private bool tutorialHide;
	
	/// <summary>
	/// These fields drive the tutorial panel's accelerating slide out of view.
	/// </summary>
	private float speed = 30f;
	private float startTime;
	private float journeyLength;
	private Vector3 startMarker;
	private Vector3 endMarker;
	private float smooth = 1f;	
	/// <summary>
	/// Throws of each kind in this scene. They are never reset and weight the spawn choice toward
	/// kinds thrown less.
	/// </summary>
	private float item1Count;
	private float item2Count;
	private float item3Count;

	private GameObject testGO;
	private Transform target;
	
	void Start() {
		Screen.orientation = ScreenOrientation.Portrait;
		
		// Example: a 640x960 screen with orthographicSize 5 gives vWidth = 0.667*5 ≈ 3.33 and
		// vHeight = 3.33/0.667 = 5.
		vWidth = ((float)Screen.width / Screen.height)  *  Camera.main.orthographicSize;
		vHeight = vWidth / ((float)Screen.width / Screen.height);
		level = PlayerPrefs.GetInt("curLevel");
		// Each level has its own background prefab, named by the level number.
		GameObject back = (GameObject)Instantiate(Resources.Load("oBack"+level));
		float bWidth = (back.GetComponent<SkinnedMeshRenderer>().bounds.extents.x);
		float[] backs = { 1.1f, 1.25f, 1.8f};
		// backs is indexed by level-1, so curLevel must be 1, 2 or 3. The factor stretches the
		// background past the screen width by a different amount per level.
		float backscale = backs[level-1] * vWidth / bWidth;
		back.transform.localScale = new Vector3(backscale,backscale);
		back.transform.position = new Vector3(0,0,25);
		bWidth = (GameObject.Find("ple_reklama").GetComponent<SpriteRenderer>().bounds.extents.x);
		// The banner strip is stretched horizontally to the view width, while its y scale stays a
		// fixed 1.22.
		backscale = vWidth / bWidth;
		GameObject.Find("ple_reklama").transform.localScale = new Vector3(1.22f*backscale,1.22f,1);
		
		
		GameObject.Find("sndMng").GetComponent<AudioSource>().clip = muz;
		// The music object survives scene loads, so its clip and enabled state carry over.
		DontDestroyOnLoad(GameObject.Find("sndMng"));
		// Disabling and then enabling the source makes it start again with the newly assigned clip
		// when it plays on awake. It stays off while the saved Music setting is off.
		GameObject.Find("sndMng").GetComponent<AudioSource>().enabled = false;
		GameObject.Find("sndMng").GetComponent<AudioSource>().enabled = PlayerPrefs.GetInt("Music") == 1;
		
		// The tutorial shows once, on level 1; the flag is cleared at once. Moving "start" +100 in
		// z is undone by the -100 move once the tutorial slides away. This script uses such ±100 z
		// moves to take HUD objects out of play and bring them back.
		if(PlayerPrefs.GetInt("Tutorial") == 1 && level == 1) {
			PlayerPrefs.SetInt("Tutorial", 0);
			Vector3 tpos = GameObject.Find("tut_back").transform.position;
			tpos.y = 0;
			GameObject.Find("tut_back").transform.position = tpos;
			gameStop = true;
			tutorial = true;
			GameObject.Find("start").transform.position = new Vector3(GameObject.Find("start").transform.position.x,GameObject.Find("start").transform.position.y,GameObject.Find("start").transform.position.z+100);
		} else {
			GameObject.Find("start").GetComponent<SmoothMoves.BoneAnimation>().Play("321");
		}
		// The timer HUD stays off until the "startEnd" event enables it.
		GameObject.Find("fill1").GetComponent<MeshRenderer>().enabled = false;
		GameObject.Find("fill2").GetComponent<MeshRenderer>().enabled = false;
		GameObject.Find("tTimer").GetComponent<MeshRenderer>().enabled = false;

		GameObject.Find("oStar1").renderer.enabled = false;
		GameObject.Find("oStar2").renderer.enabled = false;
		GameObject.Find("oStar3").renderer.enabled = false;
		GameObject.Find("oStar4").renderer.enabled = false;
		GameObject.Find("oStar5").renderer.enabled = false;
		
		GameObject.Find("star1").renderer.enabled = false;
		GameObject.Find("star2").renderer.enabled = false;
		GameObject.Find("star3").renderer.enabled = false;
		GameObject.Find("star4").renderer.enabled = false;
		GameObject.Find("star5").renderer.enabled = false;
		
		// How far each level's beasts overhang the screen edge. The left beast's centre sits at
		// extents-backDist-vWidth, so on level 1 its outer edge lies at -vWidth-0.18. The right
		// side mirrors this.
		float backDist1 = 0.18f;
		float backDist2 = 0.31f;
		float backDist3 = 0.44f;
		
		
		GameObject.Find("Beast1L").transform.position = new Vector3((GameObject.Find("Beast1L").GetComponent<SkinnedMeshRenderer>().bounds.extents.x)-backDist1-vWidth,GameObject.Find("Beast1L").transform.position.y,GameObject.Find("Beast1L").transform.position.z);
		GameObject.Find("Beast1R").transform.position = new Vector3(vWidth-(GameObject.Find("Beast1R").GetComponent<SkinnedMeshRenderer>().bounds.extents.x)+backDist1,GameObject.Find("Beast1R").transform.position.y,GameObject.Find("Beast1R").transform.position.z);

		GameObject.Find("Beast2L").transform.position = new Vector3((GameObject.Find("Beast2L").GetComponent<SkinnedMeshRenderer>().bounds.extents.x)-backDist2-vWidth,GameObject.Find("Beast2L").transform.position.y,GameObject.Find("Beast2L").transform.position.z);
		GameObject.Find("Beast2R").transform.position = new Vector3(vWidth-(GameObject.Find("Beast2R").GetComponent<SkinnedMeshRenderer>().bounds.extents.x)+backDist2,GameObject.Find("Beast2R").transform.position.y,GameObject.Find("Beast2R").transform.position.z);

		GameObject.Find("Beast3L").transform.position = new Vector3((GameObject.Find("Beast3L").GetComponent<SkinnedMeshRenderer>().bounds.extents.x)-backDist3-vWidth,GameObject.Find("Beast3L").transform.position.y,GameObject.Find("Beast3L").transform.position.z);
		GameObject.Find("Beast3R").transform.position = new Vector3(vWidth-(GameObject.Find("Beast3R").GetComponent<SkinnedMeshRenderer>().bounds.extents.x)+backDist3,GameObject.Find("Beast3R").transform.position.y,GameObject.Find("Beast3R").transform.position.z);
		
		// The animation events of all six beasts and the countdown arrive in SmoothMovesTrigger.
		// Only the "drop1" and "startEnd" tags are acted on.
		GameObject.Find("Beast1L").GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate( SmoothMovesTrigger );
		GameObject.Find("Beast1R").GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate( SmoothMovesTrigger );

		GameObject.Find("Beast2L").GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate( SmoothMovesTrigger );
		GameObject.Find("Beast2R").GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate( SmoothMovesTrigger );

		GameObject.Find("Beast3L").GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate( SmoothMovesTrigger );
		GameObject.Find("Beast3R").GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate( SmoothMovesTrigger );
			
		GameObject.Find("start").GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate( SmoothMovesTrigger );
		
		// The end panel and its children start fully transparent. Update tests end_back1's own
		// alpha to finish each fade.
		GameObject.Find("end_back1").renderer.material.SetColor("_Color", new Color(1f,1f,1f,0));
		for(int i = 0; i < GameObject.Find("end_back1").transform.childCount; i++) {
			GameObject.Find("end_back1").transform.GetChild(i).gameObject.renderer.material.SetColor("_Color", new Color(1f,1f,1f,0));	
		}

		textStyle.font = myFont;
		textStyle.alignment = TextAnchor.UpperCenter;
		textStyle.fontSize = 40;

		if(level == 1) {
			lvlStars[0] = lvl1Stars[0];
			lvlStars[1] = lvl1Stars[1];
			lvlStars[2] = lvl1Stars[2];
			lvlStars[3] = lvl1Stars[3];
			lvlStars[4] = lvl1Stars[4];
		}
		if(level == 2) {
			lvlStars[0] = lvl2Stars[0];
			lvlStars[1] = lvl2Stars[1];
			lvlStars[2] = lvl2Stars[2];
			lvlStars[3] = lvl2Stars[3];
			lvlStars[4] = lvl2Stars[4];
		}

		if(level == 3) {
			lvlStars[0] = lvl3Stars[0];
			lvlStars[1] = lvl3Stars[1];
			lvlStars[2] = lvl3Stars[2];
			lvlStars[3] = lvl3Stars[3];
			lvlStars[4] = lvl3Stars[4];
		}
	    // The bottom banner is created only outside the editor, which is why every bannerView call
	    // checks inEditor. It is loaded hidden, shown on the end panel, hidden on Play and
	    // destroyed before leaving the scene.
	    inEditor = Application.isEditor;
		if(!inEditor) 
		{
			bannerView = new BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", AdSize.Banner, AdPosition.Bottom);
			try {
				AdRequest request = new AdRequest.Builder().Build();
				bannerView.LoadAd(request);
				bannerView.Hide();
			} catch(System.Exception) {
				inEditor = false;
			}
		}
		testGO = GameObject.Find("star1");
	}
	
	private void Update() {
		if(!gameStop)
			timeCur+=Time.deltaTime;
		// The countdown runs even while stopped. Only the throw itself waits for play.
		dropDelay-=Time.deltaTime;
		if((!gameStop) && (dropDelay<=0)) {
			dropDelay = 5f;
			// Weights are 10/(count+1). Example: counts 0, 1 and 4 give 10, 5 and 2. A draw in
			// [0,17) up to 10 picks kind 1, above 10 up to 15 picks kind 2, and above 15 picks
			// kind 3.
			float prItem1 =(10f / (item1Count + 1));
			float prItem2 =(10f / (item2Count + 1));
			float prItem3 =(10f / (item3Count + 1));
			// The integer Random.Range excludes its upper bound, so this yields 1 or 2, an even
			// choice of side.
			if(Random.Range(1,3) == 1) { curBeast = "Beast"+level+"R"; } else { curBeast = "Beast"+level+"L"; }
			float randItem = Random.Range(0,prItem1 + prItem2 + prItem3);
			if(randItem <= prItem1) {
				curItem = 1;
				item1Count++;
			}
			if((randItem > prItem1) && (randItem <= (prItem2 + prItem1))) {
				curItem = 2;
				item2Count++;
			}
			if(randItem > (prItem1 + prItem2)) {
				curItem = 3;
				item3Count++;
			}
			// This only plays the throw animation. The ball is created when the animation fires
			// "drop1".
			GameObject.Find(curBeast).GetComponent<SmoothMoves.BoneAnimation>().Play("Item"+curItem);
			GameObject.Find(curBeast).renderer.enabled = true;
		}
		
		if(gameStop && aBalls.Count > 0) {
			Destroy(aBalls[0]);
			aBalls.RemoveAt(0);
		}
		// The score counts up at 2 per second, and the last step clamps to endScore. Example:
		// endScore 5.0 is shown in full after 2.5 s.
		if(starsTic && !hideEnd) {
			starTimer += Time.deltaTime;
			if((scoreTic + (2f*Time.deltaTime) <= endScore)) {
				scoreTic += Time.deltaTime * 2;
			} else {
				scoreTic = endScore;
			}
			GameObject.Find("tScores").GetComponent<TextMesh>().text = scoreTic.ToString("f1");
			float del = 0.3f;
			// Stars are revealed 0.3 s apart. Star i shows only if endScore is strictly above
			// lvlStars[i], while the unlock checks below use >=.
			for(int i = 0; i < lvlStars.Length; i++) {
				if(starTimer >= (del*i)) {
					if(!GameObject.Find("star"+(i+1)).renderer.enabled) {
						if(endScore > lvlStars[i]) {
							GameObject.Find("star"+(i+1)).GetComponent<SmoothMoves.BoneAnimation>().Play("Show");
							GameObject.Find("star"+(i+1)).renderer.enabled = true;	
						}
					}
				}
			}
			if(endScore >= lvl1Stars[4] && level == 1) {
				PlayerPrefs.SetInt("Lvl2", 1);
			}
			if(endScore >= lvl2Stars[4] && level == 2) {
				PlayerPrefs.SetInt("Lvl3", 1);
			}
			// The Won flag makes the win scene load only once. The banner is destroyed before the
			// scene changes.
			if(endScore >= lvl3Stars[4] && level == 3 && PlayerPrefs.GetInt("Won") == 0) {
				PlayerPrefs.SetInt("Won", 1);
				if(!inEditor) { bannerView.Destroy(); }
				Application.LoadLevel(3);
			}
		}
		
		if(tutorialHide) {
			// Distance grows with elapsed time times speed+smooth. smooth rises 20% each frame, so
			// the slide speeds up.
			float distCovered = ((Time.time - startTime) * (speed+smooth));
			smooth = smooth * 1.2f;
			float fracJourney = distCovered / journeyLength;
			GameObject.Find("tut_back").transform.position = Vector3.Lerp (startMarker, endMarker, fracJourney);
			// At 99% of the path the slide stops and the "321" countdown starts, with "start"
			// moved back into place.
			if(fracJourney >= 0.99) {
				tutorialHide = false;
				starTimer = 0f;
				scoreTic = 0f;
				start = true;
				GameObject.Find("start").GetComponent<SmoothMoves.BoneAnimation>().Play("321");
				GameObject.Find("start").transform.position = new Vector3(GameObject.Find("start").transform.position.x,GameObject.Find("start").transform.position.y,GameObject.Find("start").transform.position.z-100);
			}
		}
		if(showEnd) {
			// The fade-in finishes on the first frame that sees alpha at 1 or more, about 0.5 s at
			// 2 per second. That frame starts the score count-up.
			if(GameObject.Find("end_back1").renderer.material.GetColor("_Color").a >= 1f) {
				starsTic = true;
				starTimer = 0f;
				scoreTic = 0f;
				showEnd = false;
			}
			GameObject.Find("end_back1").renderer.material.SetColor("_Color", new Color(1f,1f,1f,GameObject.Find("end_back1").renderer.material.GetColor("_Color").a+2f*Time.deltaTime));
			for(int i = 0; i < GameObject.Find("end_back1").transform.childCount; i++) {
				// Children are set to the parent's new alpha plus one frame of time, so they run
				// slightly ahead of it.
				GameObject.Find("end_back1").transform.GetChild(i).gameObject.renderer.material.SetColor("_Color", new Color(1f,1f,1f,GameObject.Find("end_back1").renderer.material.GetColor("_Color").a+1f*Time.deltaTime));
			}
		}
		if(hideEnd) {
			// When the fade-out reaches 0 the countdown replays, and its "startEnd" event begins
			// the next run.
			if(GameObject.Find("end_back1").renderer.material.GetColor("_Color").a <= 0f) {
				hideEnd = false;
				start = true;
				GameObject.Find("start").GetComponent<SmoothMoves.BoneAnimation>().Play("321");
				GameObject.Find("start").transform.position = new Vector3(GameObject.Find("start").transform.position.x,GameObject.Find("start").transform.position.y,GameObject.Find("start").transform.position.z-100);

			}
			GameObject.Find("end_back1").renderer.material.SetColor("_Color", new Color(1f,1f,1f,GameObject.Find("end_back1").renderer.material.GetColor("_Color").a-2f*Time.deltaTime));
			for(int i = 0; i < GameObject.Find("end_back1").transform.childCount; i++) {
				GameObject.Find("end_back1").transform.GetChild(i).gameObject.renderer.material.SetColor("_Color", new Color(1f,1f,1f,GameObject.Find("end_back1").renderer.material.GetColor("_Color").a-1f*Time.deltaTime));
			}
		}
		if(aBalls.Count > 0) {
			for(int i = 0; i < aBalls.Count; i++) {
				// Half the ball's rendered width, so the edge tests below use the ball's side, not
				// its centre.
				ballSize = aBalls[i].renderer.bounds.size.x /2f;
				// A ball bounces only while it touches a side and moves outward, so it cannot
				// stick in the wall. Horizontal speed drops 20% (3 becomes -2.4), and vertical
				// speed is scaled by a random factor between 0.8 and 1.2.
				if((aBalls[i].transform.position.x+ballSize>=vWidth) && (aBalls[i].GetComponent<sBall>()._Vec.x>0)) {
					aBalls[i].GetComponent<sBall>()._Vec.x = (-aBalls[i].GetComponent<sBall>()._Vec.x * 0.8f);
					float rRand =  Random.Range(-1f,1f);
					aBalls[i].GetComponent<sBall>()._Vec.y += (aBalls[i].GetComponent<sBall>()._Vec.y*(rRand)*(0.2f));
				}
				if((aBalls[i].transform.position.x-ballSize<=-vWidth) && (aBalls[i].GetComponent<sBall>()._Vec.x<0)) {
					aBalls[i].GetComponent<sBall>()._Vec.x = (-aBalls[i].GetComponent<sBall>()._Vec.x * 0.8f);
					float rRand =  Random.Range(-1f,1f);
					aBalls[i].GetComponent<sBall>()._Vec.y += (aBalls[i].GetComponent<sBall>()._Vec.y*(rRand)*(0.2f));
				}
				// A ball whose top passes below the bottom edge ends the run. The time becomes the
				// score and the level's best is raised if beaten. The beasts stop and hide, the
				// HUD moves out, and every ball is destroyed.
				if(aBalls[i].transform.position.y + ballSize <= -(vHeight)) {
					
					endScore = timeCur;
					timeCur=0;
					Destroy(aBalls[i]);
					// i-- keeps the index in step after removal. The loop below then empties
					// aBalls, so the outer loop ends.
					aBalls.RemoveAt(i);i--;
					showEnd = true;
					gameStop = true;
					if(!inEditor) { bannerView.Show(); } 
					if(endScore > PlayerPrefs.GetFloat("Score"+level)) {
						PlayerPrefs.SetFloat("Score"+level,endScore);
					}
					GameObject.Find("Beast1L").GetComponent<SmoothMoves.BoneAnimation>().Stop();
					GameObject.Find("Beast1R").GetComponent<SmoothMoves.BoneAnimation>().Stop();
					GameObject.Find("Beast1L").renderer.enabled = false;
					GameObject.Find("Beast1R").renderer.enabled = false;

					GameObject.Find("Beast2L").GetComponent<SmoothMoves.BoneAnimation>().Stop();
					GameObject.Find("Beast2R").GetComponent<SmoothMoves.BoneAnimation>().Stop();
					GameObject.Find("Beast2L").renderer.enabled = false;
					GameObject.Find("Beast2R").renderer.enabled = false;

					GameObject.Find("Beast3L").GetComponent<SmoothMoves.BoneAnimation>().Stop();
					GameObject.Find("Beast3R").GetComponent<SmoothMoves.BoneAnimation>().Stop();
					GameObject.Find("Beast3L").renderer.enabled = false;
					GameObject.Find("Beast3R").renderer.enabled = false;
					
					GameObject.Find("oStar1").renderer.enabled = false;
					GameObject.Find("oStar2").renderer.enabled = false;
					GameObject.Find("oStar3").renderer.enabled = false;
					GameObject.Find("oStar4").renderer.enabled = false;
					GameObject.Find("oStar5").renderer.enabled = false;
					
					GameObject.Find("fill1").transform.position = new Vector3(GameObject.Find("fill1").transform.position.x,GameObject.Find("fill1").transform.position.y,GameObject.Find("fill1").transform.position.z+100);
					GameObject.Find("fill2").transform.position = new Vector3(GameObject.Find("fill2").transform.position.x,GameObject.Find("fill2").transform.position.y,GameObject.Find("fill2").transform.position.z+100);
					GameObject.Find("tTimer").transform.position = new Vector3(GameObject.Find("tTimer").transform.position.x,GameObject.Find("tTimer").transform.position.y,GameObject.Find("tTimer").transform.position.z+100);	
					GameObject.Find("tScores").GetComponent<TextMesh>().text = "0";
					curStar = 0;
					while(aBalls.Count > 0) {
						Destroy(aBalls[0]);
						aBalls.RemoveAt(0);
					}
				}
			}
		}
		
		for (int i = 0; i < Input.touchCount; ++i) {
			Vector3 touch = Camera.main.ScreenToWorldPoint(Input.touches[i].position);

			for(int k = 0; k < aBalls.Count; k++) {
				Vector3 rP = new Vector3(touch.x,touch.y,0);                    //starting point for the ray
               	RaycastHit cHit;
				// The ray starts at the touch and points against the swipe direction.
				Ray cRay = new Ray(rP, -Input.touches[i].deltaPosition*7f);
				// Touches count only in the lower half of the screen. The reach is seven times the
				// swipe delta, so faster swipes reach farther.
				if(touch.y<=0) {
					if(aBalls[k].GetComponent<SphereCollider>().Raycast(cRay, out cHit, (Input.touches[i].deltaPosition*7f).magnitude)) {
						// A ball takes a push only while _Touched is 0 or less, and each push sets
						// it to 0.25. Weight scales the push down: kind 3 (weight 0.24) keeps 76%.
						// Only upward swipes add vertical speed.
						if(aBalls[k].GetComponent<sBall>()._Touched <= 0) {
							aBalls[k].GetComponent<sBall>()._Vec.x += Input.touches[i].deltaPosition.x*0.1f*(1f-aBalls[k].GetComponent<sBall>().weight);
							if(Input.touches[i].deltaPosition.y>0)
								aBalls[k].GetComponent<sBall>()._Vec.y += Input.touches[i].deltaPosition.y*0.15f*(1f-aBalls[k].GetComponent<sBall>().weight);
							aBalls[k].GetComponent<sBall>()._Touched = 0.25f;
							 // The ball spins away from the side that was touched.
							 if((aBalls[k].transform.position.x) > (rP.x)) {
		               			aBalls[k].GetComponent<sBall>().rotation -= 0.5f;
		               		} else {
		               			aBalls[k].GetComponent<sBall>().rotation += 0.5f;
		               		}
						}
					}
				}
			}
		}
		
		Vector3 mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Cursor movement in world units since last frame. vMouse keeps the previous position.
		Vector3 delta = new Vector3(mPos.x-vMouse.x,mPos.y-vMouse.y,0);
		vMouse = mPos;
		Debug.DrawRay(vMouse, -delta*10f);

		if(level>0) {
			for(int k = 0; k < aBalls.Count; k++) {
				Vector3 rP = new Vector3(mPos.x,mPos.y,0);                    //starting point for the ray
				// The mouse pushes any ball whose collider bounds hold the cursor in the lower
				// half, with no button needed. It uses no weight scaling and no _Touched gate.
				if((aBalls[k].GetComponent<SphereCollider>().bounds.Contains(rP)) && rP.y<0) {
	                    if((aBalls[k].transform.position.x) > (rP.x)) {
	                    	aBalls[k].GetComponent<sBall>().rotation -= 0.5f;
	                    } else {
	                    	aBalls[k].GetComponent<sBall>().rotation += 0.5f;
	                    }
		                    	
						aBalls[k].GetComponent<sBall>()._Vec.x += delta.x*0.8f;
						if(delta.y > 0)
							aBalls[k].GetComponent<sBall>()._Vec.y += delta.y*0.8f;
	                	if(delta.y*3f > maxy) {
	                			maxy = delta.y*1f;
	                		}
	                    cols++;
				}
			}
		}
		
		if (Input.GetMouseButtonDown(0)) {
			Vector3 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			clickPos.z = 0;
				if(GameObject.Find("btnPlay").renderer.bounds.Contains(clickPos)) {
					// Play and Exit respond only once btnPlay is fully opaque. Play hides the
					// stars and starts the fade-out.
					if(GameObject.Find("btnPlay").renderer.material.GetColor("_Color").a >= 1f) {
						if(!inEditor) { bannerView.Hide(); } 
						for(int i = 1; i < 6; i++) {
							GameObject star = GameObject.Find("star"+i);
							star.renderer.enabled = false;
						}
						hideEnd = true;
						starsTic = false;
					}
				}
			if(GameObject.Find("btnExit").renderer.bounds.Contains(clickPos)) {
				if(GameObject.Find("btnPlay").renderer.material.GetColor("_Color").a >= 1f) {
					if(!inEditor) { bannerView.Destroy(); }  
						// Exit loads scene index 1.
						Application.LoadLevel(1);
				}
			}
			// Any click during the tutorial starts its slide toward endMarker.
			if(tutorial) {
				tutorial = false;
				tutorialHide = true;
				
				startTime = Time.time;
				endMarker = new Vector3(0,-9.7f,38);
				startMarker = GameObject.Find("tut_back").transform.position;
				journeyLength = Vector3.Distance(startMarker, endMarker);
			}
		}
	}
	
	public void SmoothMovesTrigger( SmoothMoves.UserTriggerEvent triggerEvent ) {
 		if(triggerEvent.tag == "drop1") {
			// The throw is ignored if the current beast is hidden, as it is after a run ends.
			if(!GameObject.Find(curBeast).renderer.enabled) {return;}
			SmoothMoves.BoneAnimation ba = GameObject.Find(curBeast).GetComponent<SmoothMoves.BoneAnimation>();
			GameObject rBall = newBall(curItem);

			// The ball appears at the beast's "items" bone. A left beast uses the inverse of the
			// bone's rotation. The starting velocity is 2 units toward the centre.
			rBall.transform.position = ba.GetBoneTransform("items").position;
			if(curBeast.Contains("R")) {
				rBall.transform.rotation = ba.GetBoneTransform("items").rotation;
			} else {
				rBall.transform.rotation = Quaternion.Inverse(ba.GetBoneTransform("items").rotation);
			}
			if(curBeast.Contains("L")) { 
				rBall.GetComponent<sBall>()._Vec = new Vector2(2f,0f);
			} else {
				rBall.GetComponent<sBall>()._Vec = new Vector2(-2f,0f);
			}
			aBalls.Add(rBall);
 		}
		// The countdown has finished. The run starts from zero, and the HUD is enabled and moved
		// back by -100 in z.
		if(triggerEvent.tag == "startEnd") {
			GameObject.Find("start").transform.position = new Vector3(GameObject.Find("start").transform.position.x,GameObject.Find("start").transform.position.y,GameObject.Find("start").transform.position.z+100);
			start = false;
			timeCur = 0;
			gameStop = false;
			starsTic = false;
			GameObject.Find("fill1").GetComponent<MeshRenderer>().enabled = true;
			GameObject.Find("fill2").GetComponent<MeshRenderer>().enabled = true;
			GameObject.Find("tTimer").GetComponent<MeshRenderer>().enabled = true;
			GameObject.Find("fill1").transform.position = new Vector3(GameObject.Find("fill1").transform.position.x,GameObject.Find("fill1").transform.position.y,GameObject.Find("fill1").transform.position.z-100);
			GameObject.Find("fill2").transform.position = new Vector3(GameObject.Find("fill2").transform.position.x,GameObject.Find("fill2").transform.position.y,GameObject.Find("fill2").transform.position.z-100);
			GameObject.Find("tTimer").transform.position = new Vector3(GameObject.Find("tTimer").transform.position.x,GameObject.Find("tTimer").transform.position.y,GameObject.Find("tTimer").transform.position.z-100);
		}
	}
	
	private GameObject newBall(int num) {
		// The prefab name combines level and kind. Weight is num*0.08, giving 0.08, 0.16 or 0.24,
		// which damps touch pushes on heavier balls.
		GameObject go = (GameObject)Instantiate(Resources.Load("pBall"+level+"_"+num));
		go.GetComponent<sBall>().weight = num*0.08f;
		go.GetComponent<sBall>().vHeight = vHeight;
		return go;
	}
	
	/// <summary>
	/// Draws nothing while stopped. OnGUI can run several times per frame, but each call reveals at
	/// most one in-game star.
	/// </summary>
	private void OnGUI() {
		if(gameStop) { return; }
		GameObject.Find("tTimer").GetComponent<TextMesh>().text = timeCur.ToString("F1");
		if(curStar < lvlStars.Length) {
			if(timeCur >= lvlStars[curStar]) {
				GameObject.Find("oStar"+(curStar+1)).GetComponent<SmoothMoves.BoneAnimation>().Play("Show");
				GameObject.Find("oStar"+(curStar+1)).renderer.enabled = true;
				curStar++;
			}
		}
		float cur = 0f;
		float p1,p2,p3,p4,p5;
		p1 = 0;
		p2 = 0;
		p3 = 0;
		p4 = 0;
		p5 = 0;
		// The progress bar has five segments, one per threshold interval, each filling linearly to
		// a fixed share. Together with the 6.71 and 5 base they reach 98.38% at most. Example:
		// level 1 at 5 s gives p1 = 7.20 and p2 = 11.09*0.5 ≈ 5.55, so cur ≈ 0.245.
		if(timeCur > lvlStars[0]) {
			p1 = 7.20f;
		} else {
			p1 = 7.20f*(timeCur/lvlStars[0]);
		}
		if(timeCur > lvlStars[1]) {
			p2 = 11.09f;
		} else if(timeCur < lvlStars[0]) {
			p2 = 0;
		} else {
			p2 = 11.09f*((timeCur-lvlStars[0])/(lvlStars[1]-lvlStars[0]));
		}

		if(timeCur > lvlStars[2]) {
			p3 = 16.56f;
		} else if(timeCur < lvlStars[1]) {
			p3 = 0;
		} else {
			p3 = 16.56f*((timeCur-lvlStars[1])/(lvlStars[2]-lvlStars[1]));
		}

		if(timeCur > lvlStars[3]) {
			p4 = 22.26f;
		} else if(timeCur < lvlStars[2]) {
			p4 = 0;
		} else {
			p4 = 22.26f*((timeCur-lvlStars[2])/(lvlStars[3]-lvlStars[2]));
		}
		if(timeCur > lvlStars[4]) {
			p5 = 29.56f;
		} else if(timeCur < lvlStars[3]) {
			p5 = 0;
		} else {
			p5 = 29.56f*((timeCur-lvlStars[3])/(lvlStars[4]-lvlStars[3]));
		}
		cur = ((6.71f+p1+p2+p3+p4+p5+5f)/100f);
		if(cur == 0) {cur = 0.01f;}
		// The cutoff is 1-cur, so a longer time lowers the cutoff on fill2's material.
		GameObject.Find("fill2").GetComponent<MeshRenderer>().material.SetFloat("_Cutoff", 1f-cur);
	}


}

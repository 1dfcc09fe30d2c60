/*
 * Runs the lobby. On first launch it seeds settings and per-level unlocks and scores in
 * PlayerPrefs. It then dresses the three level buttons with a lock, an unlocked marker, the best
 * score and up to five stars. Buttons tagged Button are collected once in Start. A press enlarges
 * any visible one under the pointer. A release resets every scale and acts on the visible button
 * under the pointer: it toggles saved music or sound, or it stores curLevel and loads scene 2 if
 * that level is unlocked. Escape quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class sLobby : MonoBehaviour
{
	// ++ Public variable ++
	public AudioClip muz;
	/// <summary>
	/// Filled once in Start. Update hit-tests these on every press and release.
	/// </summary>
	private List<GameObject> aButtons = new List<GameObject>();

	// ++ Private variable ++
	private float btnDelay;
	/// <summary>
	/// A score at or above an entry lights that star. For example, 9 on level 1 meets 4, 6 and 8,
	/// so stars 1 to 3 show.
	/// </summary>
	private float[] lvl1Stars = new float[] { 4, 6, 8, 12, 17 };
	private float[] lvl2Stars = new float[] { 7, 12, 17, 27, 47 };
	private float[] lvl3Stars = new float[] { 15, 25, 50, 120, 300 };
	/// <summary>
	/// Placeholder values that Start replaces from lvlBtn1's scale.
	/// </summary>
	private Vector3 smallV3 = new Vector3(1, 1, 0);
	private Vector3 bigV3 = new Vector3(1.2f, 1.2f, 0);

	void Awake() {
		// GetInt returns 0 for a missing key, so this runs only until Load is saved as 1. It
		// leaves level 1 unlocked, levels 2 and 3 locked, and music and sound on.
		if(PlayerPrefs.GetInt("Load") == 0) {
			PlayerPrefs.SetFloat("Score1", 0);
			PlayerPrefs.SetFloat("Score2", 0);
			PlayerPrefs.SetFloat("Score3", 0);
			PlayerPrefs.SetInt("Lvl1", 1);
			PlayerPrefs.SetInt("Lvl2", 0);
			PlayerPrefs.SetInt("Lvl3", 0);
			
			PlayerPrefs.SetInt("Load", 1);
			PlayerPrefs.SetInt("Won", 0);
			PlayerPrefs.SetInt("Sound", 1);
			PlayerPrefs.SetInt("Music", 1);
			PlayerPrefs.SetInt("Tutorial", 1);
		}
		DontDestroyOnLoad(GameObject.Find("sndMng"));
			
		// Disabling then enabling the persistent sound manager's AudioSource resets its playback
		// for this scene. It stays off while the saved Music setting is off.
		GameObject.Find("sndMng").GetComponent<AudioSource>().enabled = false;
		GameObject.Find("sndMng").GetComponent<AudioSource>().enabled = PlayerPrefs.GetInt("Music") == 1;

	}
	// Use this for initialization
	private void Start ()
	{
		GameObject.Find("sndMng").GetComponent<AudioSource>().clip = muz;
		// A new clip stops the source, so it is played again; a disabled source stays silent.
		GameObject.Find("sndMng").GetComponent<AudioSource>().Play();
		// The toggles show the saved Music and Sound settings.
		GameObject.Find("musicBtn").renderer.enabled = PlayerPrefs.GetInt("Music") == 1;
		// Each on/off pair shows exactly one half, matching the saved value.
		GameObject.Find("musicBtnOff").renderer.enabled = PlayerPrefs.GetInt("Music") == 0;
		GameObject.Find("soundBtn").renderer.enabled = PlayerPrefs.GetInt("Sound") == 1;
		GameObject.Find("soundBtnOff").renderer.enabled = PlayerPrefs.GetInt("Sound") == 0;
		// All level buttons share lvlBtn1's resting scale. The pressed size is 1.2x in x and y, so
		// 0.8 becomes 0.96.
		smallV3 = GameObject.Find("lvlBtn1").transform.localScale;
		bigV3 = new Vector3(smallV3.x * 1.2f, smallV3.y * 1.2f, smallV3.z);

		// Adding buttons to list
		GameObject[] tGO = GameObject.FindGameObjectsWithTag("Button");
		for (int i = 0; i < tGO.Length; i++)
		{
			aButtons.Add(tGO[i]);
		}

		// Getting Pref and turning on stars on different levels
		for (int i = 1; i < 4; i++)
		{
			string tS = i.ToString();
			// Builds keys such as Lvl2, Score2 and the button name lvlBtn2 from the loop index.
			GameObject tBtn = GameObject.Find("lvlBtn" + tS);

			for (int c = 0; c < tBtn.transform.childCount; c++)
			{
				GameObject cBtn = tBtn.transform.GetChild(c).gameObject;
				switch(cBtn.name)
				{
					case "Act":
						// These cases only switch renderers on, so a child stays as the scene set
						// it unless its condition holds.
						if (PlayerPrefs.GetInt("Lvl" + tS) == 1) cBtn.renderer.enabled = true;
						break;
					case "lobbyStar1":
						if (i == 1 && PlayerPrefs.GetFloat("Score" + tS) >= lvl1Stars[0]) cBtn.renderer.enabled = true;
						if (i == 2 && PlayerPrefs.GetFloat("Score" + tS) >= lvl2Stars[0]) cBtn.renderer.enabled = true;
						if (i == 3 && PlayerPrefs.GetFloat("Score" + tS) >= lvl3Stars[0]) cBtn.renderer.enabled = true;
						break;
					case "lobbyStar2":
						if (i == 1 && PlayerPrefs.GetFloat("Score" + tS) >= lvl1Stars[1]) cBtn.renderer.enabled = true;
						if (i == 2 && PlayerPrefs.GetFloat("Score" + tS) >= lvl2Stars[1]) cBtn.renderer.enabled = true;
						if (i == 3 && PlayerPrefs.GetFloat("Score" + tS) >= lvl3Stars[1]) cBtn.renderer.enabled = true;
						break;
					case "lobbyStar3":
						if (i == 1 && PlayerPrefs.GetFloat("Score" + tS) >= lvl1Stars[2]) cBtn.renderer.enabled = true;
						if (i == 2 && PlayerPrefs.GetFloat("Score" + tS) >= lvl2Stars[2]) cBtn.renderer.enabled = true;
						if (i == 3 && PlayerPrefs.GetFloat("Score" + tS) >= lvl3Stars[2]) cBtn.renderer.enabled = true;
						break;
					case "lobbyStar4":
						if (i == 1 && PlayerPrefs.GetFloat("Score" + tS) >= lvl1Stars[3]) cBtn.renderer.enabled = true;
						if (i == 2 && PlayerPrefs.GetFloat("Score" + tS) >= lvl2Stars[3]) cBtn.renderer.enabled = true;
						if (i == 3 && PlayerPrefs.GetFloat("Score" + tS) >= lvl3Stars[3]) cBtn.renderer.enabled = true;
						break;
					case "lobbyStar5":
						if (i == 1 && PlayerPrefs.GetFloat("Score" + tS) >= lvl1Stars[4]) cBtn.renderer.enabled = true;
						if (i == 2 && PlayerPrefs.GetFloat("Score" + tS) >= lvl2Stars[4]) cBtn.renderer.enabled = true;
						if (i == 3 && PlayerPrefs.GetFloat("Score" + tS) >= lvl3Stars[4]) cBtn.renderer.enabled = true;
						break;
					case "lock":
						// The lock is the one child switched both ways: it shows while the level's
						// Lvl key is 0.
						if (PlayerPrefs.GetInt("Lvl" + tS) == 0) cBtn.renderer.enabled = true; else cBtn.renderer.enabled = false;
						break;
					case "tScore":
						// Scores show with one decimal, e.g. 12.34 as "12.3", and only on unlocked
						// levels.
						if (PlayerPrefs.GetInt("Lvl" + tS) == 1) cBtn.GetComponent<TextMesh>().text = PlayerPrefs.GetFloat("Score" + tS).ToString("F1");
						break;
				}
			}
		}

	}
	
	// Update is called once per frame
	private void Update ()
	{


		// Every release first returns all buttons to their resting scale (level buttons to
		// smallV3, others to 1,1,1), undoing any press enlargement.
		if (Input.GetMouseButtonUp(0))
		{
			for (int i = 0; i < aButtons.Count; i++)
			{
				if (aButtons[i].name.Contains("lvlBtn")) aButtons[i].transform.localScale = smallV3;
					else aButtons[i].transform.localScale = new Vector3(1, 1, 1);

				Vector3 mousePos3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				mousePos3.z = 0;
				// The renderer check means only the visible half of each on/off pair reacts.
				if (aButtons[i].renderer.bounds.Contains(mousePos3) && aButtons[i].renderer.enabled == true && btnDelay > 0.1f)
				{
					switch (aButtons[i].name)
					{
						case "musicBtn":
							GameObject.Find("musicBtn").renderer.enabled = false;
							GameObject.Find("musicBtnOff").renderer.enabled = true;
							GameObject.Find("sndMng").GetComponent<AudioSource>().enabled = false;
							// Saved so that Awake and Start restore the same state on later
							// visits.
							PlayerPrefs.SetInt("Music", 0);
							btnDelay = 0;
							break;
						case "musicBtnOff":
							GameObject.Find("musicBtn").renderer.enabled = true;
							GameObject.Find("musicBtnOff").renderer.enabled = false;
							GameObject.Find("sndMng").GetComponent<AudioSource>().enabled = true;
							PlayerPrefs.SetInt("Music", 1);
							btnDelay = 0;
							break;
						case "soundBtn":
							GameObject.Find("soundBtn").renderer.enabled = false;
							GameObject.Find("soundBtnOff").renderer.enabled = true;
							PlayerPrefs.SetInt("Sound", 0);
							btnDelay = 0;
							break;
						case "soundBtnOff":
							GameObject.Find("soundBtn").renderer.enabled = true;
							GameObject.Find("soundBtnOff").renderer.enabled = false;
							PlayerPrefs.SetInt("Sound", 1);
							btnDelay = 0;
							break;
						case "lvlBtn1":
							// curLevel is written before the unlock test, so tapping a locked
							// level changes it without loading. Level 1 always loads.
							PlayerPrefs.SetInt("curLevel",1);
							Application.LoadLevel(2);
							break;
						case "lvlBtn2":
							PlayerPrefs.SetInt("curLevel",2);
							if(PlayerPrefs.GetInt("Lvl2")==1)Application.LoadLevel(2);
							break;
						case "lvlBtn3":
							PlayerPrefs.SetInt("curLevel",3);
							if(PlayerPrefs.GetInt("Lvl3")==1)Application.LoadLevel(2);
							break;
					}
				}
			}
		}

		// Counted after the release handling, so a toggle that reset it needs more than 0.1 s of
		// later frames before another toggle counts.
		btnDelay += Time.deltaTime;

		if (Input.GetMouseButtonDown(0))
		{
			Vector3 mousePos2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos2.z = 0;
			for (int i = 0; i < aButtons.Count; i++)
			{
				// Only visible buttons under the press point are enlarged.
				if (aButtons[i].renderer.bounds.Contains(mousePos2) && aButtons[i].renderer.enabled == true)
				{
					aButtons[i].transform.localScale = bigV3;
				}
			}
		}
		// Escape also receives the Android back button in Unity.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}

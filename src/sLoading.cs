/*
 * Runs the opening scene as a chain of per-frame flags. The black overlay starts fading out
 * (blackOff is true at start), then waits for a tap that fades it back in and hides the logo, then
 * fades out again. After that second fade-out the bear eases to a fixed point and then bobs, and
 * the Play button starts responding. The sndMng object is kept alive across the scene load.
 */
using UnityEngine;

public class sLoading : MonoBehaviour
{
	private bool blackOn;
	private bool blackOff = true;
	private bool tapLogo;
	private bool tapStart;
	/// <summary>
	/// Play's scale as captured in Start, used both for the 1.2x press size and for restoring the
	/// button.
	/// </summary>
	private Vector3 btnScale = new Vector3();

	private void Start()
	{
		// Keeps the sound manager alive through the Application.LoadLevel(1) below.
		DontDestroyOnLoad(GameObject.Find("sndMng"));
		btnScale = GameObject.Find("btnPlay").transform.localScale;
	}

	// Update is called once per frame
	private void Update()
	{
		if (BearGlide)
		{
			// Each frame adds 0.003·sin(Time.time) to y, so the bear drifts up while the sine is
			// positive and down while it is negative, repeating about every 6.3 seconds.
			GameObject.Find("bear").transform.position = new Vector3(GameObject.Find("bear").transform.position.x, GameObject.Find("bear").transform.position.y + 0.003f * Mathf.Sin(Time.time), GameObject.Find("bear").transform.position.z);
		}
		if (BearMove)
		{
			// speed+smooth starts at 13 and falls toward 3 as smooth loses 10% per frame, and this
			// rate is multiplied by the whole elapsed time. After a few seconds the bear covers
			// about 3 units per second.
			float distCovered = (Time.time - startTime) * (speed + smooth);
			smooth = smooth * 0.9f;
			float fracJourney = distCovered / journeyLength;
			GameObject.Find("bear").transform.position = Vector3.Lerp(startMarker, endMarker, fracJourney);
			// Lerp clamps the fraction at 1, so an overshoot still lands on endMarker.
			if (fracJourney >= 0.99)
			{
				BearMove = false;
				BearGlide = true;
			}
		}

		if (blackOn)
		{
			// The check runs before the step. In the frame it passes, blackOff turns on, and its
			// block takes away the same 0.5·deltaTime added here.
			if (GameObject.Find("black").renderer.material.GetColor("_Color").a >= 1)
			{

				blackOn = false;
				if (GameObject.Find("logo").renderer.enabled)
				{
					GameObject.Find("logo").renderer.enabled = false;
				}
				blackOff = true;
			}
			GameObject.Find("black").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, GameObject.Find("black").renderer.material.GetColor("_Color").a + 0.5f * Time.deltaTime));
		}
		if (blackOff)
		{
			// The first fade-out leaves the logo showing and waits for a tap. The second fade-out,
			// with the logo hidden, starts the bear and enables Play.
			if (GameObject.Find("black").renderer.material.GetColor("_Color").a <= 0.01f)
			{
				blackOff = false;
				if (GameObject.Find("logo").renderer.enabled)
				{
					tapLogo = true;
				}
				else
				{
					tapStart = true;
					startTime = Time.time;
					// Target point (2.55, -5.1, 5).
					endMarker = 2.55f * Vector3.right + -5.1f * Vector3.up + 5f * Vector3.forward;
					startMarker = GameObject.Find("bear").transform.position;
					journeyLength = Vector3.Distance(startMarker, endMarker);
					BearMove = true;
				}
			}
			GameObject.Find("black").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, GameObject.Find("black").renderer.material.GetColor("_Color").a - 0.5f * Time.deltaTime));
		}
		if (tapLogo && Input.GetMouseButtonDown(0))
		{
			tapLogo = false;
			blackOn = true;
		}

		// If Start
		if (tapStart && Input.GetMouseButtonDown(0))
		{
			// z is forced to 0 so the tap is tested against the button's bounds in the z = 0
			// plane.
			Vector3 mousePos2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos2.z = 0;
			if (GameObject.Find("btnPlay").renderer.bounds.Contains(mousePos2))
			{
				// Pressing Play enlarges it 1.2x from its scale at start. Only releasing inside
				// its bounds loads scene 1; any release restores its scale.
				GameObject.Find("btnPlay").transform.localScale = new Vector3(btnScale.x * 1.2f, btnScale.y * 1.2f, 1);
			}
		}
		if (tapStart && Input.GetMouseButtonUp(0))
		{
			Vector3 mousePos3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos3.z = 0;
			if (GameObject.Find("btnPlay").renderer.bounds.Contains(mousePos3))
			{
				Application.LoadLevel(1);
			}
			GameObject.Find("btnPlay").transform.localScale = btnScale;
		}

	}

	/// <summary>
	/// True while the bear lerps toward endMarker. It hands over to BearGlide at the end.
	/// </summary>
	private bool BearMove;
	private bool BearGlide;
	private float speed = 3.0f;
	/// <summary>
	/// Extra speed that decays by 10% each frame the bear moves.
	/// </summary>
	private float smooth = 10f;
	private Vector3 startMarker;
	private Vector3 endMarker;
	private float startTime;
	private float journeyLength;
	private Transform target;

}

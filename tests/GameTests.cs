// The jobs of DESIGN.md, each run through the scenes the example builds and the commands it takes.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share static engine state: scene, prefs, input and banner state. xUnit runs the tests
/// of one class one after another, and each test starts by loading a scene.
/// </summary>
public class GameTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Searches only the direct children and returns null when none matches; it throws if the
	/// parent itself is missing.
	/// </summary>
	static GameObject Child(string parent, string name)
	{
		Transform t = Find(parent).transform;
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.name == name) return t.GetChild(i).gameObject;
		}
		return null;
	}

	/// <summary>
	/// A negative score1 leaves prefs empty, as on a first run; otherwise level 1 is unlocked with
	/// that best score, and Lvl2 is set as given.
	/// </summary>
	static void Lobby(float score1, int lvl2)
	{
		PlayerPrefs.DeleteAll();
		if (score1 >= 0)
		{
			PlayerPrefs.SetInt("Load", 1);
			PlayerPrefs.SetInt("Lvl1", 1);
			PlayerPrefs.SetFloat("Score1", score1);
			PlayerPrefs.SetInt("Lvl2", lvl2);
		}
		Scenes.Load(1);
	}

	/// <summary>
	/// Goes straight to the round scene with the given level and tutorial flag, skipping the intro
	/// and the lobby.
	/// </summary>
	static sJungle Level(int level, int tutorial)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Load", 1);
		PlayerPrefs.SetInt("Lvl1", 1);
		PlayerPrefs.SetInt("Tutorial", tutorial);
		PlayerPrefs.SetInt("curLevel", level);
		Scenes.Load(2);
		return Find("scripts").GetComponent<sJungle>();
	}

	/// <summary>
	/// Prefabs are not in the scene, so this stays null until an item has been thrown into it.
	/// </summary>
	static sBall Ball()
	{
		return GameObject.scene.Select(g => g.GetComponent<sBall>()).FirstOrDefault(b => b != null);
	}

	// Ends the round with this score as soon as an item is in play (it drops below the bottom), then waits.
	static void End(sJungle jungle, float score, string wait = "wait 2")
	{
		// Waits up to 600 frames, ten seconds, for the first item.
		for (int i = 0; i < 600 && Ball() == null; i++) Application.Frame();
		// Sets timeCur one frame short of the score, one frame being 1/60 s, and moves the item
		// below the view's bottom edge at y -5.
		jungle.timeCur = score - 1 / 60f;
		Ball().transform.position = new Vector3(0, -6, 0);
		Run(wait);
	}

	static void Run(params string[] commands)
	{
		// Uses the same parser that reads standard input.
		foreach (string c in commands) Program.Command(c);
	}

	[Fact]
	public void IntroRevealsLogoThenBearAndLoadsLobbyOnlyOnPlay()
	{
		Scenes.Load(0);
		// The intro is checked by time: the logo is shown at 2.5 s and hidden by 7 s, and the bear
		// is near x 2.55 by 10 s. The taps at screen (100, 1800), about world (-2.29, 4.38), don't
		// change this.
		Run("wait 2.5");
		Assert.True(Find("logo").renderer.enabled);
		Run("tap 100 1800", "wait 4.5");
		Assert.False(Find("logo").renderer.enabled);
		Run("wait 3");
		Assert.Equal(2.55f, Find("bear").transform.position.x, 1);
		Run("tap 100 1800", "wait 0.2");
		Assert.Equal(0, Application.loadedLevel);
		// Screen (540, 576) is world (0, -2), btnPlay's centre: x = (540/540 - 1) × 2.8125 = 0 and
		// y = (576/960 - 1) × 5 = -2. Press and release are set by hand so the pressed scale can
		// be read between the two frames.
		Input.mousePosition = new Vector3(540, 576, 0);
		Input.mouseDown = true;
		Application.Frame();
		Assert.Equal(1.2f, Find("btnPlay").transform.localScale.x);
		Input.mouseUp = true;
		Run("wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LobbySeedsFirstRunAndShowsLocksScoresAndStars()
	{
		Lobby(-1, 0);
		// With empty prefs the lobby seeds level 1 unlocked, level 2 locked and the tutorial on.
		Assert.Equal(1, PlayerPrefs.GetInt("Lvl1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Lvl2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		Lobby(7, 1);
		// A score of 7 shows "7.0" and lights stars up to the second. Level 2, unlocked but
		// unplayed, shows "0.0", and locked level 3 shows its lock and no text.
		Assert.Equal("7.0", Child("lvlBtn1", "tScore").GetComponent<TextMesh>().text);
		Assert.True(Child("lvlBtn1", "Act").renderer.enabled);
		Assert.True(Child("lvlBtn1", "lobbyStar2").renderer.enabled);
		Assert.False(Child("lvlBtn1", "lobbyStar3").renderer.enabled);
		Assert.False(Child("lvlBtn1", "lock").renderer.enabled);
		Assert.True(Child("lvlBtn2", "Act").renderer.enabled);
		Assert.Equal("0.0", Child("lvlBtn2", "tScore").GetComponent<TextMesh>().text);
		Assert.True(Child("lvlBtn3", "lock").renderer.enabled);
		Assert.False(Child("lvlBtn3", "Act").renderer.enabled);
		Assert.Equal("", Child("lvlBtn3", "tScore").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void LobbyStarLightsAtAScoreEqualToItsThreshold()
	{
		// A score of exactly 6 still lights the second star, so reaching the threshold counts.
		Lobby(6, 0);
		Assert.True(Child("lvlBtn1", "lobbyStar2").renderer.enabled);
		Assert.False(Child("lvlBtn1", "lobbyStar3").renderer.enabled);
	}

	[Fact]
	public void LobbyLoadsAnUnlockedLevelAndStaysOnALockedOne()
	{
		Lobby(0, 0);
		// Screen y 480 is world -2.5, the locked button 3: curLevel becomes 3 but the lobby stays.
		// Screen y 1440 is world 2.5, button 1, which loads the round.
		Run("wait 0.5", "tap 540 480", "wait 0.1");
		Assert.Equal(3, PlayerPrefs.GetInt("curLevel"));
		Assert.Equal(1, Application.loadedLevel);
		Run("tap 540 1440", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("curLevel"));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void LobbyTogglesMusicAndSoundAndEnlargesAPressedButton()
	{
		Lobby(-1, 0);
		AudioSource music = Find("sndMng").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Same(Find("scripts").GetComponent<sLobby>().muz, music.clip);
		Run("wait 0.5");
		// Screen (252, 192) is world (-1.5, -4), the music button; (828, 192) is (1.5, -4), the
		// sound button.
		Input.mousePosition = new Vector3(252, 192, 0);
		Input.mouseDown = true;
		Application.Frame();
		Assert.Equal(1.2f, Find("musicBtn").transform.localScale.x);
		Input.mouseUp = true;
		Application.Frame();
		Assert.Equal(1f, Find("musicBtn").transform.localScale.x);
		Assert.False(Find("musicBtn").renderer.enabled);
		Assert.True(Find("musicBtnOff").renderer.enabled);
		Assert.False(music.enabled);
		Run("wait 0.5", "tap 828 192");
		Assert.False(Find("soundBtn").renderer.enabled);
		Assert.True(Find("soundBtnOff").renderer.enabled);
		Run("wait 0.5", "tap 540 1440", "wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(music.enabled);
		// Reloading the lobby keeps the prefs, so both off states come back, and tapping each
		// button again turns it on.
		Scenes.Load(1);
		Assert.False(Find("musicBtn").renderer.enabled);
		Assert.True(Find("musicBtnOff").renderer.enabled);
		Assert.False(Find("sndMng").GetComponent<AudioSource>().enabled);
		Assert.True(Find("soundBtnOff").renderer.enabled);
		Run("wait 0.5", "tap 252 192");
		Assert.True(Find("musicBtn").renderer.enabled);
		Assert.False(Find("musicBtnOff").renderer.enabled);
		Assert.True(Find("sndMng").GetComponent<AudioSource>().isPlaying);
		Run("wait 0.5", "tap 828 192");
		Assert.True(Find("soundBtn").renderer.enabled);
		Assert.False(Find("soundBtnOff").renderer.enabled);
	}

	[Fact]
	public void LobbyEscapeQuits()
	{
		Lobby(0, 0);
		// Program prints "quit" after this frame.
		Run("key Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LevelShowsTheTutorialOnceAndStartsTheCountdown()
	{
		Level(1, 1);
		// With the flag set, tut_back sits at y 0 rather than its built 10, the countdown waits
		// and the flag is already cleared. A tap at screen centre, world (0, 0), starts the
		// countdown and moves tut_back to -9.7 within a second.
		Assert.Equal(0f, Find("tut_back").transform.position.y);
		Assert.Null(Find("start").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
		Run("tap 540 960", "wait 1");
		Assert.Equal(-9.7f, Find("tut_back").transform.position.y, 3);
		Assert.Equal("321", Find("start").GetComponent<SmoothMoves.BoneAnimation>().playing);
		// Level 2 counts down at once even with the flag set, and it instantiates its own
		// background. The beasts are placed from the view edge; 2.8125 is half the view width, 5 ×
		// 1080 / 1920.
		Level(2, 1);
		Assert.Equal("321", Find("start").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Assert.NotNull(Find("oBack2(Clone)"));
		Assert.Equal(0.75f - 0.18f - 2.8125f, Find("Beast1L").transform.position.x, 3);
		Assert.Equal(2.8125f - 0.75f + 0.44f, Find("Beast3R").transform.position.x, 3);
		Assert.Equal(0f, Find("Beast1L").transform.position.z);
	}

	[Fact]
	public void RoundThrowsItemsThatFallAndAnUpwardSwipeInTheLowerHalfLifts()
	{
		Level(1, 0);
		// 3.6 s covers the 3 s countdown and a first throw. The k in pBall1_k sets the weight to k
		// × 0.08, and the item moves toward the middle while falling.
		Run("wait 3.6");
		sBall ball = Ball();
		Assert.StartsWith("pBall1_", ball.gameObject.name);
		Assert.Equal(int.Parse(ball.gameObject.name.Substring(7, 1)) * 0.08f, ball.weight, 4);
		Assert.True(ball.transform.position.x * ball._Vec.x < 0);
		Assert.True(ball._Vec.y < 0);
		ball.transform.position = new Vector3(0, 2, 0);
		ball._Vec = new Vector2(0, 0);
		// Screen y 1344 is world 2, the upper half, so there is no lift; screen y 576 is world -2,
		// where the item gets an upward speed of 0.25.
		Run("swipe 540 1344 0 50");
		Assert.True(ball._Vec.y < 0);
		ball.transform.position = new Vector3(0, -2, 0);
		Run("swipe 540 576 0 50");
		Assert.Equal(0.25f, ball._Vec.y);
		Assert.True(ball.transform.position.y > -2);
	}

	[Fact]
	public void ItemsAreClampedDampedAboveTheMiddleAndBounceOffTheWalls()
	{
		Level(1, 0);
		Run("wait 3.6");
		sBall ball = Ball();
		ball.transform.position = new Vector3(0, 2.5f, 0);
		ball._Vec = new Vector2(5, 5);
		ball.rotation = 9;
		// Above the middle, a speed of (5, 5) is clamped to (0.1, 0.25) and y is then divided by
		// 1.0625; rotation 9 becomes 3. Below the middle the y clamp is -0.2 with no damping. At x
		// 2.5, a rightward 0.1 turns into -0.08.
		Run("wait 0.017");
		Assert.Equal(0.1f, ball._Vec.x);
		Assert.Equal(0.25f / 1.0625f, ball._Vec.y, 4);
		Assert.Equal(3f, ball.rotation);
		ball.transform.position = new Vector3(0, -2, 0);
		ball._Vec = new Vector2(-5, -5);
		Run("wait 0.017");
		Assert.Equal(-0.1f, ball._Vec.x);
		Assert.Equal(-0.2f, ball._Vec.y);
		ball.transform.position = new Vector3(2.5f, 0, 0);
		ball._Vec = new Vector2(0.1f, 0);
		Run("wait 0.017");
		Assert.Equal(-0.08f, ball._Vec.x, 4);
	}

	[Fact]
	public void RoundDisplayShowsTimeStarsAndTheBarCutoff()
	{
		sJungle jungle = Level(1, 0);
		// 3.05 s is 183 frames, past the countdown. Each one-frame wait moves timeCur on by 1/60,
		// so the first cutoff is checked at 2 + 1/60 s.
		Run("wait 3.05");
		Material fill = Find("fill2").renderer.material;
		jungle.timeCur = 2;
		Run("wait 0.017");
		Assert.Equal(1 - (6.71f + 7.2f * (2 + 1 / 60f) / 4 + 5) / 100, fill.GetFloat("_Cutoff"), 4);
		Assert.False(Find("oStar1").renderer.enabled);
		// At 5 s the timer reads "5.0" and only the first top star is lit; at 20 s the bar sums
		// all six pieces plus 5.
		jungle.timeCur = 5;
		Run("wait 0.017");
		Assert.InRange(fill.GetFloat("_Cutoff"), 0.75f, 0.76f);
		Assert.Equal("5.0", Find("tTimer").GetComponent<TextMesh>().text);
		Assert.True(Find("oStar1").renderer.enabled);
		Assert.False(Find("oStar2").renderer.enabled);
		jungle.timeCur = 20;
		Run("wait 0.017");
		Assert.Equal(1 - (6.71f + 7.2f + 11.09f + 16.56f + 22.26f + 29.56f + 5) / 100, fill.GetFloat("_Cutoff"), 4);
	}

	[Fact]
	public void RoundEndsWhenAnItemFallsAndShowsScoreAndStars()
	{
		sJungle jungle = Level(1, 0);
		// After 6 s the end panel and buttons are opaque; a score of 10 gives three stars and
		// leaves level 2 locked.
		End(jungle, 10, "wait 6");
		Assert.Equal(10f, PlayerPrefs.GetFloat("Score1"), 3);
		Assert.Null(Ball());
		Assert.False(Find("Beast1L").renderer.enabled);
		Assert.Null(Find("Beast1R").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Assert.True(Find("end_back1").renderer.material.GetColor("_Color").a >= 1);
		Assert.True(Find("btnExit").renderer.material.GetColor("_Color").a >= 1);
		Assert.Equal("10.0", Find("tScores").GetComponent<TextMesh>().text);
		Assert.True(Find("star3").renderer.enabled);
		Assert.False(Find("star4").renderer.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("Lvl2"));
	}

	[Fact]
	public void RoundKeepsTheBestScoreAndUnlocksPastTheFifthThreshold()
	{
		sJungle jungle = Level(1, 0);
		// A lower score keeps the stored best of 50; a score of 18 on level 1 unlocks level 2, and
		// 48 on level 2 unlocks level 3.
		PlayerPrefs.SetFloat("Score1", 50);
		End(jungle, 18);
		Assert.Equal(50f, PlayerPrefs.GetFloat("Score1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Lvl2"));
		jungle = Level(2, 0);
		End(jungle, 48);
		Assert.Equal(1, PlayerPrefs.GetInt("Lvl3"));
	}

	[Fact]
	public void WinningLevelThreeLoadsTheWinSceneOnlyTheFirstTime()
	{
		sJungle jungle = Level(3, 0);
		// Winning level 3 sets Won and loads scene 3. Scenes.Load keeps prefs, so the second win,
		// with Won already set, stays on scene 2.
		End(jungle, 301);
		Assert.Equal(1, PlayerPrefs.GetInt("Won"));
		Assert.Equal(3, Application.loadedLevel);
		Scenes.Load(2);
		End(Find("scripts").GetComponent<sJungle>(), 301);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void EndScreenPlayStartsANewRoundOnceShownAndExitLoadsTheLobby()
	{
		sJungle jungle = Level(1, 0);
		End(jungle, 5, "wait 0.1");
		// Screen (348, 576) is world (-1, -2), the end panel's play button. The first tap, 0.1 s
		// after the round ends, leaves the panel up. The second tap starts a new round: stars
		// hidden, panel clear and the countdown replaying.
		Run("tap 348 576", "wait 1");
		Assert.True(Find("end_back1").renderer.material.GetColor("_Color").a >= 1);
		Run("tap 348 576", "wait 1");
		Assert.False(Find("star1").renderer.enabled);
		Assert.True(Find("end_back1").renderer.material.GetColor("_Color").a <= 0);
		Assert.Equal("321", Find("start").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Run("wait 3");
		Assert.True(jungle.timeCur > 0);
		End(jungle, 2);
		// Screen (732, 576) is world (1, -2), the exit button.
		Run("tap 732 576", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void BannerLoadsHiddenShowsAtRoundEndHidesOnPlayAndGoesOnExit()
	{
		sJungle jungle = Level(1, 0);
		// The banner loads hidden with the round, is shown at round end, hidden by play and
		// destroyed by exit.
		Assert.Equal("hidden", GoogleMobileAds.Android.AndroidBannerClient.state);
		End(jungle, 2);
		Assert.Equal("shown", GoogleMobileAds.Android.AndroidBannerClient.state);
		Run("tap 348 576");
		Assert.Equal("hidden", GoogleMobileAds.Android.AndroidBannerClient.state);
		End(jungle, 2);
		Run("tap 732 576");
		Assert.Equal("destroyed", GoogleMobileAds.Android.AndroidBannerClient.state);
	}

	[Fact]
	public void WinSceneSlidesTheBearThenPlaysFlowersAndATapReturnsToTheLobby()
	{
		Scenes.Load(3);
		// A tap one second in does not leave the scene. By 2.1 s the bear has reached x 0 and both
		// flowers are playing, and a tap then returns to the lobby.
		Run("wait 1", "tap 540 960");
		Assert.Equal(3, Application.loadedLevel);
		Run("wait 1.1");
		Assert.Equal(0f, Find("bear").transform.position.x, 1);
		Assert.Equal("flora", Find("flower1").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Assert.Equal("flora2", Find("flower2").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Run("tap 540 960", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}
}

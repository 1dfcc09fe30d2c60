// The jobs of DESIGN.md, each run through the scenes the example builds and the commands it takes.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	static GameObject Child(string parent, string name)
	{
		Transform t = Find(parent).transform;
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.name == name) return t.GetChild(i).gameObject;
		}
		return null;
	}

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

	static sJungle Level(int level, int tutorial)
	{
		PlayerPrefs.DeleteAll();
		foreach (string key in new[] { "Load", "Lvl1", "Lvl2", "Lvl3" }) PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("Tutorial", tutorial);
		PlayerPrefs.SetInt("curLevel", level);
		Scenes.Load(2);
		return Find("scripts").GetComponent<sJungle>();
	}

	static sBall Ball()
	{
		return GameObject.scene.Select(g => g.GetComponent<sBall>()).FirstOrDefault(b => b != null);
	}

	static void Run(params string[] commands)
	{
		foreach (string c in commands) Program.Command(c);
	}

	[Fact]
	public void IntroRevealsLogoThenBearAndLoadsLobbyOnlyOnPlay()
	{
		Scenes.Load(0);
		Run("wait 2.5");
		Assert.True(Find("logo").renderer.enabled);
		Run("tap 100 1800", "wait 4.5");
		Assert.False(Find("logo").renderer.enabled);
		Run("wait 3");
		Assert.Equal(2.55f, Find("bear").transform.position.x, 1);
		Run("tap 100 1800", "wait 0.2");
		Assert.Equal(0, Application.loadedLevel);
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
		Assert.Equal(1, PlayerPrefs.GetInt("Lvl1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Lvl2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		Lobby(7, 1);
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
		Lobby(6, 0);
		Assert.True(Child("lvlBtn1", "lobbyStar2").renderer.enabled);
		Assert.False(Child("lvlBtn1", "lobbyStar3").renderer.enabled);
	}

	[Fact]
	public void LobbyLoadsAnUnlockedLevelAndStaysOnALockedOne()
	{
		Lobby(0, 0);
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
		Lobby(0, 0);
		Run("wait 0.5");
		Input.mousePosition = new Vector3(252, 192, 0);
		Input.mouseDown = true;
		Application.Frame();
		Assert.Equal(1.2f, Find("musicBtn").transform.localScale.x);
		Input.mouseUp = true;
		Application.Frame();
		Assert.Equal(1f, Find("musicBtn").transform.localScale.x);
		Assert.False(Find("musicBtn").renderer.enabled);
		Assert.True(Find("musicBtnOff").renderer.enabled);
		Assert.False(Find("sndMng").GetComponent<AudioSource>().enabled);
		Run("wait 0.5", "tap 252 192");
		Assert.True(Find("musicBtn").renderer.enabled);
		Assert.False(Find("musicBtnOff").renderer.enabled);
		Assert.True(Find("sndMng").GetComponent<AudioSource>().enabled);
		Run("wait 0.5", "tap 828 192");
		Assert.False(Find("soundBtn").renderer.enabled);
		Assert.True(Find("soundBtnOff").renderer.enabled);
		Run("wait 0.5", "tap 828 192");
		Assert.True(Find("soundBtn").renderer.enabled);
	}

	[Fact]
	public void LobbyEscapeQuits()
	{
		Lobby(0, 0);
		Run("key Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LevelShowsTheTutorialOnceAndStartsTheCountdown()
	{
		Level(1, 1);
		Assert.Equal(0f, Find("tut_back").transform.position.y);
		Assert.Null(Find("start").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
		Run("tap 540 960", "wait 1");
		Assert.Equal(-9.7f, Find("tut_back").transform.position.y, 3);
		Assert.Equal("321", Find("start").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Level(2, 1);
		Assert.Equal("321", Find("start").GetComponent<SmoothMoves.BoneAnimation>().playing);
		Assert.NotNull(Find("oBack2(Clone)"));
		Assert.Equal(0.75f - 0.18f - 2.8125f, Find("Beast1L").transform.position.x, 3);
		Assert.Equal(2.8125f - 0.75f + 0.44f, Find("Beast3R").transform.position.x, 3);
	}

	[Fact]
	public void RoundThrowsItemsThatFallAndAnUpwardSwipeInTheLowerHalfLifts()
	{
		Level(1, 0);
		Run("wait 3.6");
		sBall ball = Ball();
		Assert.StartsWith("pBall1_", ball.gameObject.name);
		Assert.Equal(int.Parse(ball.gameObject.name.Substring(7, 1)) * 0.08f, ball.weight, 4);
		Assert.True(ball.transform.position.x * ball._Vec.x < 0);
		Assert.True(ball._Vec.y < 0);
		ball.transform.position = new Vector3(0, 2, 0);
		ball._Vec = new Vector2(0, 0);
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
		Run("wait 3.05");
		Material fill = Find("fill2").renderer.material;
		jungle.timeCur = 2;
		Run("wait 0.017");
		Assert.Equal(1 - (6.71f + 7.2f * (2 + 1 / 60f) / 4 + 5) / 100, fill.GetFloat("_Cutoff"), 4);
		Assert.False(Find("oStar1").renderer.enabled);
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
}

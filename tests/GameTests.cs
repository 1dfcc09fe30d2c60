// The jobs of DESIGN.md, each run through the scenes the example builds and the commands it takes.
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
}

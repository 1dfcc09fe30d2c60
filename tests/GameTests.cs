// The jobs of DESIGN.md, each run through the scenes the example builds and the commands it takes.
using UnityEngine;
using Xunit;

public class GameTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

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
}

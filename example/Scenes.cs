// The host's scenes: what the editor would hold. Each builder makes every object its script looks up,
// with blank art, and adds the script last, since Awake runs as it is added.
using System;
using System.Globalization;
using SmoothMoves;
using UnityEngine;

public static class Scenes
{
	// Starts afresh at the given scene, as the app does at launch.
	public static void Load(int level)
	{
		// Number text, such as the score, then uses a dot in every locale; the tests expect "7.0".
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Clear also drops objects marked to survive loads, so each Load starts from an empty
		// scene, unlike a level change made by the game.
		GameObject.scene.Clear();
		Application.quitRequested = false;
		// Frame calls Build when it carries out a pending LoadLevel.
		Application.builder = Build;
		// Prefabs for levels 1 to 3: a background oBack{l} and three items pBall{l}_{n}. Register
		// moves each one out of the scene, so Find and level loads never see it. sBall is added
		// before Register, so its Awake runs on the prefab.
		for (int l = 1; l <= 3; l++)
		{
			Resources.Register(Obj<SkinnedMeshRenderer>("oBack" + l, 0, 0, 0, 6, 10));
			for (int item = 1; item <= 3; item++)
			{
				GameObject ball = Obj("pBall" + l + "_" + item, 0, 0, 0, 0.8f, 0.8f);
				// Half the 0.8 width, so the collider matches the art.
				ball.AddComponent<SphereCollider>().radius = 0.4f;
				ball.AddComponent<sBall>();
				Resources.Register(ball);
			}
		}
		// LoadLevel only marks the level as pending; this Frame then builds it and runs Start on
		// its scripts.
		Application.LoadLevel(level);
		Application.Frame();
	}

	public static void Build(int level)
	{
		Console.WriteLine("level " + level);
		// Made only when none is in the scene, so an sndMng kept across a level change is reused
		// rather than doubled.
		if (GameObject.Find("sndMng") == null) new GameObject("sndMng").AddComponent<AudioSource>();
		GameObject scripts = new GameObject("scripts");
		if (level == 0)
		{
			// Opaque black; every other material reports white with alpha 1 until a script sets a
			// colour.
			Obj("black", 0, 0, 0, 6, 10).renderer.material.SetColor("_Color", new Color(0, 0, 0, 1));
			Obj("logo", 0, 1, 0, 4, 2);
			Obj("bear", -6, -5.1f, 5, 2, 2);
			Obj("btnPlay", 0, -2, 0, 2, 1);
			scripts.AddComponent<sLoading>();
		}
		if (level == 1)
		{
			for (int i = 1; i <= 3; i++)
			{
				// Buttons 1 to 3 sit at y 2.5, 0 and -2.5, so a tap at screen y 1440, which is
				// world y 2.5, hits button 1.
				GameObject btn = Obj("lvlBtn" + i, 0, 5 - 2.5f * i, 0, 2, 1.5f);
				btn.tag = "Button";
				foreach (string part in new[] { "Act", "lobbyStar1", "lobbyStar2", "lobbyStar3", "lobbyStar4", "lobbyStar5", "lock" })
				{
					// The parts share the button's centre and have zero size, so a bounds test can
					// match them only at that exact point; all start hidden.
					Obj(part, 0, 5 - 2.5f * i, 0, 0, 0, btn).renderer.enabled = false;
				}
				Obj("tScore", 0, 5 - 2.5f * i, 0, 0, 0, btn).AddComponent<TextMesh>();
			}
			foreach (string name in new[] { "musicBtn", "musicBtnOff", "soundBtn", "soundBtnOff" })
			{
				// Music is on the left at x -1.5 and sound on the right at 1.5, both at y -4; the
				// Off variants start hidden, so each pair shows its on state.
				GameObject btn = Obj(name, name.StartsWith("music") ? -1.5f : 1.5f, -4, 0, 1, 1);
				btn.tag = "Button";
				btn.renderer.enabled = !name.EndsWith("Off");
			}
			scripts.AddComponent<sLobby>().muz = new AudioClip();
		}
		if (level == 2)
		{
			Obj<SpriteRenderer>("ple_reklama", 0, -4.6f, 0, 5, 0.8f);
			Obj("tut_back", 0, 10, 38, 5.6f, 10);
			// The "321" clip fires startEnd 3 s in.
			Obj("start", 0, 0, 0, 3, 3).AddComponent<BoneAnimation>().triggers.Add(("321", 3, "startEnd"));
			Obj("fill1", 0, 4.5f, 0, 5, 0.5f);
			Obj("fill2", 0, 4.5f, 0, 5, 0.5f);
			Obj("tTimer", 0, 4, 0, 1, 0.5f).AddComponent<TextMesh>();
			for (int i = 1; i <= 5; i++)
			{
				// Five small stars in the top bar and five larger ones lower down, one unit apart
				// from x -2 to 2.
				Obj("oStar" + i, i - 3, 4.5f, 0, 0.5f, 0.5f).AddComponent<BoneAnimation>();
				Obj("star" + i, i - 3, 1, 0, 0.8f, 0.8f).AddComponent<BoneAnimation>();
			}
			foreach (string beast in new[] { "Beast1L", "Beast1R", "Beast2L", "Beast2R", "Beast3L", "Beast3R" })
			{
				// Left beasts sit at x -2 and right ones at 2. Each has an items child, and each
				// of its Item1 to Item3 clips fires drop1 half a second in.
				float side = beast.EndsWith("L") ? -2 : 2;
				GameObject go = Obj<SkinnedMeshRenderer>(beast, side, 2, 0, 1.5f, 2);
				Obj("items", side, 2.5f, 0, 0, 0, go);
				go.AddComponent<BoneAnimation>().triggers.AddRange(new[] { ("Item1", 0.5f, "drop1"), ("Item2", 0.5f, "drop1"), ("Item3", 0.5f, "drop1") });
			}
			// The end panel sits behind, at z 1, with its play and exit buttons and score text as
			// children; the children's positions stay world positions.
			GameObject end = Obj("end_back1", 0, 0, 1, 5, 8);
			Obj("btnPlay", -1, -2, 0, 1.5f, 1, end);
			Obj("btnExit", 1, -2, 0, 1.5f, 1, end);
			Obj("tScores", 0, 0, 0, 2, 1, end).AddComponent<TextMesh>();
			sJungle jungle = scripts.AddComponent<sJungle>();
			// These art fields get only their sizes here and are blank otherwise.
			jungle.barEmpty = new Texture2D(1024, 128);
			jungle.barFull = new Texture2D(1024, 128);
			jungle.myFont = new Font();
			jungle.muz = new AudioClip();
			jungle.rendT = new Texture();
		}
		if (level == 3)
		{
			Obj("bear", 6, -3, 0, 2, 2);
			Obj("flower1", -2, -4, 0, 1, 2).AddComponent<BoneAnimation>();
			Obj("flower2", 2, -4, 0, 1, 2).AddComponent<BoneAnimation>();
			scripts.AddComponent<sEnd>();
		}
	}

	static GameObject Obj(string name, float x, float y, float z, float w, float h, GameObject parent = null)
	{
		return Obj<MeshRenderer>(name, x, y, z, w, h, parent);
	}

	/// <summary>
	/// The renderer's size is the art's unscaled width and height with zero depth; parenting comes
	/// after positioning and leaves the world position as given.
	/// </summary>
	static GameObject Obj<R>(string name, float x, float y, float z, float w, float h, GameObject parent = null) where R : Renderer, new()
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		go.AddComponent<R>().size = new Vector3(w, h, 0);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}
}

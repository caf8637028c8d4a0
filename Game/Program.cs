// The start: builds in code the objects that the Unity scene would hold, with the game's scripts on them, then
// plays the game on commands typed on the console.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

// Scene.Build must come first: each GameObject constructor adds itself to Player.Objects, and Run
// plays the frames of the objects found there.
Scene.Build();
Player.Run(Console.In);

public static class Scene
{
	public static void Build()
	{
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

		GameObject game = new GameObject("Game");
		// Six 1x1 swatches, in order red, green, blue, yellow, white, black; GUI.DrawTexture
		// reports each one by its single pixel's colour.
		game.AddComponent<MainGUI>().colorTextures = new[] { Swatch(1, 0, 0), Swatch(0, 1, 0), Swatch(0, 0, 1), Swatch(1, 1, 0), Swatch(1, 1, 1), Swatch(0, 0, 0) };
		game.AddComponent<LevelManager>();
		string[] logoNames = { "Star", "Heart", "Skull" };
		// Logo i sits at x = i - 1, so Star, Heart and Skull land at x -1, 0 and 1, all at y 1.5.
		game.AddComponent<ChangeLogo>().logosObjects = logoNames.Select((name, i) => Sprite(name, new Vector3(i - 1, 1.5f, 0), new Color(1, 1, 1))).ToArray();

		Sprite("Crown", new Vector3(0, 1, 0), new Color(1, 1, 1)).AddComponent<MouseDown>();
		Sprite("Visor", new Vector3(0, -1, 0), new Color(0.1f, 0.1f, 0.4f)).AddComponent<MouseDown>();
		Sprite("TopButton", new Vector3(0, 3, 0), new Color(0.8f, 0.1f, 0.1f)).AddComponent<MouseDown>();

		GameObject menu = new GameObject("LogoMenu");
		menu.transform.position = new Vector3(0, 0, 1);
		menu.AddComponent<ChangeLogosSpriteGUI>();
		for (int i = 0; i < logoNames.Length; i++)
		{
			GameObject button = Sprite(logoNames[i], new Vector3(-1, -1 - 1.2f * i, 1), new Color(1, 1, 1));
			// Parenting after placing keeps the world position: Transform.parent stores the offset
			// from the menu at (0, 0, 1), so Heart at (-1, -2.2, 1) keeps (-1, -2.2, 0) and
			// follows the menu when it moves.
			button.transform.parent = menu.transform;
			button.AddComponent<MouseDownLogo>();
		}

		new GameObject("Ad").AddComponent<ShowAddMonobeh>().genderTarget = Gender.Male;
	}

	static Texture2D Swatch(float r, float g, float b)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, new Color(r, g, b));
		return texture;
	}

	static GameObject Sprite(string name, Vector3 position, Color color)
	{
		GameObject sprite = new GameObject(name);
		sprite.transform.position = position;
		sprite.AddComponent<SpriteRenderer>().color = color;
		return sprite;
	}
}

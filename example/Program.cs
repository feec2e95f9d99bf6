// The host's part of the engine: builds the three scenes in code, starts at the title, plays from
// typed lines and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;

Host.Start();
Host.Show();
for (string line; (line = Console.ReadLine()) != null;)
{
	Host.Play(line.Trim());
	Host.Show();
}

public static class Host
{
	/// <summary>
	/// Registers the scenes in build-settings order (Title 0, Instruction 1, Game 2), loads the
	/// title and runs its first frame.
	/// </summary>
	public static void Start()
	{
		Engine.SetScenes(("Title", () => new[] { Holder<TitleGui>("Title").gameObject }),
			("Instruction", () => new[] { Holder<Instruction>("Instruction").gameObject }),
			("Game", BuildGame));
		Engine.Load("Title");
		Engine.Frame();
	}

	/// <summary>
	/// The Game scene holds the Grid alone; its prefabs stay out of the scene, their art and
	/// sounds are named blanks.
	/// </summary>
	static GameObject[] BuildGame()
	{
		Tile tile = Holder<Tile>("Tile");
		tile.materialIdle = tile.renderer.material = new Material("idle");
		tile.materialLightup = new Material("lightup");
		tile.materialUncovered = new Material("uncovered");
		tile.materialDetonated = new Material("detonated");
		tile.explosion = new GameObject("Explosion");
		tile.audioClips = new[] { new AudioClip("blast1"), new AudioClip("blast2") };
		tile.water = new AudioClip("water");
		Grid grid = Holder<Grid>("Grid");
		grid.tilePrefab = tile;
		grid.cruiser = new GameObject("Cruiser");
		grid.carrier = new GameObject("Carrier");
		return new[] { grid.gameObject };
	}

	static T Holder<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// "over N" puts the mouse on square N of the board the player bombs, "click" presses the left
	/// button, anything else clicks the button of that caption; then a little over a second passes.
	/// </summary>
	public static void Play(string line)
	{
		if (Application.loadedLevel == 2 && line.StartsWith("over ") && int.TryParse(line.Substring(5), out int square) && square >= 0 && square < 100)
		{
			Engine.MoveMouse(Grid.tilesPlayer[square].gameObject);
		}
		else if (line == "click")
		{
			Engine.PressLeftButton();
		}
		else
		{
			Engine.Click(line);
		}
		for (float passed = 0f; passed < 1.1f; passed += Engine.step)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// Prints the boxes and buttons; in the Game scene also both boards, the ships, the explosions
	/// and the sounds played since the last print.
	/// </summary>
	public static void Show()
	{
		Console.WriteLine("----");
		Engine.drawn.ForEach(Console.WriteLine);
		if (Application.loadedLevel != 2)
		{
			return;
		}
		Console.WriteLine("   enemy waters    your fleet     . idle  + lit  o water  X hit");
		for (int row = 0; row < 10; row++)
		{
			Console.WriteLine(row + "  " + Squares(Grid.tilesPlayer, row) + "      " + Squares(Grid.tilesAI, row));
		}
		foreach (GameObject ship in Engine.objects.Where(o => o.name.StartsWith("Cruiser") || o.name.StartsWith("Carrier")))
		{
			bool enemy = ship == Grid.EnemyCruiser || ship == Grid.EnemyCarrier;
			Console.WriteLine((enemy ? "enemy " : "your ") + ship.name.Replace("(Clone)", "").ToLower() + " at " + ship.transform.position);
		}
		Console.WriteLine("explosions: " + Engine.objects.Count(o => o.name == "Explosion(Clone)"));
		foreach (Tile tile in Grid.tilesPlayer.Concat(Grid.tilesAI).Where(t => t.audio.played.Count > 0))
		{
			Console.WriteLine("sound: " + string.Join(", ", tile.audio.played.Select(clip => clip.name)) + (tile.AI ? " on your square " : " on enemy square ") + tile.ID);
			tile.audio.played.Clear();
		}
	}

	static string Squares(Tile[] tiles, int row)
	{
		return string.Concat(tiles.Skip(row * 10).Take(10).Select(tile => tile.renderer.material.name switch
		{
			"lightup" => '+',
			"uncovered" => 'o',
			"detonated" => 'X',
			_ => '.',
		}));
	}
}

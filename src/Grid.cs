/*
 * Runs one round of a two-board naval game. Start builds two 10×10 tile boards, resets the static
 * counters and places a cruiser and a carrier on each board. Tiles read and change those statics
 * when bombed, and the static AImove picks the computer's shots. Update watches the ship counters
 * and ends the round, and OnGUI draws the score or the end screen from the shared state string.
 * The statics outlive a scene reload, which is why Start resets them all each time.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid : MonoBehaviour
{
	public Tile tilePrefab;
	public int numberOfTiles = 100;
	public int tilesPerRow = 10;
	public float distanceBetweenTiles = 1f;
	public GameObject cruiser;
	public GameObject carrier;

	[NonSerialized]
	public static GameObject EnemyCruiser;

	[NonSerialized]
	public static GameObject EnemyCarrier;

	[NonSerialized]
	public static Tile[] tilesPlayer;

	[NonSerialized]
	public static Tile[] tilesAI;

	/// <summary>
	/// Never updated or read.
	/// </summary>
	[NonSerialized]
	public static int tilesUncovered;

	[NonSerialized]
	public static int enemyships;

	[NonSerialized]
	public static int friendlyships;

	/// <summary>
	/// Squares left on the enemy's cruiser and carrier; these start at the ship lengths 3 and 5,
	/// and a ship counts as sunk when its counter reaches zero.
	/// </summary>
	[NonSerialized]
	public static int AIcruiser = 3;

	[NonSerialized]
	public static int AIcarrier = 5;

	[NonSerialized]
	public static int Playercruiser = 3;

	[NonSerialized]
	public static int Playercarrier = 5;

	/// <summary>
	/// One of "inGame", "gameOver", "gameWon" or "loading"; Tile and OnGUI check it, and OnGUI
	/// draws nothing for "loading".
	/// </summary>
	[NonSerialized]
	public static string state = "inGame";

	public virtual void Start()
	{
		// Must run before Deploy and Deploy2, which index into the tile arrays it creates.
		CreateTiles();
		// Each side has two ships; each counter drops by one as a cruiser or carrier counter
		// reaches zero in Tile.Bomb.
		enemyships = 2;
		friendlyships = 2;
		AIcruiser = 3;
		AIcarrier = 5;
		Playercruiser = 3;
		Playercarrier = 5;
		state = "inGame";
		Deploy();
		Deploy2();
	}

	public virtual void Update()
	{
		// The state check makes FinishGame run once, since FinishGame moves the state away from
		// "inGame".
		if (state == "inGame" && (enemyships == 0 || friendlyships == 0))
		{
			FinishGame();
		}
	}

	public virtual void OnGUI()
	{
		if (state == "inGame")
		{
			GUI.Box(new Rect(10f, 10f, 200f, 50f), "Eenemy ships left: " + enemyships);
			GUI.Box(new Rect(Screen.width / 2 + 10, 10f, 200f, 50f), "Friendly ships left: " + friendlyships);
			return;
		}
		if (state == "gameOver")
		{
			GUI.Box(new Rect(Screen.width / 2, 10f, 500f, 50f), "You lost \n Game Over");
			if (GUI.Button(new Rect(Screen.width / 2, 70f, 200f, 50f), "Restart"))
			{
				Restart();
				return;
			}
		}
		else if (state == "gameWon")
		{
			GUI.Box(new Rect(10f, 10f, 200f, 50f), "Congratulations, Commander \nYou've defended the free world!");
			if (GUI.Button(new Rect(10f, 70f, 200f, 50f), "Restart"))
			{
				Restart();
			}
		}
	}

	public virtual void Restart()
	{
		// Leaving "inGame" stops Update and the tiles from acting until the reloaded scene's Start
		// sets the state again.
		state = "loading";
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Raises the enemy's ships from y = 500 back into view so the hidden placement is revealed at
	/// game end.
	/// </summary>
	public virtual void FinishGame()
	{
		EnemyCruiser.transform.position = new Vector3(EnemyCruiser.transform.position.x, 0f, EnemyCruiser.transform.position.z);
		EnemyCarrier.transform.position = new Vector3(EnemyCarrier.transform.position.x, 1f, EnemyCarrier.transform.position.z);
		if (enemyships == 0)
		{
			state = "gameWon";
		}
		else
		{
			state = "gameOver";
		}
	}

	public virtual void CreateTiles()
	{
		tilesPlayer = new Tile[numberOfTiles];
		tilesAI = new Tile[numberOfTiles];
		Single offsetX = 0;
		Single offsetZ = 0;
		int index = 0;
		// Tiles fill rows of tilesPerRow along x, with the row moving along z. With 10 per row and
		// spacing d: index 0 sets offsetZ to d and offsetX to 0; index 9 has offsetX 9d; index 10
		// adds d to offsetX, then resets it to 0 and raises offsetZ to 2d.
		while (index < numberOfTiles)
		{
			offsetX += distanceBetweenTiles;
			if (index % tilesPerRow == 0)
			{
				offsetZ += distanceBetweenTiles;
				offsetX = 0;
			}
			Tile playerTile = UnityEngine.Object.Instantiate(tilePrefab, new Vector3(base.transform.position.x + offsetX, base.transform.position.y, base.transform.position.z + offsetZ), base.transform.rotation);
			tilesPlayer[index] = playerTile;
			playerTile.ID = index;
			playerTile.AI = false;
			playerTile.tilesPerRow = tilesPerRow;
			// The second board sits 11 units further along x; both boards share the same ID for
			// matching squares.
			Tile aiTile = UnityEngine.Object.Instantiate(tilePrefab, new Vector3(base.transform.position.x + offsetX + 11f, base.transform.position.y, base.transform.position.z + offsetZ), base.transform.rotation);
			tilesAI[index] = aiTile;
			aiTile.ID = index;
			aiTile.AI = true;
			aiTile.tilesPerRow = tilesPerRow;
			index++;
		}
	}

	/// <summary>
	/// Places the enemy's ships on the board the player bombs: ship = 1 marks cruiser squares, 2
	/// carrier squares. Direction 1 lays a ship along x, 0 along z.
	/// </summary>
	public virtual void Deploy()
	{
		// Random.Range with int bounds excludes the upper bound, so each direction is 0 or 1 and
		// the rotation below is 0° or 90° about y.
		Int32 cruiserDirection = UnityEngine.Random.Range(0, 2);
		Int32 carrierDirection = UnityEngine.Random.Range(0, 2);
		Int32 cruiserX = default(Int32);
		Int32 cruiserZ = default(Int32);
		Int32 carrierX = default(Int32);
		Int32 carrierZ = default(Int32);
		// Tile indices are x + z * 10, so placement assumes rows of ten tiles and 100 entries.
		if (cruiserDirection == 1)
		{
			// x is at most 7 so the cruiser's squares x, x+1 and x+2 stay in one row; at x = 3, z
			// = 4 they are indices 43, 44 and 45.
			cruiserX = UnityEngine.Random.Range(0, 8);
			cruiserZ = UnityEngine.Random.Range(0, 10);
			EnemyCruiser = UnityEngine.Object.Instantiate(cruiser, new Vector3(base.transform.position.x + cruiserX * 0.8f + 0.8f, base.transform.position.y, base.transform.position.z + cruiserZ * 0.8f + 0.8f), Quaternion.Euler(new Vector3(0f, 90 * cruiserDirection, 0f)));
			tilesPlayer[cruiserX + cruiserZ * 10].ship = 1;
			tilesPlayer[cruiserX + cruiserZ * 10 + 1].ship = 1;
			tilesPlayer[cruiserX + cruiserZ * 10 + 2].ship = 1;
		}
		else if (cruiserDirection == 0)
		{
			cruiserX = UnityEngine.Random.Range(0, 10);
			// z starts at 2 so the squares z, z-1 and z-2 stay on the board.
			cruiserZ = UnityEngine.Random.Range(2, 10);
			EnemyCruiser = UnityEngine.Object.Instantiate(cruiser, new Vector3(base.transform.position.x + cruiserX * 0.8f + 0.1f, base.transform.position.y, base.transform.position.z + cruiserZ * 0.8f), Quaternion.Euler(new Vector3(0f, 90 * cruiserDirection, 0f)));
			tilesPlayer[cruiserX + cruiserZ * 10].ship = 1;
			tilesPlayer[cruiserX + (cruiserZ - 1) * 10].ship = 1;
			tilesPlayer[cruiserX + (cruiserZ - 2) * 10].ship = 1;
		}
		Vector3 cruiserPosition = EnemyCruiser.transform.position;
		// Lifted to y = 500 to keep the enemy's ships out of view during play.
		cruiserPosition.y = 500f;
		EnemyCruiser.transform.position = cruiserPosition;
		Boolean overlap = true;
		// Redraws the carrier's position until none of its five squares holds a cruiser square;
		// the direction stays fixed across attempts.
		while (overlap)
		{
			overlap = false;
			if (carrierDirection == 1)
			{
				// x is at most 5 so x through x+4 stays in the row; for a carrier along z, z is at
				// most 5 for the same reason.
				carrierX = UnityEngine.Random.Range(0, 6);
				carrierZ = UnityEngine.Random.Range(0, 10);
				Int32 offset = 0;
				while (offset < 5)
				{
					if (tilesPlayer[carrierX + carrierZ * 10 + offset].ship == 1)
					{
						overlap = true;
					}
					offset++;
				}
			}
			else if (carrierDirection == 0)
			{
				carrierX = UnityEngine.Random.Range(0, 10);
				carrierZ = UnityEngine.Random.Range(0, 6);
				for (Int32 offset = 0; offset < 5; offset++)
				{
					if (tilesPlayer[carrierX + (carrierZ + offset) * 10].ship == 1)
					{
						overlap = true;
					}
				}
			}
		}
		// Writes the ship marks only after the overlap loop has accepted a position, so the check
		// sees only cruiser squares.
		if (carrierDirection == 1)
		{
			EnemyCarrier = UnityEngine.Object.Instantiate(carrier, new Vector3(base.transform.position.x + carrierX * 0.75f + 2.1f, base.transform.position.y + 1f, base.transform.position.z + carrierZ * 0.75f + 1.1f), Quaternion.Euler(new Vector3(0f, 90 * carrierDirection, 0f)));
			tilesPlayer[carrierX + carrierZ * 10].ship = 2;
			tilesPlayer[carrierX + carrierZ * 10 + 1].ship = 2;
			tilesPlayer[carrierX + carrierZ * 10 + 2].ship = 2;
			tilesPlayer[carrierX + carrierZ * 10 + 3].ship = 2;
			tilesPlayer[carrierX + carrierZ * 10 + 4].ship = 2;
		}
		else if (carrierDirection == 0)
		{
			EnemyCarrier = UnityEngine.Object.Instantiate(carrier, new Vector3(base.transform.position.x + carrierX * 0.75f + 0.7f, base.transform.position.y + 1f, base.transform.position.z + carrierZ * 0.75f + 2.5f), Quaternion.Euler(new Vector3(0f, 90 * carrierDirection, 0f)));
			tilesPlayer[carrierX + carrierZ * 10].ship = 2;
			tilesPlayer[carrierX + (carrierZ + 1) * 10].ship = 2;
			tilesPlayer[carrierX + (carrierZ + 2) * 10].ship = 2;
			tilesPlayer[carrierX + (carrierZ + 3) * 10].ship = 2;
			tilesPlayer[carrierX + (carrierZ + 4) * 10].ship = 2;
		}
		Vector3 carrierPosition = EnemyCarrier.transform.position;
		carrierPosition.y = 500f;
		EnemyCarrier.transform.position = carrierPosition;
	}

	/// <summary>
	/// Same placement as Deploy but of the player's own ships, on the AI board. These models are
	/// shifted toward the AI board and not lifted, so they stay in view.
	/// </summary>
	public virtual void Deploy2()
	{
		Int32 cruiserDirection = UnityEngine.Random.Range(0, 2);
		Int32 carrierDirection = UnityEngine.Random.Range(0, 2);
		Int32 cruiserX = default(Int32);
		Int32 cruiserZ = default(Int32);
		Int32 carrierX = default(Int32);
		Int32 carrierZ = default(Int32);
		if (cruiserDirection == 1)
		{
			cruiserX = UnityEngine.Random.Range(0, 8);
			cruiserZ = UnityEngine.Random.Range(0, 10);
			// Unlike Deploy, the model is not kept in a field and not lifted, so it stays visible
			// on the player's side.
			UnityEngine.Object.Instantiate(cruiser, new Vector3(base.transform.position.x + cruiserX * 0.8f + 0.8f + 11f, base.transform.position.y, base.transform.position.z + cruiserZ * 0.8f + 0.8f), Quaternion.Euler(new Vector3(0f, 90 * cruiserDirection, 0f)));
			tilesAI[cruiserX + cruiserZ * 10].ship = 1;
			tilesAI[cruiserX + cruiserZ * 10 + 1].ship = 1;
			tilesAI[cruiserX + cruiserZ * 10 + 2].ship = 1;
		}
		else if (cruiserDirection == 0)
		{
			cruiserX = UnityEngine.Random.Range(0, 10);
			cruiserZ = UnityEngine.Random.Range(2, 10);
			UnityEngine.Object.Instantiate(cruiser, new Vector3(base.transform.position.x + cruiserX * 0.8f + 0.1f + 11f, base.transform.position.y, base.transform.position.z + cruiserZ * 0.8f), Quaternion.Euler(new Vector3(0f, 90 * cruiserDirection, 0f)));
			tilesAI[cruiserX + cruiserZ * 10].ship = 1;
			tilesAI[cruiserX + (cruiserZ - 1) * 10].ship = 1;
			tilesAI[cruiserX + (cruiserZ - 2) * 10].ship = 1;
		}
		Boolean overlap = true;
		while (overlap)
		{
			overlap = false;
			if (carrierDirection == 1)
			{
				carrierX = UnityEngine.Random.Range(0, 6);
				carrierZ = UnityEngine.Random.Range(0, 10);
				Int32 offset = 0;
				while (offset < 5)
				{
					if (tilesAI[carrierX + carrierZ * 10 + offset].ship == 1)
					{
						overlap = true;
					}
					offset++;
				}
			}
			else if (carrierDirection == 0)
			{
				carrierX = UnityEngine.Random.Range(0, 10);
				carrierZ = UnityEngine.Random.Range(0, 6);
				for (Int32 offset = 0; offset < 5; offset++)
				{
					if (tilesAI[carrierX + (carrierZ + offset) * 10].ship == 1)
					{
						overlap = true;
					}
				}
			}
		}
		if (carrierDirection == 1)
		{
			UnityEngine.Object.Instantiate(carrier, new Vector3(base.transform.position.x + carrierX * 0.75f + 2.1f + 11f, base.transform.position.y + 1f, base.transform.position.z + carrierZ * 0.75f + 1.1f), Quaternion.Euler(new Vector3(0f, 90 * carrierDirection, 0f)));
			tilesAI[carrierX + carrierZ * 10].ship = 2;
			tilesAI[carrierX + carrierZ * 10 + 1].ship = 2;
			tilesAI[carrierX + carrierZ * 10 + 2].ship = 2;
			tilesAI[carrierX + carrierZ * 10 + 3].ship = 2;
			tilesAI[carrierX + carrierZ * 10 + 4].ship = 2;
		}
		else if (carrierDirection == 0)
		{
			UnityEngine.Object.Instantiate(carrier, new Vector3(base.transform.position.x + carrierX * 0.75f + 0.7f + 11f, base.transform.position.y + 1f, base.transform.position.z + carrierZ * 0.75f + 2.5f), Quaternion.Euler(new Vector3(0f, 90 * carrierDirection, 0f)));
			tilesAI[carrierX + carrierZ * 10].ship = 2;
			tilesAI[carrierX + (carrierZ + 1) * 10].ship = 2;
			tilesAI[carrierX + (carrierZ + 2) * 10].ship = 2;
			tilesAI[carrierX + (carrierZ + 3) * 10].ship = 2;
			tilesAI[carrierX + (carrierZ + 4) * 10].ship = 2;
		}
	}

	public static void AImove()
	{
		int index;
		// Keeps drawing random indices until an idle AI tile turns up, so it needs at least one
		// idle tile to remain and never bombs a square twice.
		for (index = UnityEngine.Random.Range(0, 100); tilesAI[index].state != "idle"; index = UnityEngine.Random.Range(0, 100))
		{
		}
		tilesAI[index].Bomb();
	}
}

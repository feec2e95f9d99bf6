/*
 * Plays the example host through whole games and checks the scene index, both boards, the drawn
 * GUI lines, the played sounds and the spawned objects. Engine and Grid keep their state in
 * statics, so the tests can't run side by side, and each test begins with Host.Start or NewGame,
 * which reloads the title. The helpers start a game, list one ship's squares and bomb a square as
 * typed lines would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, played through the example's scenes and the stand-in's
/// frame loop.
/// </summary>
public class GameplayTests
{
	/// <summary>
	/// Play runs nine frames of 0.125 s before 1.1 s passes. The button's frame requests the Game
	/// scene, the load happens at that frame's end, and the next frame starts the new scene's
	/// scripts.
	/// </summary>
	internal static void NewGame()
	{
		Host.Start();
		Host.Play("Play Game");
	}

	/// <summary>
	/// Lists the IDs of a board's squares whose ship value matches, in board order. Value 0 picks
	/// water, 1 the three-square ship and 2 the five-square one.
	/// </summary>
	internal static int[] ShipSquares(Tile[] board, int ship)
	{
		return board.Where(tile => tile.ship == ship).Select(tile => tile.ID).ToArray();
	}

	/// <summary>
	/// The press in the second call lands while the mouse is still on that square, since
	/// PressLeftButton leaves the mouse where it is.
	/// </summary>
	internal static void BombSquare(int square)
	{
		Host.Play("over " + square);
		Host.Play("click");
	}

	[Fact]
	public void TitleButtonsLoadTheGameAndTheInstructions()
	{
		Host.Start();
		Assert.Equal(new[] { "[Play Game]", "[Instructions]" }, Engine.drawn);
		Host.Play("Instructions");
		Assert.Equal(1, Application.loadedLevel);
		// Start again, because the Instructions scene replaced the title and its buttons.
		Host.Start();
		Host.Play("Play Game");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void InstructionScreenShowsTheStoryAndStartsTheGame()
	{
		Host.Start();
		Host.Play("Instructions");
		Assert.StartsWith("Background Story:", Engine.drawn[0]);
		Host.Play("Play Game");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void NewGameHasTwoBoardsOfTwoShipsWithTheEnemyFleetHidden()
	{
		NewGame();
		foreach (Tile[] board in new[] { Grid.tilesPlayer, Grid.tilesAI })
		{
			Assert.Equal(100, board.Length);
			Assert.Equal(3, ShipSquares(board, 1).Length);
			Assert.Equal(5, ShipSquares(board, 2).Length);
		}
		Assert.Equal(500f, Grid.EnemyCruiser.transform.position.y);
		Assert.Equal(500f, Grid.EnemyCarrier.transform.position.y);
		// Your carrier stands off its board's first square as the enemy's does off theirs.
		int[] yours = ShipSquares(Grid.tilesAI, 2);
		GameObject yourCarrier = Engine.objects.Single(o => o.name == "Carrier(Clone)" && o != Grid.EnemyCarrier);
		// Horizontal example: a carrier on squares 23 to 27 sits 3 * 0.75 + 2.1 = 4.35 right of
		// square 0. A vertical one on 23, 33 and so on uses 0.7 instead, giving 2.95.
		Assert.Equal(Grid.tilesAI[0].transform.position.x + yours[0] % 10 * 0.75f + (yours[1] - yours[0] == 1 ? 2.1f : 0.7f), yourCarrier.transform.position.x, 3);
		Assert.Equal(new[] { "Eenemy ships left: 2", "Friendly ships left: 2" }, Engine.drawn);
	}

	[Fact]
	public void MouseOverAnIdleSquareLightsItUntilTheMouseLeaves()
	{
		NewGame();
		Tile square = Grid.tilesPlayer[5];
		Host.Play("over 5");
		Assert.Same(square.materialLightup, square.renderer.material);
		// Moving to square 6 makes the engine send OnMouseExit to square 5.
		Host.Play("over 6");
		Assert.Same(square.materialIdle, square.renderer.material);
	}

	[Fact]
	public void ClickBombsWaterOrHitsSinksAndCannotBombTwice()
	{
		NewGame();
		Tile water = Grid.tilesPlayer[ShipSquares(Grid.tilesPlayer, 0)[0]];
		BombSquare(water.ID);
		Assert.Equal("uncovered", water.state);
		Assert.Same(water.materialUncovered, water.renderer.material);
		Assert.Equal(new[] { water.water }, water.audio.played);
		foreach (int square in ShipSquares(Grid.tilesPlayer, 1))
		{
			BombSquare(square);
		}
		Assert.Equal(1, Grid.enemyships);
		Tile hit = Grid.tilesPlayer[ShipSquares(Grid.tilesPlayer, 1).Last()];
		Assert.Equal("detonated", hit.state);
		Assert.Same(hit.materialDetonated, hit.renderer.material);
		Assert.Contains(Assert.Single(hit.audio.played), hit.audioClips);
		Assert.Contains(Engine.objects, o => o.name == "Explosion(Clone)" && o.transform.position.Equals(hit.transform.position));
		int computerShots = Grid.tilesAI.Count(tile => tile.state != "idle");
		// The mouse is still on the detonated square, so this is a second click on it, which must
		// bring no new sound and no computer shot.
		Host.Play("click");
		Assert.Single(hit.audio.played);
		Assert.Equal(computerShots, Grid.tilesAI.Count(tile => tile.state != "idle"));
	}

	[Fact]
	public void ComputerBombsAnIdleSquareOfYourFleetOneSecondLater()
	{
		NewGame();
		// Calls the engine directly instead of Host.Play, so the frames after the click can be
		// counted one by one.
		Engine.MoveMouse(Grid.tilesPlayer[0].gameObject);
		Engine.PressLeftButton();
		// The click's frame and seven more: 0.875 s after the bomb.
		for (int frame = 0; frame < 8; frame++)
		{
			Engine.Frame();
		}
		Assert.All(Grid.tilesAI, tile => Assert.Equal("idle", tile.state));
		// This ninth frame comes eight steps of 0.125 s, exactly 1.0 s, after the click's frame.
		Engine.Frame();
		Assert.Single(Grid.tilesAI, tile => tile.state != "idle");
	}

	[Fact]
	public void SinkingBothEnemyShipsWinsRevealsTheFleetAndRestartGivesAFreshGame()
	{
		NewGame();
		int[] fleet = ShipSquares(Grid.tilesPlayer, 1).Concat(ShipSquares(Grid.tilesPlayer, 2)).ToArray();
		// Bombs all squares but the last, so the computer's shot count can be read just before the
		// winning bomb.
		foreach (int square in fleet.SkipLast(1))
		{
			BombSquare(square);
		}
		int computerShots = Grid.tilesAI.Count(tile => tile.state != "idle");
		BombSquare(fleet.Last());
		Assert.Equal("gameWon", Grid.state);
		// The winning bomb gets no reply.
		Assert.Equal(computerShots, Grid.tilesAI.Count(tile => tile.state != "idle"));
		Assert.Equal(new[] { "Congratulations, Commander \nYou've defended the free world!", "[Restart]" }, Engine.drawn);
		// Once the game is won, the enemy ships come down from height 500 to 0 and 1.
		Assert.Equal(0f, Grid.EnemyCruiser.transform.position.y);
		Assert.Equal(1f, Grid.EnemyCarrier.transform.position.y);
		Tile[] oldBoard = Grid.tilesPlayer;
		Host.Play("Restart");
		// Restart reloads the Game scene, so the old squares are gone and both boards are rebuilt
		// idle.
		Assert.DoesNotContain(oldBoard[0].gameObject, Engine.objects);
		Assert.All(Grid.tilesPlayer.Concat(Grid.tilesAI), tile => Assert.Equal("idle", tile.state));
		Assert.Equal(500f, Grid.EnemyCruiser.transform.position.y);
		Assert.Equal(new[] { "Eenemy ships left: 2", "Friendly ships left: 2" }, Engine.drawn);
	}
}

/*
 * Checks the rules beneath play by setting Grid and Tile state directly and calling Bomb, AImove
 * or single engine frames, so end states and nearly full boards are reached in a few steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that play rests on: placement, hit counting on both sides, the end check, the
/// computer's choice and when a square ignores the mouse.
/// </summary>
public class RuleTests
{
	[Fact]
	public void EachShipLiesInOneRowOrColumnWithoutOverlapOnBothBoards()
	{
		Host.Start();
		for (int game = 0; game < 100; game++)
		{
			// Each load builds fresh boards, and the frame after it starts their scripts, giving a
			// hundred separate placements.
			Engine.Load("Game");
			Engine.Frame();
			foreach (Tile[] board in new[] { Grid.tilesPlayer, Grid.tilesAI })
			{
				foreach (int ship in new[] { 1, 2 })
				{
					// Fewer squares than the ship's length would mean the other ship overlaps it.
					int[] squares = GameplayTests.ShipSquares(board, ship);
					Assert.Equal(ship == 1 ? 3 : 5, squares.Length);
					int stride = squares[1] - squares[0];
					// Stride 10 is a column, such as 42, 52, 62. Stride 1 must stay in one row, so
					// 18, 19, 20, which wraps from row 1 into row 2, fails.
					Assert.True(stride == 10 || stride == 1 && squares.All(square => square / 10 == squares[0] / 10));
					// Every neighbouring pair keeps that stride, so the squares form one unbroken
					// line.
					Assert.All(squares.Skip(1).Zip(squares), pair => Assert.Equal(stride, pair.First - pair.Second));
				}
			}
		}
	}

	[Fact]
	public void HitsOnYourFleetSinkItShipByShipAndLoseTheGame()
	{
		GameplayTests.NewGame();
		foreach (int square in GameplayTests.ShipSquares(Grid.tilesAI, 1))
		{
			Grid.tilesAI[square].Bomb();
		}
		Assert.Equal(1, Grid.friendlyships);
		int[] carrier = GameplayTests.ShipSquares(Grid.tilesAI, 2);
		// Hits every carrier square but the first, and these four hits must leave the count at
		// one.
		foreach (int square in carrier.Skip(1))
		{
			Grid.tilesAI[square].Bomb();
		}
		Assert.Equal(1, Grid.friendlyships);
		Grid.tilesAI[carrier[0]].Bomb();
		Assert.Equal(0, Grid.friendlyships);
		Assert.Equal(2, Grid.enemyships);
		// The count drops at once, but the game state changes only in the next frame.
		Engine.Frame();
		Assert.Equal("gameOver", Grid.state);
		Assert.Equal(new[] { "You lost \n Game Over", "[Restart]" }, Engine.drawn);
		Assert.Equal(0f, Grid.EnemyCruiser.transform.position.y);
	}

	[Fact]
	public void EndCheckFinishesTheGameOnce()
	{
		GameplayTests.NewGame();
		Grid.enemyships = 0;
		Engine.Frame();
		Assert.Equal("gameWon", Grid.state);
		// Hides the cruiser again and sets a loss, which a second end check would act on. The
		// state and the height staying unchanged show that no second check ran.
		Grid.EnemyCruiser.transform.position = new Vector3(0f, 500f, 0f);
		Grid.friendlyships = 0;
		Engine.Frame();
		Assert.Equal("gameWon", Grid.state);
		Assert.Equal(500f, Grid.EnemyCruiser.transform.position.y);
	}

	[Fact]
	public void ComputerBombsOnlyAnIdleSquare()
	{
		GameplayTests.NewGame();
		// Only square 0 stays idle, so it is the one square the computer may pick.
		foreach (Tile tile in Grid.tilesAI.Skip(1))
		{
			tile.state = "uncovered";
		}
		Grid.AImove();
		Assert.NotEqual("idle", Grid.tilesAI[0].state);
		Assert.All(Grid.tilesAI.Skip(1), tile => Assert.Empty(tile.audio.played));
	}

	[Fact]
	public void SquaresIgnoreTheMouseOnYourFleetOnceBombedAndAfterTheEnd()
	{
		GameplayTests.NewGame();
		Tile own = Grid.tilesAI[0];
		Engine.MoveMouse(own.gameObject);
		Engine.PressLeftButton();
		Engine.Frame();
		Assert.Equal("idle", own.state);
		Assert.Same(own.materialIdle, own.renderer.material);
		GameplayTests.BombSquare(7);
		Tile bombed = Grid.tilesPlayer[7];
		Material shown = bombed.renderer.material;
		// Leaving a bombed square and coming back must not relight it.
		Host.Play("over 8");
		Host.Play("over 7");
		Assert.Same(shown, bombed.renderer.material);
		// Forcing the end state makes an idle square ignore a click.
		Grid.state = "gameWon";
		GameplayTests.BombSquare(9);
		Tile late = Grid.tilesPlayer[9];
		Assert.Equal("idle", late.state);
		Assert.Same(late.materialIdle, late.renderer.material);
	}
}

/*
 * Handles one square of a board: it highlights under the mouse, takes the player's click, and when
 * bombed shows a splash or hit and updates the ship counters in Grid. A player click bombs the
 * square, waits a second, then lets Grid pick the computer's shot.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Tile : MonoBehaviour
{
	public Material materialIdle;
	public Material materialLightup;
	public Material materialUncovered;
	public Material materialDetonated;
	public Int32 ID;
	public Int32 tilesPerRow;
	public Boolean AI;
	public Int32 ship;
	public String state = "idle";
	public GameObject explosion;
	public AudioClip[] audioClips;
	public AudioClip water;

	public virtual IEnumerator OnMouseOver()
	{
		// Only the board the player bombs responds, and only to idle squares, so each square is
		// bombed at most once.
		if (!AI && Grid.state == "inGame" && state == "idle")
		{
			renderer.material = materialLightup;
			// GetMouseButtonDown is true only in the frame of the press, so holding the button
			// does not repeat the shot.
			if (Input.GetMouseButtonDown(0))
			{
				Bomb();
				yield return new WaitForSeconds(1f);
				// No reply once the player's bomb has ended the game.
				if (Grid.state == "inGame")
				{
					Grid.AImove();
				}
			}
		}
	}

	public virtual void OnMouseExit()
	{
		// Only idle squares go back to the idle material, so uncovered and hit colours stay.
		if (Grid.state == "inGame" && state == "idle")
		{
			renderer.material = materialIdle;
		}
	}

	/// <summary>
	/// Called for both boards; AI tiles are the player's fleet, which the computer bombs, so hits
	/// there damage the player's counters.
	/// </summary>
	public virtual void Bomb()
	{
		if (ship == 0)
		{
			state = "uncovered";
			renderer.material = materialUncovered;
			audio.PlayOneShot(water, 0.5f);
		}
		else
		{
			state = "detonated";
			// Picks one of the explosion clips at random; the array must not be empty.
			audio.PlayOneShot(audioClips[UnityEngine.Random.Range(0, audioClips.Length)]);
			UnityEngine.Object.Instantiate(explosion, transform.position, Quaternion.identity);
			renderer.material = materialDetonated;
			if (!AI)
			{
				if (ship == 1)
				{
					Grid.AIcruiser--;
					if (Grid.AIcruiser == 0)
					{
						Grid.enemyships--;
					}
				}
				else
				{
					// Any nonzero value other than 1 counts as a carrier square.
					Grid.AIcarrier--;
					if (Grid.AIcarrier == 0)
					{
						Grid.enemyships--;
					}
				}
			}
			else if (ship == 1)
			{
				Grid.Playercruiser--;
				if (Grid.Playercruiser == 0)
				{
					Grid.friendlyships--;
				}
			}
			else
			{
				Grid.Playercarrier--;
				if (Grid.Playercarrier == 0)
				{
					Grid.friendlyships--;
				}
			}
		}
	}
}

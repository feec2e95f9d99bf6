/*
 * Shows the instructions screen: a centred box of story and rules text, and a button that loads
 * the "Game" scene. Start caches the half widths that OnGUI uses for centring.
 */
using System;
using UnityEngine;

[Serializable]
public class Instruction : MonoBehaviour
{
	public GUISkin customSkin;
	public int buttonW = 200;
	public int buttonH = 100;
	public Single halfScreenW;
	public Single halfButtonW;

	public virtual void Start()
	{
		// Computed once, so the layout does not follow later changes in screen size; integer
		// division gives whole pixels.
		halfScreenW = Screen.width / 2;
		halfButtonW = buttonW / 2;
	}

	public virtual void OnGUI()
	{
		GUI.skin = customSkin;
		// The 600-wide box starts 300 left of the screen centre, so it is centred.
		GUI.Box(new Rect(halfScreenW - 300, 200f, 600f, 400f), "Background Story:\n A group of terrorists has infiltrated an U.S. navy base.\n They did not only sabotage most of our equipments,\n but also captured two U.S. battleships.\n As of this moment, they are en route to the west coast.\n  The President has given a direct order to eliminate the threat using any means necessary.\n Objective:\n As the fleet commander, your mission is to sink the two captured battleships \n to prevent them from causing any further damage. \nInstructions:\nEnemy and friendly ships are randomly arranged in two 10*10 grids.\n Each turn, you click one square to release a bomb on it.\n If hits, the color of the square will change to red.\n The game ends when either all enemy ships are destroyed or all friendly ships are destroyed.");
		// halfScreenW minus halfButtonW centres the button; with the default width 200 the offset
		// is 100.
		if (GUI.Button(new Rect(halfScreenW - halfButtonW, 500f, buttonW, buttonH), "Play Game"))
		{
			Application.LoadLevel("Game");
		}
	}
}

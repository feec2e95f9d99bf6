/*
 * Shows the title menu, with buttons centred on the screen that load the "Game" or "Instruction"
 * scene. Start caches the half widths used to centre them.
 */
using System;
using UnityEngine;

[Serializable]
public class TitleGui : MonoBehaviour
{
	public GUISkin customSkin;
	public int buttonW = 200;
	public int buttonH = 100;
	public Single halfScreenW;
	public Single halfButtonW;

	public virtual void Start()
	{
		halfScreenW = Screen.width / 2;
		halfButtonW = buttonW / 2;
	}

	public virtual void OnGUI()
	{
		GUI.skin = customSkin;
		// Both buttons share one centred x; only their heights differ, at 500 and 650.
		if (GUI.Button(new Rect(halfScreenW - halfButtonW, 500f, buttonW, buttonH), "Play Game"))
		{
			Application.LoadLevel("Game");
		}
		if (GUI.Button(new Rect(halfScreenW - halfButtonW, 650f, buttonW, buttonH), "Instructions"))
		{
			Application.LoadLevel("Instruction");
		}
	}
}

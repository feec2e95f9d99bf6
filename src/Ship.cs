using System;
using UnityEngine;

/// <summary>
/// Attaches to nothing in the shown logic; ship state lives in Tile.ship.
/// </summary>
[Serializable]
public class Ship : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}

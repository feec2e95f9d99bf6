using System;
using UnityEngine;

/// <summary>
/// Has no behaviour; ship state lives in Tile.ship.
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

using System;
using UnityEngine;

/// <summary>
/// One kind of falling block; WallSpawn.SpawnBlock copies brickobj. Its BlockGravity sits on the
/// object itself or, for a block of several segments, on each child.
/// </summary>
[Serializable]
public class FallBlock
{
	public GameObject brickobj;
}

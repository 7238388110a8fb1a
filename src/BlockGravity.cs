using UnityEngine;

/// <summary>
/// Moves a block down by gravity each physics step until it reaches stopfalling, the height of the
/// stack under it (-20 for the rows of Fit the gap, which fall through the playfield). Like the
/// player, it holds still while an offline game is paused.
/// </summary>
public class BlockGravity : MonoBehaviour
{
	public float gravity;
	public float stopfalling;

	void FixedUpdate()
	{
		if (GameManager.Pause && !Network.isServer && !Network.isClient)
			return;
		if (transform.position.y > stopfalling)
		{
			float y = transform.position.y - gravity;
			if (y < stopfalling)
				y = stopfalling;
			transform.position = new Vector3(transform.position.x, y, transform.position.z);
		}
	}
}

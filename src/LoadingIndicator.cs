/*
 * Spins its object by the rotation vector once per physics step.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
	public Vector3 rotation = new Vector3(0, 0, 1);

	private void FixedUpdate()
	{
		transform.Rotate(rotation);
	}
}

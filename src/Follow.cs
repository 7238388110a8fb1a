using UnityEngine;

/// <summary>
/// Keeps this object at the height difference to follow_obj that it had at the start; GameManager
/// re-points it at another player's ghost for the spectator view.
/// </summary>
public class Follow : MonoBehaviour
{
	public GameObject follow_obj;
	private float offset;

	void Start()
	{
		if (follow_obj != null)
			offset = transform.position.y - follow_obj.transform.position.y;
	}

	void LateUpdate()
	{
		if (follow_obj != null)
			transform.position = new Vector3(transform.position.x, follow_obj.transform.position.y + offset, transform.position.z);
	}
}

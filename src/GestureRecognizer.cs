using System;
using UnityEngine;

/// <summary>
/// Turns the first touch into swipe events: vertical drags give Up or Down, and a finger held still
/// gives Right or Left depending on the screen half when it lifts without having been dragged.
/// </summary>
public class GestureRecognizer : MonoBehaviour
{
	public enum SwipeDirection
	{Up, Down, Right, Left}
	
	private bool swiping = false;
	private bool eventSent = false;
	private Vector2 lastPosition = new Vector2 ();
	
	public event Action<SwipeDirection> Swipe;
	
	void Update()
	{
		// Only lifting every finger re-arms detection, so one touch raises at most one event.
		if (Input.touchCount == 0)
		{
			if (swiping && eventSent == false && Swipe != null)
			{
				if (lastPosition.x > Screen.width/2)
				{
					Swipe.Invoke(SwipeDirection.Right);
				}
				else
				{
					Swipe.Invoke(SwipeDirection.Left);
				}
			}
			swiping = false;
			eventSent = false;
			return;
		}
		
		if (Input.touches[0].phase == TouchPhase.Moved)
		{
			Vector2 deltaPosition = Input.touches[0].deltaPosition.normalized;
			if (Swipe != null)
			{
				if (eventSent == false)
				{
					// Horizontal drags raise nothing, yet eventSent is still set, so a sideways
					// drag uses up the touch.
					if (Mathf.Abs(deltaPosition.x) > Mathf.Abs(deltaPosition.y))
					{
						//wischt nach Links oder Rechts
					}
					else
					{
						if (deltaPosition.y > 0)
						{
							Swipe(SwipeDirection.Up);
						}
						else
						{
							Swipe(SwipeDirection.Down);
						}	
					}
					eventSent = true;
				}
			}
		}
		else if (Input.touches[0].phase == TouchPhase.Stationary)
		{
			// Held still: Right or Left waits for the lift, so a drag that follows a pause still
			// gives Up or Down.
			swiping = true;
			lastPosition = Input.touches[0].position;
		}
	}
}

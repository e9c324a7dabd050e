/*
 * Reads a left-button press and release as one gesture: a move shorter than minSwipeLength is
 * Touch, a longer mostly vertical one Up or Down, and a mostly horizontal one leaves
 * swipeDirection as it was.
 */
using UnityEngine;
using System;

public class SwipeScript : MonoBehaviour {

	public static SwipeScript Instance;

	public enum SwipeDirection { Empty, Up, Down, Touch }

	public SwipeDirection swipeDirection;

	// A release closer than this to the press, in pixels, is a tap.
	public float minSwipeLength = 50f;

	Vector3 pressPos;

	void Awake(){
		Instance = this;
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			pressPos = Input.mousePosition;
		}

		if (Input.GetMouseButtonUp (0)) {
			Vector3 swipe = Input.mousePosition - pressPos;

			if (swipe.magnitude < minSwipeLength) {
				swipeDirection = SwipeDirection.Touch;
			} else if (Math.Abs (swipe.y) > Math.Abs (swipe.x)) {
				swipeDirection = swipe.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
			}
		}
	}
}

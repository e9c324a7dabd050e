// Stand-in for DOTween: the one tween the game starts, run on the engine's frames in scaled time.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening {

	public enum RotateMode { LocalAxisAdd }

	public static class ShortcutExtensions {
		// Turns the local rotation by the angles, about the local axes, evenly over the duration.
		public static void DOLocalRotate (this Transform target, Vector3 endValue, float duration, RotateMode mode) {
			Engine.Run (target, Turn (target, endValue, duration));
		}

		static IEnumerator Turn (Transform target, Vector3 angles, float duration) {
			for (float done = 0; done < duration;) {
				yield return null;
				float step = Math.Min (Time.deltaTime, duration - done);
				done += step;
				Vector3 part = angles * (step / duration);
				target.localRotation = target.localRotation * Quaternion.Euler (part.x, part.y, part.z);
			}
		}
	}
}

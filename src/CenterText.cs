/*
 * Plays a clip and calls onStarted at once, then calls onStopped after duration seconds. Either
 * callback may be null. If the object is deactivated first, onStopped never runs.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class CenterText : Singleton<CenterText> {

	public void Play(float duration, string clip, Action onStarted, Action onStopped) {
		GetComponent<Animation>().Play(clip);
		if (onStarted != null) {
			onStarted();
		}
		StartCoroutine(StopAfter(duration, onStopped));
	}
	private IEnumerator StopAfter(float duration, Action onStopped) {
		yield return new WaitForSeconds(duration);
		if (onStopped != null) {
			onStopped();
		}
	}
}

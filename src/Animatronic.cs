using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animatronic {

	/// <summary>
	/// A rate that goes from 0 to 1, or back, at speed per second of game time. Each frame the eased
	/// rate goes to onChange, and a play ends exactly at 1 or 0.
	/// </summary>
	public sealed class Value {

		public enum LerpType { Linear, MagicalSinus, Spring }

		private static readonly List<Value> playing = new List<Value>();
		private static Updater updater;

		private readonly float speed;
		private readonly LerpType lerpType;
		private readonly Action<float> onChange;
		private float rate;
		private float direction;

		public Value(float speed, LerpType lerpType, Action<float> onChange) {
			this.speed = speed;
			this.lerpType = lerpType;
			this.onChange = onChange;
		}
		public void PlayForward(bool restart) {
			Play(restart, 0f, 1f);
		}
		public void PlayBackward(bool restart) {
			Play(restart, 1f, -1f);
		}
		private void Play(bool restart, float from, float direction) {
			if (restart) {
				rate = from;
			}
			this.direction = direction;
			if (!playing.Contains(this)) {
				playing.Add(this);
			}
			if (!updater) {
				updater = new GameObject("Animatronic", typeof(Updater)).GetComponent<Updater>();
			}
		}
		private void Tick() {
			rate = Mathf.Clamp01(rate + direction * speed * Time.deltaTime);
			bool ended = rate == (direction > 0f ? 1f : 0f);
			if (ended) {
				playing.Remove(this);
			}
			// The callback may play this value again, so it comes after the end is settled.
			onChange(ended ? rate : Ease());
		}
		private float Ease() {
			switch (lerpType) {
				case LerpType.MagicalSinus:
					// Peaks about 5% past 1 at 5/6 of the way, then settles on 1.
					return Mathf.Sin(rate * Mathf.PI * 0.6f) / Mathf.Sin(Mathf.PI * 0.6f);
				case LerpType.Spring:
					return 1f - Mathf.Exp(-6f * rate) * Mathf.Cos(rate * Mathf.PI * 4.5f);
				default:
					return rate;
			}
		}

		private sealed class Updater : MonoBehaviour {

			private void Update() {
				foreach (Value value in playing.ToArray()) {
					value.Tick();
				}
			}
			private void OnDestroy() {
				playing.Clear();
			}
		}
	}
}

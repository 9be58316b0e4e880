/*
 * A remote int setting that is looked up on every conversion to int. It falls back to its default
 * when RemoteSettings lacks the key.
 */
using UnityEngine;

namespace Nectar {

	public sealed class Value {

		private readonly string key;
		private readonly int defaultValue;

		public Value(string key, int defaultValue) {
			this.key = key;
			this.defaultValue = defaultValue;
		}
		public static implicit operator int(Value value) {
			return RemoteSettings.GetInt(value.key, value.defaultValue);
		}
	}
}

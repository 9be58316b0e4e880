/*
 * A pool for each type. Recycle deactivates an object and stacks it, and Get reactivates the most
 * recently recycled one or creates a new object.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Recyclable<T> : MonoBehaviour where T : Recyclable<T> {

	private static readonly Stack<T> recycled = new Stack<T>();

	public static T Get() {
		while (recycled.Count > 0) {
			T item = recycled.Pop();
			// Items destroyed while pooled compare false and are dropped.
			if (item) {
				item.gameObject.SetActive(true);
				return item;
			}
		}
		return new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
	}
	public void Recycle() {
		gameObject.SetActive(false);
		recycled.Push((T)this);
	}
}

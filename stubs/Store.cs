// Stand-in for app-store billing: a purchase goes through only when a test's own call has set paid.
using System;
using UnityEngine;

public static class Store {
	public static bool paid;

	public static void Buy(string productID, Action<string> onPurchased) {
		Debug.Log("Store: " + productID + (paid ? " paid" : " not paid"));
		if (paid) {
			onPurchased(productID);
		}
	}
}

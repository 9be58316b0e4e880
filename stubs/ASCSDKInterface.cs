// Stand-in for the publisher's channel SDK: it supports the exit that the back key asks for.
using UnityEngine;

public class ASCSDKInterface {
	public static readonly ASCSDKInterface Instance = new ASCSDKInterface();

	public bool IsSupportExit() {
		return true;
	}

	public void SDKExit() {
		Debug.Log("SDK: exit");
		Application.Quit();
	}
}

// Stand-in for the ads SDK's consent popup: its button closes it and tells every object.
using UnityEngine;
using UnityEngine.UI;

public class GDPR : MonoBehaviour {
	void Awake() {
		GetComponent<Button>().onClick.AddListener(Close);
	}

	void Close() {
		gameObject.SetActive(false);
		foreach (GameObject target in FindObjectsOfType<GameObject>()) {
			target.SendMessage("OnGDPRClosed", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}

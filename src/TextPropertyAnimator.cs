/*
 * Base for TextAnimator companions that rewrite one text vertex per call.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TextAnimator))]
public abstract class TextPropertyAnimator : MonoBehaviour {

	public abstract void GetPropertyValue (float rate, Vector3 center, ref UIVertex uiVertex);
}

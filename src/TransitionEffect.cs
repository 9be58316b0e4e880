/*
 * Full-screen pass that draws the camera image through a shader driven by _Rate, active only
 * mid-transition.
 */
using UnityEngine;

public class TransitionEffect : MonoBehaviour {

	[SerializeField] private Shader shader;
	private Material material;
	private float rate;

	private void Awake() {
		enabled = false;
		material = new Material(shader);
	}
	public void SetRate(float rate) {
		this.rate = rate;
		// At exactly 0 or 1 the component stays disabled, so frames skip the effect.
		enabled = rate > 0f && rate < 1f;
	}
	private void OnRenderImage(RenderTexture source, RenderTexture destination) {
		if (material == null) {
			Graphics.Blit(source, destination);
			enabled = false;
			return;
		}

		material.SetFloat("_Rate", rate);
		Graphics.Blit(source, destination, material);
	}
}

/*
 * Tints the tower base, skybox, fog, water and camera background, and can restore the fog, water
 * and camera colors captured in Awake. The skyHasColor flag keeps the skybox's _ColorizeActivated
 * switch in step across set and reset calls, and a won level plays the confetti.
 */
using UnityEngine;

public sealed class EnvironmentHandler : Singleton<EnvironmentHandler>
{
	private MeshRenderer meshRenderer;
	/// <summary>
	/// Fog, water and camera colors as they were in Awake, which UAResetSkyColor puts back.
	/// </summary>
	private Color baseFogColor;
	private Color baseWaterColor;
	private Color baseCameraColor;
	[SerializeField] private LPWAsset.LowPolyWaterScript water;
	/// <summary>
	/// True while the skybox switch is set to 1, so SetInt runs only when the state changes.
	/// </summary>
	private bool skyHasColor;
	
	[SerializeField] private ParticleSystem confetti;
	
	protected override void Awake()
	{
		base.Awake();
		
		meshRenderer = GetComponent<MeshRenderer>();
		meshRenderer.material.color = Utility.HexToColor("353535");
		
		baseFogColor = RenderSettings.fogColor;
		baseWaterColor = water.material.color;
		baseCameraColor = Camera.main.backgroundColor;
	}
	
	protected override void OnLevelEnded(bool won)
	{
		if(won)
			confetti.Play();
	}

	public void UASetTowerBaseColor(Color color)
	{
		meshRenderer.material.color = color;
	}
	
	public void UASetSkyColor(Color color)
	{
		if(!skyHasColor)
		{
			RenderSettings.skybox.SetInt("_ColorizeActivated", 1);
			skyHasColor = true;
		}
		// Fog, water and camera background all take the same color as the skybox tint.
		RenderSettings.skybox.SetColor("_Colorize", color);
		RenderSettings.fogColor = color;
		water.material.color = color;
		Camera.main.backgroundColor = color;
	}

	public void UAResetSkyColor()
	{
		if(skyHasColor)
		{
			RenderSettings.skybox.SetInt("_ColorizeActivated", 0);
			skyHasColor = false;
		}
		// The skybox _Colorize value itself is left as last set; only the switch is turned off.
		RenderSettings.fogColor = baseFogColor;
		water.material.color = baseWaterColor;
		Camera.main.backgroundColor = baseCameraColor;
	}
	
	public void UASetSkyAndWaterActive(bool active)
	{
		if(active)
		{
			water.gameObject.SetActive(true);
			Camera.main.clearFlags = CameraClearFlags.Skybox;
		}
		else
		{
			water.gameObject.SetActive(false);
			// With SolidColor, the camera clears to the background color that the sky color
			// methods change.
			Camera.main.clearFlags = CameraClearFlags.SolidColor;
		}
	}
	
}

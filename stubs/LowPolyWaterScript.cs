// Stand-in for the low-poly water asset (LPWAsset): a water surface whose material can be recoloured.
using UnityEngine;

namespace LPWAsset {
	public class LowPolyWaterScript : MonoBehaviour {
		public Material material = new Material(Shader.Find("LowPolyWater"));
	}
}

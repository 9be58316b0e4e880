/*
 * A UI mesh effect that changes each glyph by passing its four vertices, its centre and the shared
 * rate through every TextPropertyAnimator on the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAnimator : BaseMeshEffect {

	public float rate;

	public override void ModifyMesh(VertexHelper vh) {
		TextPropertyAnimator[] animators = GetComponents<TextPropertyAnimator>();
		UIVertex vertex = new UIVertex();
		// Vertices are read in groups of four; a remainder of fewer than four is left untouched.
		for (int quad = 0; quad + 4 <= vh.currentVertCount; quad += 4) {
			Vector3 center = Vector3.zero;
			for (int j = 0; j < 4; j++) {
				vh.PopulateUIVertex(ref vertex, quad + j);
				center += vertex.position;
			}
			center /= 4f;
			for (int j = 0; j < 4; j++) {
				vh.PopulateUIVertex(ref vertex, quad + j);
				// Animators run in GetComponents order, and each one sees the vertex as changed by
				// the ones before it.
				foreach (TextPropertyAnimator animator in animators) {
					animator.GetPropertyValue(rate, center, ref vertex);
				}
				vh.SetUIVertex(vertex, quad + j);
			}
		}
	}
}

/*
 * Outlines UI graphics by drawing four colored copies of the mesh, each shifted toward one
 * diagonal corner by effectDistance, underneath the original vertices.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu ("UI/ToJ Effects/ToJ Outline", 15)]
public class ToJOutline : Shadow
{
	List<UIVertex> m_Verts = new List<UIVertex>();
	protected ToJOutline ()
	{
	}

	public override void ModifyMesh (VertexHelper vh)
	{
		if (!IsActive ())
			return;

		vh.GetUIVertexStream (m_Verts);

		int count = m_Verts.Count;
		// The four outline copies plus the original, so 6 vertices grow to 30.
		int newCount = m_Verts.Count * 5;
		if (m_Verts.Capacity < newCount)
			m_Verts.Capacity = newCount;
		
		int start = 0;
		int end = m_Verts.Count;
		// Each call grows the list, and the next call works on the range that call added. The four
		// passes therefore cover the (+,+), (+,−), (−,+) and (−,−) corners.
		ApplyShadowZeroAlloc (m_Verts, effectColor, start, m_Verts.Count, effectDistance.x, effectDistance.y);

		start = end;
		end = m_Verts.Count;
		ApplyShadowZeroAlloc (m_Verts, effectColor, start, m_Verts.Count, effectDistance.x, -effectDistance.y);

		start = end;
		end = m_Verts.Count;
		ApplyShadowZeroAlloc (m_Verts, effectColor, start, m_Verts.Count, -effectDistance.x, effectDistance.y);

		start = end;
		end = m_Verts.Count;
		ApplyShadowZeroAlloc (m_Verts, effectColor, start, m_Verts.Count, -effectDistance.x, -effectDistance.y);
		var text = GetComponent<Text> ();
		// With that shader, only the first Count − count vertices (the outline copies) get a zero
		// uv1. The last count vertices keep their own values.
		if (text != null && text.material.shader == Shader.Find ("Text Effects/Fancy Text")) {
			for (int i = 0; i < m_Verts.Count - count; ++i) {
				var vertex = m_Verts [i];
				vertex.uv1 = new Vector2 (0f, 0f);
				m_Verts [i] = vertex;
			}
		}
		vh.Clear ();
		vh.AddUIVertexTriangleStream (m_Verts);
	}
}

/*
 * Feeds hand-built unit quads through the curve, outline and text animator effects and checks the
 * vertex positions, colours and uv1 values they leave. Quads adds four vertices per character, so
 * vertex i is corner i % 4 of quad i / 4, with corners in the order (x,0), (x,1), (x+1,1),
 * (x+1,0). Each test calls Engine.Reset before it builds its GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextEffectTests {
	/// <summary>
	/// Adds rate times the quad centre's x to each vertex's y, so the rate and centre that were
	/// handed in can be read back from the result.
	/// </summary>
	class Lift : TextPropertyAnimator {
		public override void GetPropertyValue(float rate, Vector3 center, ref UIVertex uiVertex) {
			uiVertex.position.y += rate * center.x;
		}
	}

	// The canvas's part: one unit quad a character, starting at each x.
	static VertexHelper Quads(params float[] xs) {
		VertexHelper vh = new VertexHelper();
		foreach (float x in xs) {
			vh.AddUIVertexQuad(new[] { (x, 0f), (x, 1f), (x + 1f, 1f), (x + 1f, 0f) }
				.Select(c => new UIVertex { position = new Vector3(c.Item1, c.Item2, 0f), color = Color.white, uv1 = Vector2.one }).ToArray());
		}
		return vh;
	}
	static UIVertex Vertex(VertexHelper vh, int i) {
		UIVertex vertex = new UIVertex();
		vh.PopulateUIVertex(ref vertex, i);
		return vertex;
	}

	[Fact]
	public void CurveModifierBendsVerticesOntoAnArcAndZeroCurvatureLeavesThemStraight() {
		Engine.Reset();
		GameObject gameObject = new GameObject("Curved", typeof(Text));
		gameObject.GetComponent<Text>().text = "ab";
		CurveModifier curve = gameObject.AddComponent<CurveModifier>();
		VertexHelper vh = Quads(0f, 1f);
		curve.ModifyMesh(vh);
		// Radius 1: the corner (2, 1) lies at angle 2 and distance 2 from the centre (0, -1).
		Assert.Equal(Mathf.Sin(2f) * 2f, Vertex(vh, 6).position.x, 4);
		Assert.Equal(-1f + 2f * Mathf.Cos(2f), Vertex(vh, 6).position.y, 4);
		Play.Set(curve, "curvature", 0f);
		gameObject.GetComponent<Text>().text = "abc";
		// With zero curvature, the first pass after the text grows to three characters is expected
		// to empty the mesh. Only the second pass keeps the vertices, and vertex 10, corner (3, 1)
		// of the third quad, stays where it was.
		curve.ModifyMesh(vh = Quads(0f, 1f, 2f));
		Assert.Equal(0, vh.currentVertCount);
		curve.ModifyMesh(vh = Quads(0f, 1f, 2f));
		Assert.Equal(new Vector3(3f, 1f, 0f), Vertex(vh, 10).position);
	}

	[Fact]
	public void OutlineAddsFourShiftedCopiesUnderTheText() {
		Engine.Reset();
		GameObject gameObject = new GameObject("Outlined", typeof(Text), typeof(ToJOutline));
		gameObject.GetComponent<Text>().material = new Material(Shader.Find("Text Effects/Fancy Text"));
		ToJOutline outline = gameObject.GetComponent<ToJOutline>();
		outline.effectDistance = new Vector2(1f, 2f);
		VertexHelper vh = Quads(0f);
		List<UIVertex> original = new List<UIVertex>(), stream = new List<UIVertex>();
		vh.GetUIVertexStream(original);
		outline.ModifyMesh(vh);
		vh.GetUIVertexStream(stream);
		Assert.Equal(30, stream.Count);
		Vector2[] shifts = { new Vector2(1f, 2f), new Vector2(1f, -2f), new Vector2(-1f, 2f), new Vector2(-1f, -2f), Vector2.zero };
		// Stream index i is vertex i % 6 of copy i / 6. Copies 0 to 3 take the shifts in the
		// listed order, the effect colour and a zero uv1. Copy 4, from index 24 on, is the
		// unshifted text with its own colour and a uv1 of one. For example, index 13 is vertex 1
		// moved by (-1, 2).
		for (int i = 0; i < 30; i++) {
			bool text = i >= 24;
			Assert.Equal(original[i % 6].position + (Vector3)shifts[i / 6], stream[i].position);
			Assert.Equal(text ? original[i % 6].color : (Color32)outline.effectColor, stream[i].color);
			Assert.Equal(text ? Vector2.one : Vector2.zero, stream[i].uv1);
		}
	}

	[Fact]
	public void TextAnimatorHandsEachVertexToEveryPropertyAnimatorWithItsQuadsCentre() {
		Engine.Reset();
		GameObject gameObject = new GameObject("Animated", typeof(Text), typeof(Lift), typeof(Lift));
		TextAnimator animator = gameObject.GetComponent<TextAnimator>();
		animator.rate = 2f;
		VertexHelper vh = Quads(0f, 4f);
		animator.ModifyMesh(vh);
		// Vertex 0 is (0, 0) in a quad centred at x 0.5, and each Lift adds 2 × 0.5, giving 2.
		// Vertex 5 is (4, 1) with centre x 4.5, giving 1 + 2 × 9 = 19.
		Assert.Equal(2f, Vertex(vh, 0).position.y);
		Assert.Equal(19f, Vertex(vh, 5).position.y);
	}
}

/*
 * Bends the glyph quads of a UI Text onto a circular arc whose radius is 1 / curvature. ModifyMesh
 * turns each vertex's x into an angle and its y into a distance from the circle's centre.
 * SyncValues caches the radius and the text length and flags a clear when the length changes.
 * Update resyncs only while the game is not playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurveModifier : BaseMeshEffect {
	[SerializeField]
	float curvature = 1.0f;
	
	Text text;
	bool needsClear;
	
	float currentRadius;
	int currentTextLength;
	float multiplier;
	
	protected override void Awake () {
		base.Awake ();
		
		text = GetComponent <Text> ();
		SyncValues ();
		needsClear = false;
	}
	
	void Update () {
		if (Application.isPlaying == true) {
			return;
		}
		
		SyncComponents ();
		SyncValues ();
	}
	
	public override void ModifyMesh (VertexHelper vh) {
		int vertexCount = vh.currentVertCount;
		
		// An inactive effect, an empty mesh or a pending clear empties the mesh for this pass and
		// resets the flag.
		if (IsActive () == false || vertexCount == 0 || needsClear == true) {
			needsClear = false;
			
			vh.Clear ();
			return;
		}
		
		int quadIndex = 0;
		
		for (int i = 0; i < vertexCount; i += 4) {
			// More quads than cached characters means the text changed since the last sync, so the
			// mesh is cleared and the values resynced.
			if (quadIndex >= currentTextLength) {
				vh.Clear ();
				
				SyncValues ();
				needsClear = false;
				
				return;
			}
			
			for (int j = 0; j < 4; j++) {
				// Zero curvature gives an infinite radius, which leaves the vertices unchanged.
				if (float.IsPositiveInfinity (currentRadius)) {
					break;
				}
				UIVertex uiVertex = new UIVertex ();
				vh.PopulateUIVertex (ref uiVertex, i + j);
				
				// Example: radius 10 and vertex (5, 1) give distance 11 and angle 0.5 rad, so x
				// becomes about 5.27 and y about -10 + 9.65 = -0.35.
				float distance = currentRadius + uiVertex.position.y;
				float angle = uiVertex.position.x / currentRadius;
				
				uiVertex.position.x = Mathf.Sin (angle) * distance;
				uiVertex.position.y = -currentRadius + distance * Mathf.Cos (angle);
				
				vh.SetUIVertex (uiVertex, i + j);
			}
			
			quadIndex++;
		}
	}
	
	void SyncValues () {
		float correctRadius;
		
		if (curvature == 0.0f) {
			correctRadius = float.PositiveInfinity;
		}
		else {
			correctRadius = 1.0f / curvature;
		}
		
		// A length change sets needsClear even when the radius is the same, and both cached values
		// are then refreshed.
		if (currentTextLength != text.text.Length) {
			needsClear = true;
		}
		else if (currentRadius == correctRadius) {
			return;
		}
		
		currentRadius = correctRadius;
		currentTextLength = text.text.Length;
	}
	
	void SyncComponents () {
		if (text == null) {
			text = GetComponent <Text> ();
		}
	}
}

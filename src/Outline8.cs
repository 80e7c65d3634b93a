/*
 * Draws a UI outline by turning the graphic's vertices into eight shadow copies, one per
 * neighbouring offset, with the original copy drawn last. ApplyShadow appends an untouched copy of
 * each vertex in its range and turns the in-range vertex into the tinted, offset shadow, so each
 * pass moves the range forward onto the fresh copies.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModifiedShadow : Shadow {
	protected void ApplyShadow (List<UIVertex> verts, Color32 color, int start, int end, float x, float y) {
		var count = verts.Count + end - start;
		
		if (verts.Capacity < count)
			verts.Capacity = count;
		
		for (int i = start; i < end; ++i) {
			var vt = verts[i];
			verts.Add(vt);
			
			var v = vt.position;
			v.x += x;
			v.y += y;
			vt.position = v;					
			var newColor = color;
			if (useGraphicAlpha) {
				// Shadow alpha is scaled by the vertex alpha, e.g. effect alpha 128 with vertex
				// alpha 127 gives 63.
				newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
			}
			vt.color = newColor;
			verts[i] = vt;
		}
	}
}

public class Outline8 : ModifiedShadow
{
	public override void ModifyVertices (List<UIVertex> verts) {
		if (!IsActive())
			return;

		// One original plus eight shadow blocks, e.g. 4 vertices grow to 36.
		verts.Capacity = verts.Count * 9;

		int start = 0;
		int end = verts.Count;

		int nOldVerts = end - start;
		int offset = 0;
		for (int x = -1; x <= 1; x++)
			for (int y = -1; y <= 1; y++)
			{
				if (x == 0 && y == 0)
					continue;

				offset = start + nOldVerts;
				ApplyShadow(verts, effectColor, start, offset, effectDistance.x * x, effectDistance.y * y);
				start = offset;
			}
	}
}

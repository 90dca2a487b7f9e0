/*
 * Base of the per-character text effects: the mesh is read as a triangle stream, each character's
 * six vertices are handed to ProcessCharacters, and the mesh is rebuilt from what it returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseTextMeshEffect : BaseMeshEffect
{
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
			return;

		var verts = ListPool<UIVertex>.Get();
		var result = ListPool<UIVertex>.Get();
		vh.GetUIVertexStream(verts);
		for (int i = 0; i + 6 <= verts.Count; i += 6)
		{
			result.AddRange(ProcessCharacters(verts.GetRange(i, 6), i / 6));
		}
		vh.Clear();
		vh.AddUIVertexTriangleStream(result);
		ListPool<UIVertex>.Release(verts);
		ListPool<UIVertex>.Release(result);
	}

	protected virtual List<UIVertex> ProcessCharacters(List<UIVertex> verts, int characterindex)
	{
		return verts;
	}
}

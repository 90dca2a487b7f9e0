/*
 * Turns Shadow's mesh hook into a list-based one: the mesh is read into a pooled triangle list,
 * ModifyVertices edits it, and the mesh is rebuilt from the result.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
public class ModifiedShadow : Shadow
{
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
			return;

		var verts = ListPool<UIVertex>.Get();
		vh.GetUIVertexStream(verts);
		ModifyVertices(verts);
		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
		ListPool<UIVertex>.Release(verts);
	}

	public virtual void ModifyVertices(List<UIVertex> verts)
	{
	}
}

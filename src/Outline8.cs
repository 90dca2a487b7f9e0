/*
 * Eight-direction outline: the mesh is copied once for each (x, y) pair in -1..1 except (0, 0),
 * shifted by effectDistance scaled by that pair, with the unshifted original left last and drawn
 * on top.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
public class Outline8 : ModifiedShadow
{
	public override void ModifyVertices(List<UIVertex> verts)
	{
		if (!IsActive())
			return;

		// 9 blocks are the 8 shifted copies plus the original.
		int count = verts.Count * 9;
		if (verts.Capacity < count)
			verts.Capacity = count;

		// original vertice's count
		int originalCount = verts.Count;
		int start = 0;

		for (int x = -1; x <= 1; x++)
		{
			for (int y = -1; y <= 1; y++)
			{
				// we should skip the original vertices
				if (x == 0 && y == 0)
					continue;

				int end = start + originalCount;
				ApplyShadow(verts, effectColor, start, end, effectDistance.x * x, effectDistance.y * y);
				start = end;
			}
		}
	}
}

/*
 * Bevel effect for UI graphics: Shadow.ApplyShadow offsets a vertex range and appends copies of
 * it, so the mesh ends up as a highlightColor copy shifted by (-x, y) of effectDistance, an
 * effectColor copy shifted by (x, -y), and the original on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
namespace UnityEngine.UI  {

	[AddComponentMenu("UI/Effects/Bevel", 15)]
	public class Bevel : ModifiedShadow
	{
		[SerializeField]private Color highlightColor;
		protected Bevel() { }

		public override void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
					return;

			int start = 0;
			int end = verts.Count;
			ApplyShadow(verts, highlightColor, start, verts.Count, -effectDistance.x, effectDistance.y);
			start = end;
			ApplyShadow(verts, effectColor, start, verts.Count, effectDistance.x, -effectDistance.y);
		}
	}
}

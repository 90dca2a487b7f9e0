/*
 * Tints a UI graphic with a two-colour ramp along its height or width. The mesh is first read as a
 * triangle stream only to find its extent on the chosen axis. Each of the helper's own vertices is
 * then recoloured in place by where it sits in that extent, shifted by Offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect 
{
	[SerializeField] private Color32 StartColor = Color.white;
	[SerializeField] private Color32 EndColor = Color.black;
	[SerializeField] public Type GradientType = Type.Vertical;
	[SerializeField] [Range(-1.5f, 1.5f)] public float Offset = 0f;
	public override void ModifyMesh(VertexHelper helper)
	{
		if (!IsActive() || helper.currentVertCount == 0)
			return;

		var vertices = new List<UIVertex>();
		helper.GetUIVertexStream(vertices);

		int count = vertices.Count;

		switch(GradientType)
		{
			case Type.Vertical:
			{
				// The scan starts from vertex 0. An else-if is enough because a value above the
				// current top can never also be below the current bottom.
				float bottomY = vertices[0].position.y;
				float topY = vertices[0].position.y;
				float y = 0;

				for (int i = count - 1; i >= 1; --i)
				{
					y = vertices[i].position.y;
					if (y > topY)
					{
						topY = y;
					}
					else if (y < bottomY)
					{
						bottomY = y;
					}
				}

				float uiElementHeight = 1 / (topY - bottomY);

				var vertex = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref vertex, i);
					// The bottom edge gives t = 0 (EndColor) and the top gives t = 1 (StartColor).
					// With Offset 0.5 a vertex halfway up gets t = 0, and Color32.Lerp clamps t,
					// so the whole lower half is solid EndColor.
					vertex.color = Color32.Lerp(EndColor, StartColor, ((vertex.position.y - bottomY) * uiElementHeight) - Offset);
					helper.SetUIVertex(vertex, i);
				}
				break;
			}
			// Same as the vertical case, but measured on x: the left edge takes EndColor and the
			// right edge takes StartColor.
			case Type.Horizontal:
			{
				float bottomX = vertices[0].position.x;
				float topX = vertices[0].position.x;
				float y = 0;

				for (int i = count - 1; i >= 1; --i)
				{
					y = vertices[i].position.x;
					if (y > topX)
					{
						topX = y;
					}
					else if (y < bottomX)
					{
						bottomX = y;
					}
				}

				float uiElementWidth = 1 / (topX - bottomX);

				var vertex = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref vertex, i);
					vertex.color = Color32.Lerp(EndColor, StartColor, ((vertex.position.x - bottomX) * uiElementWidth) - Offset);
					helper.SetUIVertex(vertex, i);
				}
				break;
			}
		}
	}

	public enum Type 
	{
		Vertical = 0,
		Horizontal = 1,
		
	}
}

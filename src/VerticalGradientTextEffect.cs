/*
 * Colours each character's six vertices, with indices 0, 1 and 5 taking TopColor and 2, 3 and 4
 * taking BottomColor, then hands the list on to the base processing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class VerticalGradientTextEffect : BaseTextMeshEffect
{

	public Color TopColor;
	public Color BottomColor;
	protected override List<UIVertex> ProcessCharacters(List<UIVertex> verts, int characterindex)
	{
		for (int i = 0; i < 6; i++)
		{
			UIVertex vertexTemp = verts[i];
			if (i == 0 || i == 1 || i == 5)
			{
				vertexTemp.color =TopColor;
			}
			else
			{
				vertexTemp.color = BottomColor;
			}
			verts[i] = vertexTemp;

		}
		return base.ProcessCharacters (verts, characterindex);
	}

}

/*
 * Outlines a UI graphic with rings of shifted copies of its mesh in effectColor. Ring i lies at
 * i/circleCount of effectDistance, which makes the ring elliptical when x and y differ. Each ring
 * has m_sampleIncrement more samples than the ring before it. Every ApplyShadow call shifts the
 * current block of vertices and appends a fresh unshifted copy, so the original mesh ends up last
 * and is drawn on top.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
public class CircleOutline : ModifiedShadow
{
	[SerializeField]
	private int m_circleCount = 2;
	/// <summary>
	/// Number of "circles" to generate. Minimum value is 1.
	/// </summary>
	public int circleCount
	{
		get
		{
			return m_circleCount;
		}
		set
		{
			m_circleCount = Mathf.Max(value, 1);
			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}

	[SerializeField]
	private int m_firstSample = 4;
	/// <summary>
	/// Initial angular resolution of the outline. Lower values produces better results at larger
	/// outline widths but cost performance. Minimum value is 2.
	/// </summary>
	public int firstSample
	{
		get
		{
			return m_firstSample;
		}
		set
		{
			m_firstSample = Mathf.Max(value, 2);
			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}

	[SerializeField]
	private int m_sampleIncrement = 2;
	/// <summary>
	/// The number of current duplicate vertices to generate between any pair of vertices. The higher
	/// the effect distance, the higher you will want this value to be. Value range is [1, do performance
	/// allow?].
	/// </summary>
	public int sampleIncrement
	{
		get
		{
			return m_sampleIncrement;
		}
		set
		{
			m_sampleIncrement = Mathf.Max(value, 1);
			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}
	public override void ModifyVertices(List<UIVertex> verts)
	{
		if (!IsActive())
			return;

		// This is the total sample count over all rings, an arithmetic series. For example, with
		// 4, 2 and 2 it is (8 + 2) * 2 / 2 = 10, which is 4 + 6. The list therefore grows to 11
		// times its original size and is preallocated once.
		int iterationCount = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
		int generatedVertexCount = verts.Count * (iterationCount + 1);
		if (verts.Capacity < generatedVertexCount)
			verts.Capacity = generatedVertexCount;

		int originalCount = verts.Count;
		int start = 0;
		int end = originalCount;
		int sampleCount = m_firstSample;

		float iRcp = effectDistance.x / circleCount;
		float jRcp = effectDistance.y / circleCount;

		for (int i = 1; i <= m_circleCount; i++)
		{
			float x = iRcp * i;
			float y = jRcp * i;

			float iStep = 2f * Mathf.PI / sampleCount;

			// Odd rings are rotated by half a step, so their samples fall between those of the
			// even rings.
			float offsetAngle = (i % 2) * iStep * 0.5f;
			for (int j = 0; j < sampleCount; j++)
			{
				// Each sample shifts the block [start, end), and the unshifted copy appended by
				// ApplyShadow becomes the next block.
				end = start + originalCount;
				ApplyShadow(verts, effectColor, start, end, x * Mathf.Cos(offsetAngle), y * Mathf.Sin(offsetAngle));

				start = end;
				offsetAngle += iStep;
			}

			sampleCount += m_sampleIncrement;
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A smooth path through given points, made of cubic Bezier curves: Interpolate builds the control
/// points, SetCurveCount sets how many points each curve is drawn with, and GetDrawingPoints0 gives
/// the points to move along, from the first given point to the last.
/// </summary>
public class BezierPath
{
	private List<Vector3> controlPoints = new List<Vector3>();
	private int m_nCurveCount = 10;

	public void SetCurveCount(int count)
	{
		m_nCurveCount = count > 0 ? count : 1;
	}

	/// <summary>
	/// Each inner point gets a tangent along the line from its previous to its next point, scaled
	/// by scale times the length to the neighbour; the ends point at their one neighbour.
	/// </summary>
	public void Interpolate(List<Vector3> segmentPoints, float scale)
	{
		controlPoints.Clear();
		int last = segmentPoints.Count - 1;
		for (int i = 0; i <= last; i++)
		{
			Vector3 point = segmentPoints[i];
			Vector3 before = segmentPoints[i > 0 ? i - 1 : i];
			Vector3 after = segmentPoints[i < last ? i + 1 : i];
			Vector3 tangent = Scale(Add(after, Scale(before, -1)), scale);
			if (i > 0) controlPoints.Add(Add(point, Scale(tangent, i < last ? -0.5f : -1f)));
			controlPoints.Add(point);
			if (i < last) controlPoints.Add(Add(point, Scale(tangent, i > 0 ? 0.5f : 1f)));
		}
	}

	public List<Vector3> GetDrawingPoints0()
	{
		List<Vector3> drawingPoints = new List<Vector3>();
		for (int curve = 0; curve + 3 < controlPoints.Count; curve += 3)
		{
			for (int step = 0; step < m_nCurveCount; step++)
			{
				drawingPoints.Add(CalculateBezierPoint((float)step / m_nCurveCount, curve));
			}
		}
		if (controlPoints.Count > 0) drawingPoints.Add(controlPoints[controlPoints.Count - 1]);
		return drawingPoints;
	}

	private Vector3 CalculateBezierPoint(float t, int first)
	{
		float u = 1 - t;
		Vector3 point = Scale(controlPoints[first], u * u * u);
		point = Add(point, Scale(controlPoints[first + 1], 3 * u * u * t));
		point = Add(point, Scale(controlPoints[first + 2], 3 * u * t * t));
		return Add(point, Scale(controlPoints[first + 3], t * t * t));
	}

	private static Vector3 Add(Vector3 a, Vector3 b)
	{
		return a + b;
	}

	private static Vector3 Scale(Vector3 v, float s)
	{
		return new Vector3(v.x * s, v.y * s, v.z * s);
	}
}

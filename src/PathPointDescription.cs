/*
 * Holds a point on a path, the index of its segment's first point, and that segment's two ends.
 */
using UnityEngine;

public class PathPointDescription
{
	public Vector2 point;
	public int prevPointIndex;
	public Vector2 prevPoint;
	public Vector2 nextPoint;

	public PathPointDescription(Vector2 pt, int prevIdx, Vector2 prevPt, Vector2 nextPt)
	{
		this.point = pt;
		this.prevPointIndex = prevIdx;
		this.prevPoint = prevPt;
		this.nextPoint = nextPt;
	}
}

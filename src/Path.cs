/*
 * Stores an ordered list of points forming a polyline and answers queries along it: which segment
 * a point lies on, where a point lands after moving a distance forward or backward along the
 * segments, and the distance between two points measured along the line. PathPointDescription
 * values carry results between these queries and record the segment by the index of its first
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Path
{
	public List<Vector2> points = new List<Vector2>();

	#region Adding Points
	public void AddPoint(Vector2 pt)
	{
		this.points.Add(pt);
	}

	/// <summary>
	/// Descriptions made earlier keep their stored indices and corner points, so they stop matching
	/// the list once a point is removed.
	/// </summary>
	public void RemovePointAt(int idx)
	{
		this.points.RemoveAt(idx);
	}
	#endregion

	#region Getting Info from Path
	/// <summary>
	/// Vertical and horizontal segments need an exact match, while sloped ones allow 0.01 in y.
	/// Every segment is tested within its bounds.
	/// </summary>
	private bool IsBetween(Vector2 pt, Vector2 pt1, Vector2 pt2)
	{
		// Equal end points take this branch, so a zero-length segment matches only that exact
		// point.
		if (pt1.x == pt2.x)
		{
			if (pt.x == pt1.x && pt.y >= Mathf.Min(pt1.y, pt2.y) && pt.y <= Mathf.Max(pt1.y, pt2.y))
			{
				return true;
			}
		}
		else if (pt1.y == pt2.y)
		{
			if (pt.y == pt1.y && pt.x >= Mathf.Min(pt1.x, pt2.x) && pt.x <= Mathf.Max(pt1.x, pt2.x))
			{
				return true; 
			}
		}
		else
		{
			float k = (pt2.y - pt1.y) / (pt2.x - pt1.x);
			// Example: pt1 (0,0) and pt2 (2,1) give k 0.5; for pt (1, 0.505) the line's y is 0.5,
			// which is within the 0.01 tolerance.
			float y = k * pt.x + pt2.y - k * pt2.x;

			if (Mathf.Abs(pt.y - y) <= 0.01f && pt.x >= Mathf.Min(pt1.x, pt2.x) && pt.x <= Mathf.Max(pt1.x, pt2.x))
			{
				return true;
			}
		}

		return false;
	}

	public PathPointDescription GetPointDescription(Vector2 pt)
	{
		PathPointDescription description = null;

		if (this.points.Count >= 2)
		{
			// Segments are tried from the start, so a point on a shared corner gets the earlier
			// segment; null is returned when no segment contains the point.
			for (int i = 0; i < this.points.Count - 1; i++)
			{
				if (this.IsBetween(pt, this.points[i], this.points[i + 1]))
				{
					description = new PathPointDescription(pt, i, this.points[i], this.points[i + 1]);
					break;
				}
			}
		}

		return description;
	}

	public PathPointDescription GetOffsetPointDescription(Vector2 pt, float delta)
	{
		return this.GetOffsetPointDescription(this.GetPointDescription(pt), delta);
	}

	public PathPointDescription GetOffsetPointDescription(PathPointDescription description, float delta)
	{
		PathPointDescription result = null;

		if (description != null)
		{
			// Zero returns the same instance, not a copy.
			if (delta == 0)
			{
				result = description;
			}
			else
			if (delta > 0)
			{
				Vector2 prevPt = description.point;
				Vector2 nextPt = description.nextPoint;

				int prevPtIdx = description.prevPointIndex;

				// Spends delta on the rest of each segment in turn; running past the last point
				// stops at the path's end with index Count - 2. Example: with points
				// (0,0),(3,0),(3,4), starting at (1,0) with delta 4, reaching (3,0) uses 2, then k
				// = 2/4 on the next segment gives (3,2) with index 1.
				while (true)
				{
					float dist = Vector2.Distance(prevPt, nextPt);

					if (dist < delta)
					{
						delta -= dist;

						if (prevPtIdx < this.points.Count - 2)
						{
							prevPtIdx++;
							prevPt = this.points[prevPtIdx];
							nextPt = this.points[prevPtIdx + 1];
						}
						else
						{
							result = new PathPointDescription(nextPt, prevPtIdx, this.points[prevPtIdx], this.points[prevPtIdx + 1]);
							break;
						}
					}
					else
					{
						float k = delta / dist;
						
						result = new PathPointDescription(Vector2.Lerp(prevPt, nextPt, k), prevPtIdx, this.points[prevPtIdx], this.points[prevPtIdx + 1]);
						break;
					}
				}
			}
			else
			{
				delta = Mathf.Abs(delta);

				Vector2 prevPt = description.point;
				Vector2 nextPt = description.prevPoint;
				// The backward walker holds the index of the segment's end point, so each result
				// index is one less; running past the first point stops at points[0] with index 0.
				int prevPtIdx = description.prevPointIndex + 1;
				
				while (true)
				{
					float dist = Vector2.Distance(prevPt, nextPt);
					
					if (dist < delta)
					{
						delta -= dist;
						
						if (prevPtIdx > 1)
						{
							prevPtIdx--;
							prevPt = this.points[prevPtIdx];
							nextPt = this.points[prevPtIdx - 1];
						}
						else
						{
							result = new PathPointDescription(nextPt, prevPtIdx - 1, this.points[prevPtIdx - 1], this.points[prevPtIdx]);
							break;
						}
					}
					else
					{
						float k = delta / dist;
						result = new PathPointDescription(Vector2.Lerp(prevPt, nextPt, k), prevPtIdx - 1, this.points[prevPtIdx - 1], this.points[prevPtIdx]);
						break;
					}
				}
			}
		}

		return result;
	}

	public float GetDistance(Vector2 pt1, Vector2 pt2)
	{
		return this.GetDistance(this.GetPointDescription(pt1), this.GetPointDescription(pt2));
	}

	public float GetDistance(PathPointDescription description1, PathPointDescription description2)
	{
		float result = 0;

		if (description1 != null && description2 != null)
		{
			if (description1.prevPointIndex == description2.prevPointIndex)
			{
				result = Vector2.Distance(description1.point, description2.point);
			}
			else
			{
				// Ordering by index gives the same result whichever description comes first; a
				// null argument gives 0.
				if (description2.prevPointIndex < description1.prevPointIndex)
				{
					PathPointDescription tmp = description1;
					description1 = description2;
					description2 = tmp;
				}

				Vector2 prevPt = description1.point;
				Vector2 nextPt = description1.nextPoint;
				int prevIdx = description1.prevPointIndex;

				// Sums the rest of the first segment, each whole segment between, then the last
				// segment up to description2.point. Example: (1,0) on segment 0 and (3,2) on
				// segment 1 of the path above give 2 + 2 = 4.
				while (true)
				{
					result += Vector2.Distance(prevPt, nextPt);

					if (prevIdx < description2.prevPointIndex)
					{
						prevIdx++;
						prevPt = this.points[prevIdx];

						if (prevIdx < description2.prevPointIndex)
						{
							nextPt = this.points[prevIdx + 1];
						}
						else
						{
							nextPt = description2.point;
						}
					}
					else
					{
						break;
					}
				}
			}
		}

		return result;
	}
	#endregion
}

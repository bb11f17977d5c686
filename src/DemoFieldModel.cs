/*
 * Even sizes get a -0.5 offset per axis: width 4 gives (5 % 2) * 0.5 = 0.5, and width 5 gives 0.
 */
using UnityEngine;

public class DemoFieldModel : MonoBehaviour
{
	public int width;
	public int height;

	[HideInInspector]
	public Vector3 offset;

	void Awake()
	{
		offset = new Vector3( -( ( width + 1 ) % 2 ) * 0.5f, 0, -( ( height + 1 ) % 2 ) * 0.5f );
	}
}

/*
 * Base for effects applied to a FieldItem; Modify does nothing here.
 */
using UnityEngine;

public class Modifier : MonoBehaviour 
{
	[HideInInspector] public FieldItem item;

	public virtual void Modify(bool first = false)
	{
	}
}

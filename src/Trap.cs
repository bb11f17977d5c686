/*
 * Base field trap whose Show and Hide do nothing unless overridden.
 */
using UnityEngine;

public class Trap : FieldItem
{
	#region Base ============================================================

	public virtual void Show()
	{
	}

	public virtual void Hide()
	{
	}

	#endregion
}

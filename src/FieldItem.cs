/*
 * Base for objects on the field grid: Start attaches a ModifiersList that points back here, and
 * mapNode rounds the local position into grid coordinates.
 */
using UnityEngine;

public class FieldItem : MonoBehaviour 
{
	[HideInInspector] public float rotateAngle;
	[HideInInspector] public ModifiersList modifiersList;

	protected virtual void Start()
	{
		modifiersList = gameObject.AddComponent<ModifiersList>();
		modifiersList.item = this;
	}

	public Vector2 mapNode
	{
		get
		{
			return new Vector2(Mathf.Round(transform.localPosition.x - Field.instance.model.offset.x), Mathf.Round(transform.localPosition.z - Field.instance.model.offset.z));
		}
	}
}

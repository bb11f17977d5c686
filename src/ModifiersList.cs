/*
 * Keeps the modifiers of one FieldItem and applies them in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModifiersList : MonoBehaviour 
{
	public List<Modifier>		modifiers;
	[HideInInspector] public FieldItem item;

	private void Awake()
	{
		modifiers = new List<Modifier>();
	}

	/// <summary>
	/// FieldItem sets item right after AddComponent, before this Start runs, so the SkewModifier
	/// gets that item.
	/// </summary>
	private void Start()
	{
		var skewMod = gameObject.AddComponent<SkewModifier>();
		skewMod.item = item;
		modifiers.Add(skewMod);
	}

	public void Modify()
	{
		for (int i = 0; i < modifiers.Count; i++)
		{
			modifiers[i].Modify(false);
		}
	}
}

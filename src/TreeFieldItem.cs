/*
 * A field tree that turns on its kick effect when a collider tagged Train enters.
 */
using UnityEngine;

public class TreeFieldItem : FieldItem
{
	// components ------------------------
	public GameObject kickEffect;

	protected override void Start()
	{
		kickEffect.SetActive(false);
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Train")
			kickEffect.SetActive(true);
	}
}

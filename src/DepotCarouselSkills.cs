/*
 * Builds one skill entry per skill of the assigned locomotive by cloning a template object under
 * the same parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class DepotCarouselSkills : MonoBehaviour
{
	[HideInInspector]
	public LocomotiveProfile profile;
	[HideInInspector]
	public List<DepotCarouselSkill> items;

	public GameObject sourceItemObject;

	void Start()
	{
		items = new List<DepotCarouselSkill>();

		// The template is turned off so it never runs itself, and it is destroyed after cloning;
		// each clone gets its info before its own Start runs.
		sourceItemObject.SetActive(false);
		for (int i = 0; i < profile.info.skills.Count; i++)
		{
			var go = Instantiate(sourceItemObject);
			go.name = "Item" + i;
			go.transform.SetParent(sourceItemObject.transform.parent, false);
			go.SetActive(true);

			var item = go.GetComponent<DepotCarouselSkill>();
			item.info = profile.info.skills[i];
			items.Add(item);
		}
		Destroy(sourceItemObject);
	}
}

/*
 * Builds the achievements list by cloning a hidden template row once per achievement, handing each
 * clone its achievement before its Start runs, then destroying the template.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {
	public GameObject sourceItemObject;


	// Use this for initialization
	void Start () {
		this.sourceItemObject.SetActive(false);

		for(int i = 0; i < Profile.achievements.Count; i++) {
			GameObject itemObject = Instantiate(this.sourceItemObject);
			itemObject.name = "Item" + i;
			itemObject.transform.SetParent(this.sourceItemObject.transform.parent, false);
			itemObject.SetActive(true);

			AchievementItem item = itemObject.GetComponent<AchievementItem>();
			item.profile = Profile.achievements[i];
		}

		Destroy(this.sourceItemObject);
	}
}

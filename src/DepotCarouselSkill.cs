/*
 * Shows one locomotive skill as an icon and a localized value, both rebuilt on every language
 * change from the info assigned before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DepotCarouselSkill : MonoBehaviour
{
	[HideInInspector]
	public LocomotiveInfo.SkillInfo info;

	public Image icon;
	public Text value;

	void Start()
	{
		OnLanguageChange();
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void OnDestroy()
	{
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	void OnLanguageChange()
	{
		// The sprite path uses the lowercased skill kind, and the skill value fills the localized
		// format string.
		icon.sprite = Resources.Load<Sprite>("UI/Depot/train_skill_" + info.kind.ToString().ToLower() + "_icon");
		value.text = string.Format(Strings.Get("LocomotiveSkill_" + info.kind.ToString()), info.value);
	}
}

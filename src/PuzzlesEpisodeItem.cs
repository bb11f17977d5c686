using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of PuzzlesWindow.
/// </summary>

public class PuzzlesEpisodeItem : MonoBehaviour
{
	public Text title;
	public Text comingSoon;
	public Transform content;

	[HideInInspector]
	public int id;

	// Use this for initialization
	void Start()
	{
		// Key such as "Episode2_Title" for id 2.
		title.text = Strings.Get("Episode" + id + "_Title");

		// Add special message for coming soon episodes.
		if (id > 1)
		{
			comingSoon.text = Strings.Get("Episode_ComingSoon");
			title.color = Utils.HexToColor("52a1c1");
		}
		else
		{
			comingSoon.text = string.Empty;
		}
	}
}

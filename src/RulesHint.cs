/*
 * Sets the rules hint title and message from localized strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class RulesHint : HintDialogContent
{
	public Text title;

	void Start()
	{
		title.text = Strings.Get("RulesHint_Title");
		message.text = Strings.Get("RulesHint_Message");
	}
}

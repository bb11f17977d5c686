using UnityEngine;
using UnityEngine.UI;

public class RulesHint : HintDialogContent
{
	public Text title;

	void Start()
	{
		title.text = (string)Strings.Get("RulesHint_Title");
		message.text = (string)Strings.Get("RulesHint_Message");
	}
}

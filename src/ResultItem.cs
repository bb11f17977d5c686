/*
 * Holds references to a result row's labels and optional icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultItem : MonoBehaviour
{
	public Text nameLabel;
	public Text valueLabel;
	
	public GameObject iconContainer;
	public Image icon;
}

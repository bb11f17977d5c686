using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Currently has no behaviour.
/// </summary>
public class Depot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}

/*
 * Holds one store product id with the score and cost it carries.
 */
using UnityEngine;

public class ProductReward
{
	public string id;
	public int score;
	public float cost;
}

/*
 * Holds one level's grid size, static items, trap prefabs and gates. Awake computes the half-cell
 * offset used by the map conversions, and OpenGates points each gate at a random other level of
 * the episode, opens them all and closes them after the difficulty's duration.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldModel : MonoBehaviour 
{
	public int						width;
	public int						height;
	public Color					backColor;
	public int						nightTrapsCount;
	public FieldItem[] 				items;
	public GameObject[] 			trapPrefabs;
	public Gate[] 					gates;
	[HideInInspector] public Vector3 offset;

	public bool isGatesOpened
	{
		get
		{
			foreach (var gate in gates)
			{
				if (gate.isOpened)
				{
					return true;
				}
			}

			return false;
		}
	}

	private void Awake()
	{
		// Even sizes shift by half a cell: width 8 gives -0.5, width 7 gives 0.
		offset = new Vector3(-((width + 1) % 2) * 0.5f, 0f, -((height + 1) % 2) * 0.5f);
	}

	private void RedefineGates()
	{
		var levels = Profile.GetLevelsByEpisodeId(Profile.currentLevel.info.episodeId);
		levels.Remove(Profile.currentLevel);
		
		foreach (var gate in gates)
		{
			// Each chosen level is removed, so gates lead to distinct levels; the episode needs at
			// least as many other levels as there are gates.
			var level = levels[Random.Range(0, levels.Count)];
			levels.Remove(level);
			gate.gateExit.levelId = level.info.id;
			// The entry gate id is drawn from 1 to numGates inclusive.
			gate.gateExit.gateEnterId = Random.Range(1, level.info.numGates + 1);
		}
	}

	public void OpenGates()
	{
		RedefineGates();

		foreach (var gate in gates)
		{
			gate.Open();
		}

		// Reopening restarts the close timer.
		CancelInvoke("CloseGates");
		Invoke("CloseGates", Profile.difficulty.openGatesDuration);
	}

	public void CloseGates()
	{
		foreach (var gate in gates)
		{
			gate.Close();
		}
	}

	public GateEnter GetGateEnter(int id)
	{
		foreach (var gate in gates)
		{
			if (gate.gateEnter.id == id)
			{
				return gate.gateEnter;
			}
		}

		return null;
	}
}

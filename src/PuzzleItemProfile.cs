/*
 * Keeps the saved state of one puzzle piece: its grid cell, the kinds of its four sides, a display
 * state, a shown-once flag and a position. The setters act only on a real change and raise
 * OnChange, and the state setter also raises OnStateChange. GetJSON writes these fields and
 * UpdateFromJSON reads them back. Clear resets them without raising events.
 */
using UnityEngine;
using SimpleJSON;
using System.Globalization;



public class PuzzleItemProfile
{
	public PuzzleProfile puzzle;
	public int col;
	public int row;
	/// <summary>
	/// Always four entries, written in index order under "sid".
	/// </summary>
	public PuzzleItemSideKind[] sideKinds = new PuzzleItemSideKind[4];
	
	private PuzzleItemState mState;
	private bool mAlreadyDisplayed;
	private Vector3 mPosition;

	// -+-+-+-+-+-+-+-+-+-+-+-+-

	public event EventHandler OnStateChange;
	public event EventHandler OnChange;
	
	// -+-+-+-+-+-+-+-+-+-+-+-+-

	public PuzzleItemProfile(PuzzleProfile puzzle, int col, int row)
	{
		this.puzzle = puzzle;
		this.col = col;
		this.row = row;
	}
	
	// -+-+-+-+-+-+-+-+-+-+-+-+-

	public PuzzleItemState state
	{
		get
		{
			return mState;
		}
		
		set
		{
			if (mState != value)
			{
				mState = value;

				// OnStateChange fires before OnChange.
				if (OnStateChange != null) OnStateChange(this);
				if (OnChange != null) OnChange(this);
			}
		}
	}

	public bool alreadyDisplayed
	{
		get
		{
			return mAlreadyDisplayed;
		}
		
		set
		{
			if (mAlreadyDisplayed != value)
			{
				mAlreadyDisplayed = value;

				if (OnChange != null) OnChange(this);
			}
		}
	}
	
	public Vector3 position
	{
		get
		{
			return mPosition;
		}
		
		set
		{
			if (mPosition != value)
			{
				mPosition = value;

				if (OnChange != null) OnChange(this);
			}
		}
	}

	// -+-+-+-+-+-+-+-+-+-+-+-+-

	public void Clear()
	{
		// Fields are set directly, so no events fire. sideKinds, col and row keep their values.
		mState = PuzzleItemState.Hidden;
		mAlreadyDisplayed = false;
		mPosition = Vector3.zero;
	}
	
	public void UpdateFromJSON(JSONNode jsonNode)
	{
		// Fields are set directly, so no events fire. The "c" and "r" keys are not read; col and
		// row come from the constructor.
		mState = (PuzzleItemState)jsonNode["s"].AsInt;
		mAlreadyDisplayed = jsonNode["d"].AsInt == 1;
		mPosition = ParseVector3(jsonNode["p"]);

		// The loop count comes from the stored array.
		for (int i = 0; i < jsonNode["sid"].Count; i++)
		{
			sideKinds[i] = (PuzzleItemSideKind)jsonNode["sid"][i].AsInt;
		}
	}

	public string GetJSON()
	{
		string src = "{";
		
		src += "\"c\":" + col + ",";
		src += "\"r\":" + row + ",";
		src += "\"s\":" + (int)mState + ",";
		src += "\"d\":" + (mAlreadyDisplayed ? 1 : 0) + ",";
		// Floats are written with the invariant culture, as in Profile, so the decimal separator
		// does not depend on locale.
		src += "\"p\":" + "{\"x\":" + mPosition.x.ToString(CultureInfo.InvariantCulture) + ",\"y\":" + mPosition.y.ToString(CultureInfo.InvariantCulture) + ",\"z\":" + mPosition.z.ToString(CultureInfo.InvariantCulture) + "},";
		src += "\"sid\":[";
		for (int i = 0; i < sideKinds.Length; i++)
		{
			src += (int)sideKinds[i];
			if (i < sideKinds.Length - 1)
			{
				src += ",";
			}
		}
		src += "]";

		src += "}";

		return src;
	}
	
	private Vector3 ParseVector3(JSONNode jsonNode)
	{
		Vector3 v;
		
		v.x = jsonNode["x"].AsFloat;
		v.y = jsonNode["y"].AsFloat;
		v.z = jsonNode["z"].AsFloat;
		
		return v;
	}
	
	// -+-+-+-+-+-+-+-+-+-+-+-+-

	public delegate void EventHandler(PuzzleItemProfile puzzleItem);
}

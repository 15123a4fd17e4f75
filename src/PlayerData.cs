/*
 * Keeps per-level progress as lists of level numbers: cleared, popped open and popped clear. Each
 * setter adds a number only if it is absent. It raises the player-data update event only when the
 * list actually changes, so repeated calls are harmless. The static current-level fields are
 * shared by all instances.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerData {
	// - - - - - - - - - - Setting up save and load functionality - - - - - - - - - -

	public static string currentLevel_Name;
	public static int currentLevel = 0;

	[SerializeField]
	private List<int> levels_Cleared;
	public List<int> levels_Popped_Open;
	public List<int> levels_Popped_Clear;

	public int lastButtonNumber;


	public PlayerData()
	{
		levels_Cleared = new List<int> ();
		levels_Popped_Open = new List<int> ();
		levels_Popped_Clear = new List<int> ();
		lastButtonNumber = 0;
	}

	/// <summary>
	/// A duplicate number does nothing and raises no event.
	/// </summary>
	public void SetLevelAsClear(int number)
	{
		if (!levels_Cleared.Contains (number)) {
			levels_Cleared.Add (number);
			EventsHandler.Invoke_cbPlayerDataUpdated (this);
		}
	}
	public void PopLevelClear(int number)
	{
		if (!levels_Popped_Clear.Contains (number)) {
			levels_Popped_Clear.Add (number);
			EventsHandler.Invoke_cbPlayerDataUpdated (this);
		}
	}
	public void PopLevelOpen(int number)
	{
		if (!levels_Popped_Open.Contains (number)) {
			levels_Popped_Open.Add (number);
			EventsHandler.Invoke_cbPlayerDataUpdated (this);
		}
	}
	public bool IsLevelCleared(int number)
	{
		return levels_Cleared.Contains (number);
	}

	/// <summary>
	/// Number 1000 is left out of the count: cleared {1, 2, 1000} gives 2.
	/// </summary>
	public int LevelClearedCount
	{
		get {
			if (levels_Cleared.Contains (1000)) {
				return levels_Cleared.Count - 1;
			} else {
				return levels_Cleared.Count;
			}
		}
	}
		
}

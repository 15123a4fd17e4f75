/*
 * Holds the game's events as static delegate fields. Components add handlers to them when they
 * wake or start and remove them on destroy. Raisers call a field only after a null check, so an
 * event with no handlers does nothing. Invoke_Empty_Callback receives the field's value, so it
 * calls the handlers registered at the moment of the call.
 */
using System;

/// <summary>
/// The game's events. Callbacks are plain static fields, so a caller may pass one on as a value.
/// </summary>
public static class EventsHandler {

	public static Action<Orientation> cbOrientationChanged;
	public static Action<Direction> cbMoveToDirectionRequested;
	public static Action<HUD.HUDMode> cbSpacePressed;
	public static Action<LevelButton> cbLevelButtonClicked;
	public static Action<PlayerData> cbPlayerDataUpdated;

	public static Action cbCursorMoved;
	public static Action cbLevelFinished;
	public static Action cbCharactersMoved;
	public static Action cbCharactersCollided;
	public static Action cbUndoMoveFinished;
	public static Action cbStepIce;
	public static Action cbStepTunnel;
	public static Action cbStepWaterDuck;
	public static Action cbStepWaterFox;
	public static Action cbStepWaterBuffallo;
	public static Action cbStepFracFox;
	public static Action cbStepFracBear;
	public static Action cbStepOffFracFox;

	public static bool deathProcessUnderway;
	public static bool clearProcessUnderway;

	public static void Invoke_Empty_Callback(Action callback) {
		if (callback != null)
			callback();
	}

	public static void Invoke_cbLevelButtonClicked(LevelButton button) {
		if (cbLevelButtonClicked != null)
			cbLevelButtonClicked(button);
	}

	public static void Invoke_cbPlayerDataUpdated(PlayerData playerData) {
		if (cbPlayerDataUpdated != null)
			cbPlayerDataUpdated(playerData);
	}
}

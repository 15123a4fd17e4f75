/*
 * Polls the keyboard each frame. Each arrow key pressed that frame raises
 * cbMoveToDirectionRequested with its direction, in up, down, left, right order when several are
 * pressed, and Space raises cbSpacePressed with the current HUD mode. With no handlers, nothing
 * happens.
 */
using UnityEngine;

public enum Direction { up, down, left, right }

/// <summary>
/// Turns the arrow keys and Space into the map's events.
/// </summary>
public class GameController : MonoBehaviour {

	public static bool keysActive = true;

	void Update () {
		if (Input.GetKeyDown(KeyCode.UpArrow))
			RequestMove(Direction.up);
		if (Input.GetKeyDown(KeyCode.DownArrow))
			RequestMove(Direction.down);
		if (Input.GetKeyDown(KeyCode.LeftArrow))
			RequestMove(Direction.left);
		if (Input.GetKeyDown(KeyCode.RightArrow))
			RequestMove(Direction.right);

		if (Input.GetKeyDown(KeyCode.Space) && EventsHandler.cbSpacePressed != null)
			EventsHandler.cbSpacePressed(HUD.hudMode);
	}

	void RequestMove(Direction dir) {
		if (EventsHandler.cbMoveToDirectionRequested != null)
			EventsHandler.cbMoveToDirectionRequested(dir);
	}
}

/// <summary>
/// Moves the characters; a turn lasts 1 / turnSpeed seconds.
/// </summary>
public class CharacterManager {
	public static float turnSpeed = 4f;
}

/// <summary>
/// The animals of the levels.
/// </summary>
public class Character {
	public enum CharacterType { duck, fox, buffallo, bear }
}

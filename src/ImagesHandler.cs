using UnityEngine;

/// <summary>
/// The editor's sprites, one per TileType and one per Character.CharacterType, in enum order.
/// </summary>
public class ImagesHandler : MonoBehaviour {

	public Sprite[] tileSprites;
	public Sprite[] characterSprites;

	public Sprite GetTileImageByType(TileType type) {
		return tileSprites[(int)type];
	}

	public Sprite GetCharacterImageByType(Character.CharacterType type) {
		return characterSprites[(int)type];
	}
}

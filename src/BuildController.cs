using System;
using UnityEngine;

/// <summary>
/// The editor's build mode: which tile type or character the next placement puts down.
/// </summary>
public class BuildController : MonoBehaviour {

	public enum BuildMode { ground, character }

	public BuildMode buildMode = BuildMode.ground;
	public TileType tileType = TileType.land;
	public Character.CharacterType characterType;

	public Action cbBuildModeChanged;

	public void SetMode_BuildGround(TileType type) {
		buildMode = BuildMode.ground;
		tileType = type;
		if (cbBuildModeChanged != null)
			cbBuildModeChanged();
	}

	public void SetMode_BuildCharacter(Character.CharacterType type) {
		buildMode = BuildMode.character;
		characterType = type;
		if (cbBuildModeChanged != null)
			cbBuildModeChanged();
	}
}

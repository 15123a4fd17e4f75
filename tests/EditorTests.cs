/*
 * Checks the level editor and the grid model: the toolbar built in the main scene and its red
 * highlight, tile change callbacks, neighbour rules, and the grids of the main and Level scenes
 * with the camera fitted to them. It also covers an XML round trip of a grid and the padded
 * background grid. Tests needing a scene begin with Start and its name; the others build grids
 * directly.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class EditorTests {
	/// <summary>
	/// Reads the Image tint of the named toolbar button, red for the selected one and white for the
	/// rest.
	/// </summary>
	static Color Tint(string button) => GameObject.Find(button).GetComponent<Image>().color;

	[Fact]
	public void ToolbarButtonsSetBuildModeAndHighlightFollows() {
		Start("main");
		Assert.Equal(6, GameObject.Find("Tile_Buttons_Canvas").transform.childCount);
		Assert.Equal(4, GameObject.Find("Animal_Buttons_Canvas").transform.childCount);
		Assert.Equal("ice", GameObject.Find("ice").GetComponent<Image>().sprite.name);
		Assert.Equal("fox", GameObject.Find("fox").GetComponent<Image>().sprite.name);
		Assert.Equal(Color.red, Tint("land"));
		GameObject.Find("water").GetComponent<Button>().onClick.Invoke();
		BuildController build = Object.FindObjectOfType<BuildController>();
		Assert.Equal(TileType.water, build.tileType);
		Assert.Equal(Color.red, Tint("water"));
		// The main scene has six tile buttons and four animal buttons, and land starts red;
		// clicking water moves the red to water.
		Assert.Equal(Color.white, Tint("land"));
		GameObject.Find("fox").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(BuildController.BuildMode.character, build.buildMode);
		Assert.Equal(Character.CharacterType.fox, build.characterType);
		Assert.Equal(Color.red, Tint("fox"));
		Assert.Equal(Color.white, Tint("duck"));
		// Choosing fox also turns the water tile button white, so a single highlight spans both
		// canvases.
		Assert.Equal(Color.white, Tint("water"));
	}

	[Fact]
	public void TileTypeChangeCallsBackOnlyOnRealChange() {
		Tile tile = new Grid(2, 2).GetTileAt(0, 0);
		int calls = 0;
		tile.RegisterTileChangedCallback(t => calls++);
		tile.tileType = TileType.land;
		tile.tileType = TileType.ice;
		tile.tileType = TileType.ice;
		// Total calls are 1 although ice is a real change from land, so a new tile is already
		// land, and the repeated ice fires nothing.
		Assert.Equal(1, calls);
	}

	[Fact]
	public void NeighborsAreOrthogonalOrAlsoDiagonal() {
		Grid grid = new Grid(3, 3);
		Tile center = grid.GetTileAt(1, 1);
		Assert.True(center.IsNeighbor(grid.GetTileAt(1, 2)));
		Assert.False(center.IsNeighbor(grid.GetTileAt(2, 2)));
		Assert.True(center.IsNeighbor(grid.GetTileAt(2, 2), true));
		Assert.False(center.IsNeighbor(center, true));
		// Diagonals count only when asked for, a tile is not its own neighbour, and tiles two
		// apart never are.
		Assert.False(grid.GetTileAt(0, 0).IsNeighbor(grid.GetTileAt(2, 0), true));
	}

	[Fact]
	public void GetNeighborsUsesTheSceneGrid() {
		Start("main");
		Tile corner = WorldController.Instance.editorGrid.GetTileAt(0, 0);
		Tile[] n = corner.GetNeighbors(true);
		Assert.Same(WorldController.Instance.editorGrid.GetTileAt(0, 1), n[0]);
		Assert.Same(WorldController.Instance.editorGrid.GetTileAt(1, 0), n[1]);
		Assert.Same(WorldController.Instance.editorGrid.GetTileAt(1, 1), n[4]);
		Assert.Null(n[2]);
		// From corner (0,0), north (0,1) sits at index 0, east at 1 and north-east at 4; south at
		// 2 and south-west at 6 fall off the grid and stay null.
		Assert.Null(n[6]);
		Assert.Equal(6, Camera.main.orthographicSize);
		Assert.Equal(new Vector3(3.5f, 2.5f, -10), Camera.main.transform.position);

		Start("Level");
		Grid level = GridController.instance.levelGrid;
		Assert.Equal(5, level.Width);
		Assert.Equal(TileType.water, level.GetTileAt(1, 1).tileType);
		Assert.Same(level.GetTileAt(1, 2), level.GetTileAt(1, 1).GetNeighbors()[0]);
		Assert.Equal(2.5f, Camera.main.orthographicSize);
		// The camera x of 2 is (5 − 1) / 2, the middle column of the 5-wide level; z is -10 in
		// both scenes.
		Assert.Equal(new Vector3(2, 1.5f, -10), Camera.main.transform.position);

		Start("Credits");
		// Once Credits replaces the level, a tile of the old grid gets null, so neighbours come
		// from the current scene's grid.
		Assert.Null(level.GetTileAt(1, 1).GetNeighbors());
	}

	[Fact]
	public void GridXmlKeepsPlacesTypesAndTeleportLinks() {
		Grid grid = new Grid(4, 3);
		grid.GetTileAt(3, 1).tileType = TileType.teleport;
		grid.GetTileAt(3, 1).linkedTilePosition = new Vector2(0, 2);
		grid.GetTileAt(2, 0).tileType = TileType.fracture;
		XmlSerializer serializer = new XmlSerializer(typeof(Grid));
		StringWriter xml = new StringWriter();
		serializer.Serialize(xml, grid);
		Grid loaded = (Grid)serializer.Deserialize(new StringReader(xml.ToString()));
		Assert.Equal(4, loaded.Width);
		Assert.Equal(3, loaded.Height);
		Assert.Equal(TileType.teleport, loaded.GetTileAt(3, 1).tileType);
		Assert.Equal(new Vector2(0, 2), loaded.GetTileAt(3, 1).linkedTilePosition);
		Assert.Equal(TileType.fracture, loaded.GetTileAt(2, 0).tileType);
		Assert.Equal(new[] { 3, 1 }, new[] { loaded.GetTileAt(3, 1).X, loaded.GetTileAt(3, 1).Y });
		// Coordinates survive the round trip, and x 4, one past the width, gives null.
		Assert.Null(loaded.GetTileAt(4, 0));
	}

	[Fact]
	public void BackgroundGridIsPaddedAndGivesNeighborsInOrder() {
		BackgroundGrid grid = new BackgroundGrid(10, 6, 2, 1);
		// Padding is added on both sides: 10 + 2·2 = 14 and 6 + 2·1 = 8.
		Assert.Equal(14, grid.total_width);
		Assert.Equal(8, grid.total_height);
		for (int x = 0; x < 14; x++)
			for (int y = 0; y < 8; y++)
				grid.BG_Tiles[x, y] = new BackgroundTile { x = x, y = y };
		Assert.Null(grid.GetTileAt(14, 0));
		Assert.Null(grid.GetTileAt(0, -1));
		BackgroundTile[] n = grid.GetNeighbors(grid.GetTileAt(5, 5), true);
		// The order is north, east, south, west, then the diagonals clockwise from north-east.
		Assert.Equal(new[] { (5, 6), (6, 5), (5, 4), (4, 5), (6, 6), (6, 4), (4, 4), (4, 6) }, n.Select(t => (t.x, t.y)));
		Assert.Equal(4, grid.GetNeighbors(grid.GetTileAt(0, 0)).Length);
		// Without diagonals the array has four slots, and the west slot of (0,0) is null.
		Assert.Null(grid.GetNeighbors(grid.GetTileAt(0, 0))[3]);
	}
}

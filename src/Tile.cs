/*
 * Grid cell with fixed coordinates, a type, and a linked position used by teleport tiles. Setting
 * tileType fires the registered callbacks only when the value really changes. Neighbor lookups use
 * the editor grid when the active scene is "main" and the level grid otherwise. XML writing stores
 * the coordinates, the type as an integer, and the link for teleports only. Reading restores the
 * type and link but not X and Y.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

public class Tile : IXmlSerializable {

	TileType type;
	public Vector2 linkedTilePosition;
	public Action<Tile> cbTileTypeChanged;
	public bool originallyFractured;

	public Tile(Grid grid, int x, int y)
	{
		X = x;
		Y = y;
	}
	/// <summary>
	/// A parameterless constructor is needed for XmlSerializer to create tiles when deserializing.
	/// </summary>
	public Tile() {

	}

	#region Properties and Getters 
	public TileType tileType
	{
		get {return type;}
		set
		{
			// Comparing old and new means assigning the same type again fires no callback.
			TileType oldType = type;
			type = value;
			if (cbTileTypeChanged != null && oldType != type)
				cbTileTypeChanged(this);
		}
	}

	public int X { get; protected set; }
	public int Y { get; protected set; }
	#endregion

	#region Register and Unregister methods
	public void RegisterTileChangedCallback(Action<Tile> callback)
	{
		// Delegates combine, so registering the same callback twice makes it run twice per change.
		this.cbTileTypeChanged += callback;
	}

	public void UnregisterTileChangedCallback(Action<Tile> callback)
	{
		this.cbTileTypeChanged -= callback;
	}

	#endregion

	#region Neighbors
	public bool IsNeighbor(Tile tile, bool checkDiagonal = false)
	{
		// Orthogonal neighbors are at Manhattan distance 1. Diagonals also need both axes to
		// differ by exactly 1. Tiles (3,4) and (4,5) sum to 2, so they count only when
		// checkDiagonal is true. A tile is never its own neighbor.
		return Mathf.Abs (this.X - tile.X) + Mathf.Abs (this.Y - tile.Y) == 1 || ((checkDiagonal) && Mathf.Abs (this.X - tile.X) == 1 && Mathf.Abs (this.Y - tile.Y) == 1);
	}

	public Tile[] GetNeighbors(bool checkDiagonal = false)
	{
		Grid workingGrid = null;
		// If the needed controller or grid is missing, the method logs an error and returns null.
		// Callers must therefore handle a null array as well as null slots.
		if (SceneManager.GetActiveScene ().name == "main")
		{
			if (WorldController.Instance == null || WorldController.Instance.editorGrid == null)
			{ Debug.LogError ("GetNeighbors :: world controller is null or editor grid is null"); return null; }
			workingGrid = WorldController.Instance.editorGrid;
		}
		else
		{
			if (GridController.instance == null || GridController.instance.levelGrid == null) 
			{ Debug.LogError ("GetNeighbors :: world controller is null or editor grid is null"); return null; }
			workingGrid = GridController.instance.levelGrid;
		}
		Tile[]neighbors;
		if (!checkDiagonal) {
			neighbors = new Tile[4];
		} else {
			neighbors = new Tile[8];

		}

		// Same N, E, S, W, then diagonal order as BackgroundGrid.GetNeighbors.
		neighbors[0] = workingGrid.GetTileAt(X, Y + 1);   // N

		neighbors[1] = workingGrid.GetTileAt(X + 1, Y);    // E

		neighbors[2] = workingGrid.GetTileAt(X , Y - 1);  // S

		neighbors[3] = workingGrid.GetTileAt(X - 1 , Y);    // W

		if (checkDiagonal) {
			neighbors[4] = workingGrid.GetTileAt(X + 1, Y + 1);    // NE

			neighbors[5] = workingGrid.GetTileAt(X + 1, Y - 1);    // SE

			neighbors[6] = workingGrid.GetTileAt(X - 1, Y - 1);    // SW

			neighbors[7] = workingGrid.GetTileAt(X - 1, Y + 1);    // NW
		}

		return neighbors;
	}
	#endregion
	public XmlSchema GetSchema()
	{
		return null;
	}
	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString ("X", X.ToString ());
		writer.WriteAttributeString ("Y", Y.ToString ());
		// The type is stored as its integer value, so reordering TileType members changes what
		// saved files mean.
		writer.WriteAttributeString ("Type", ((int)tileType).ToString ());
		if (tileType == TileType.teleport) {
			writer.WriteAttributeString ("LinkedTile_x", linkedTilePosition.x.ToString ());
			writer.WriteAttributeString ("LinkedTile_y", linkedTilePosition.y.ToString ());
		}
	}
	public void ReadXml(XmlReader reader)
	{
		// The type goes through the property, so any callbacks already registered fire on load.
		this.tileType = (TileType)int.Parse(reader.GetAttribute("Type"));
		if (reader.GetAttribute("LinkedTile_x") != null) {
			// Both link coordinates are parsed as integers, and the y attribute is assumed present
			// whenever x is.
			linkedTilePosition = new Vector2 (int.Parse (reader.GetAttribute ("LinkedTile_x")), int.Parse (reader.GetAttribute ("LinkedTile_y")));
		}
	}
}

/*
 * Holds a rectangular array of background tiles that is padded on every side: the stored size is
 * the requested width and height plus depth_x extra columns on each side and depth_y extra rows
 * top and bottom. GetTileAt reads from that padded array and returns null for anything outside it,
 * and GetNeighbors builds on GetTileAt. The array starts with every slot null, and nothing here
 * fills it.
 */
using UnityEngine;
using System.Xml.Schema;


public class BackgroundGrid 
{
	public BackgroundTile[,] BG_Tiles;

	public BackgroundGrid(int width, int height, int depth_x, int depth_y)
	{
		this.Width = width;
		this.Height = height;
		this.depth_x = depth_x;
		this.depth_y = depth_y;
		// Padding is added on both sides, so width 10 with depth_x 2 gives 14 columns, indexed 0
		// to 13.
		total_width = width + depth_x * 2;
		total_height = height + depth_y * 2;
		BG_Tiles = new BackgroundTile[total_width, total_height];
	}

	#region Properties
	public int Width { get; protected set; }

	public int Height { get; protected set; }

	public int depth_x { get; protected set; }

	public int depth_y { get; protected set; }

	public int total_width { get; protected set; }

	public int total_height { get; protected set; }
	#endregion

	#region BackgroundTile and neighbor methods
	public BackgroundTile GetTileAt(int x, int y)
	{
		// Checks against the padded totals rather than Width and Height, so padding tiles can be
		// reached. An index out of range gives null instead of an exception.
		if (x < 0 || x >= total_width || y < 0 || y >= total_height)
		{ 
			return null;
		}
		return BG_Tiles [x , y ];
	}

	/// <summary>
	/// Slots follow a fixed order: N, E, S, W, then NE, SE, SW, NW when diagonals are requested. A
	/// slot past the array edge holds null, so callers must null-check each entry. The tile
	/// argument itself must not be null.
	/// </summary>
	public BackgroundTile[] GetNeighbors(BackgroundTile tile, bool checkDiagonal = false)
	{
		BackgroundTile[] neighbors;
		if (!checkDiagonal) {
			neighbors = new BackgroundTile[4];
		} else {
			neighbors = new BackgroundTile[8];

		}

		neighbors[0] = GetTileAt(tile.x, tile.y + 1);   // N

		neighbors[1] = GetTileAt(tile.x + 1, tile.y);    // E

		neighbors[2] = GetTileAt(tile.x , tile.y - 1);  // S

		neighbors[3] = GetTileAt(tile.x - 1 , tile.y);    // W

		if (checkDiagonal) {
			neighbors[4] = GetTileAt(tile.x + 1, tile.y + 1);    // NE

			neighbors[5] = GetTileAt(tile.x + 1, tile.y - 1);    // SE

			neighbors[6] = GetTileAt(tile.x - 1, tile.y - 1);    // SW

			neighbors[7] = GetTileAt(tile.x - 1, tile.y + 1);    // NW
		}

		return neighbors;
	}
	#endregion
}

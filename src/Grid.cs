using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

public enum TileType { land, water, ice, fracture, tunnel, teleport }

/// <summary>
/// A level's tiles. Saved as XML: its size, then one Tile element per tile.
/// </summary>
public class Grid : IXmlSerializable {

	Tile[,] tiles;

	public Grid(int width, int height)
	{
		SetupGrid(width, height);
	}
	public Grid() {

	}

	void SetupGrid(int width, int height)
	{
		Width = width;
		Height = height;
		tiles = new Tile[width, height];
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				tiles[x, y] = new Tile(this, x, y);
			}
		}
	}

	public int Width { get; protected set; }

	public int Height { get; protected set; }

	public Tile GetTileAt(int x, int y)
	{
		if (x < 0 || x >= Width || y < 0 || y >= Height)
		{
			return null;
		}
		return tiles[x, y];
	}

	public XmlSchema GetSchema()
	{
		return null;
	}
	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString ("Width", Width.ToString ());
		writer.WriteAttributeString ("Height", Height.ToString ());
		foreach (Tile tile in tiles) {
			writer.WriteStartElement ("Tile");
			tile.WriteXml (writer);
			writer.WriteEndElement ();
		}
	}
	public void ReadXml(XmlReader reader)
	{
		SetupGrid (int.Parse (reader.GetAttribute ("Width")), int.Parse (reader.GetAttribute ("Height")));
		// Tile.ReadXml does not read its place, so each tile is found here by its X and Y.
		if (reader.ReadToDescendant ("Tile")) {
			do {
				int x = int.Parse (reader.GetAttribute ("X"));
				int y = int.Parse (reader.GetAttribute ("Y"));
				tiles[x, y].ReadXml (reader);
			} while (reader.ReadToNextSibling ("Tile"));
		}
	}
}

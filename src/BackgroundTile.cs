/// <summary>
/// A cell of the BackgroundGrid.
/// </summary>
public class BackgroundTile {
	public int x;
	public int y;
}

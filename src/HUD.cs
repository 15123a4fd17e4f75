/// <summary>
/// The menu state the map and the cursor read before taking input.
/// </summary>
public class HUD {
	public enum HUDMode { Default, Hidden, Pause, Settings, Instructions }

	public static HUDMode hudMode = HUDMode.Default;
}

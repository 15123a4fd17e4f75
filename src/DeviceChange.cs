using UnityEngine;

public enum Device { PC, Phone, Tablet }

public enum Orientation { Portrait, Landscape }

/// <summary>
/// Tells the device kind and the screen orientation; on phone and tablet it raises
/// cbOrientationChanged when the screen turns.
/// </summary>
public class DeviceChange : MonoBehaviour {

	public static Device device = Device.PC;
	public static Orientation currentOrientation;

	// Screens longer than this, long side over short side, are phones; 4:3 and 16:10 are tablets.
	public float phoneAspectRatio = 1.7f;

	void Awake () {
		float longSide = Screen.width > Screen.height ? Screen.width : Screen.height;
		float shortSide = Screen.width > Screen.height ? Screen.height : Screen.width;
		if (!Application.isMobilePlatform)
			device = Device.PC;
		else
			device = longSide / shortSide > phoneAspectRatio ? Device.Phone : Device.Tablet;
		currentOrientation = ReadOrientation();
	}

	void Update () {
		if (device == Device.PC)
			return;

		Orientation orientation = ReadOrientation();
		if (orientation != currentOrientation) {
			currentOrientation = orientation;
			if (EventsHandler.cbOrientationChanged != null)
				EventsHandler.cbOrientationChanged(currentOrientation);
		}
	}

	Orientation ReadOrientation() {
		return Screen.width > Screen.height ? Orientation.Landscape : Orientation.Portrait;
	}
}

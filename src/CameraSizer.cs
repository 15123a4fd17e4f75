/*
 * On phones and tablets, sets the main camera's orthographic size to 12 in portrait or 9.4
 * otherwise, at start and on every orientation change; on PC the size is left unchanged.
 */
using UnityEngine;

public class CameraSizer : MonoBehaviour {
	
	void Start () {
		switch(DeviceChange.device){

			case Device.Phone:
			case Device.Tablet:
				OnOrientationChange(DeviceChange.currentOrientation);
				EventsHandler.cbOrientationChanged += OnOrientationChange;
				break;
		}
	}
	
	void OnDestroy() {
		EventsHandler.cbOrientationChanged -= OnOrientationChange;
	}

	public void OnOrientationChange(Orientation orientation){
		Camera.main.orthographicSize = orientation == Orientation.Portrait ? 12f : 9.4f;
	}
}

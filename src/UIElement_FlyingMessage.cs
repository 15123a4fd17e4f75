using UnityEngine;

/// <summary>
/// A component with no behaviour of its own.
/// </summary>
public class UIElement_FlyingMessage : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
}

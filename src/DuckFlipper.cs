/*
 * Plays the IdleWater state on this object's Animator whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuckFlipper : MonoBehaviour {


    void OnEnable() {
        GetComponent<Animator>().PlayInFixedTime("IdleWater");
    }
}

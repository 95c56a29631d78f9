using UnityEngine;

/// <summary>
/// Reverse gear switch; each level starts in forward gear.
/// </summary>
public class ReverseGearSR : MonoBehaviour {

	public static bool isReverseGear;
}

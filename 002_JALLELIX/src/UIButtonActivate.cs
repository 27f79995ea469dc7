using UnityEngine;

/// <summary>
/// Simple script that lets you activate or deactivate another object when this button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Target game object to activate or deactivate.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// Whether the 'target' object will be activated (true) or deactivated (false).
	/// </summary>

	public bool state = true;

	/// <summary>
	/// Every click sets the target to the same fixed state; with no target the click does nothing.
	/// </summary>
	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}

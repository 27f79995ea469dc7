// Stand-in for NGUI's UIRoot: keeps the virtual screen size and fit flags set on the interface's root.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public bool fitWidth = false;
	public bool fitHeight = true;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}
}

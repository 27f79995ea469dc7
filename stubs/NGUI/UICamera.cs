// Stand-in for NGUI's UICamera: the touch that is being handled, as a host sending touch events sets it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		// The object under the touch now.
		public GameObject current;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

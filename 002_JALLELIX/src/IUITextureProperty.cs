/*
 * Holder of a settable texture together with its UV rectangle.
 */
using UnityEngine;

namespace JALLELIX
{
	public interface IUITextureProperty
	{
		Texture Texture { get; set; }
		Rect UvRect { get; set; }
	}
}

/*
 * Holder of a settable Unity Sprite, inside namespace JALLELIX.
 */
using UnityEngine;

namespace JALLELIX
{
	public interface IUI2DSpriteProperty
	{
		Sprite Sprite { get; set; }
	}
}

/*
 * Adds a TrailRenderer to this object on first access and reuses it afterwards.
 */
using UnityEngine;

namespace JALLELIX
{
	public class TrailGuidedMove : GuidMoveBase
	{
		TrailRenderer _trailrenderer;

		TrailRenderer Trailrenderer
		{
			get{
				return _trailrenderer ?? (_trailrenderer = gameObject.AddComponent<TrailRenderer>());
			}
		}
	}
}

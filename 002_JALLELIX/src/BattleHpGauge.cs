/*
 * Adds a write-only Color that tints this object's MeshRenderer material.
 */
using UnityEngine;
using JALLELIX;

namespace JALLELIX
{
    public class BattleHpGauge :SkewGauge
	{
		public Color Color { set { GetComponent<MeshRenderer>().material.color = value; } }
 	}
}

/*
 * Gives read-only access to an API sweet-spot effect record, returning values without scaling.
 * After the parameterless constructor the record is null, so every getter needs the constructor
 * that takes an effect.
 */
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
	public class SweetSpotEffect
	{
		JALLELIX.Api.Response.SweetSpotEffect effect;

		public SweetSpotEffect()
		{
			effect = null;
		}

		public SweetSpotEffect(JALLELIX.Api.Response.SweetSpotEffect _effect)
		{
			effect = _effect;
		}

		/// <summary>
		/// Each getter reads the wrapped record directly.
		/// </summary>
		public int SweetSpotEffectId { get { return effect.sweet_spot_effect_id; } }
		public string SweetSpotEffectName { get { return effect.name; } }
		public int EffectId { get { return effect.skill_effect_id; } }
		public int Target1 { get { return effect.t1; } }
		public float Param1 { get {return effect.p1; } }
		public float Param2 { get {return effect.p2; } }
		public float Param3 { get {return effect.p3; } }
		public float Param4 { get {return effect.p4; } }
		public float Param5 { get {return effect.p5; } }
		public float Param6 { get {return effect.p6; } }
	}
}

/*
 * Holds one battle effect for EffectController: its kind, its caster, which side and how many
 * targets, six float parameters whose meaning depends on the type, follow-up chain effects, a
 * result and a done flag. Type, target, count and source are fixed by the constructor. The
 * parameters, caster, chains, result and done flag stay writable.
 */
using System.Collections.Generic;

namespace JALLELIX
{
	public class EffectQueue   
	{


		/// <param name="_target_num">0 for all members</param>
		public EffectQueue( EffectType _type, EffectTarget _target , int _target_num , EffectSource _source , BattlePerson _caster  )
		{
			Type = _type;
			Target = _target;
            TargetCount = _target_num;
			Caster = _caster;
			Source = _source;
			// Starts empty, so ApplyProcess can read Count without a null check.
			ChainEffects = new List<EffectQueue> ();

			IsDone = false;
		}
			
        #region Properties

        EffectTarget target;
        int target_count;
        EffectType type;
        EffectSource source;

        float param1;
        float param2;
        float param3;
        float param4;
        float param5;
        float param6;

        BattlePerson caster;

        public EffectType Type
        {
            get { return type; }
            private set { type = value; }
        }

        public EffectTarget Target
        {
            get { return target; }
            private set { target = value; }
        }
			
        public int TargetCount
        {
            get { return target_count; }
            private set { target_count = value; }
        }

        public EffectSource Source
        {
            get { return source; }
            private set { source = value; }
        }

        /// <summary>
        /// Main value of the effect: for example FixedDamage's base damage, HpRecovery's rate, or
        /// the signed delta or multiplier for reload and skill counts.
        /// </summary>
        public float Param1
        {
            get { return param1; }
            set { param1 = value; }
        }

        public float Param2
        {
            get { return param2; }
            set { param2 = value; }
        }

        public float Param3
        {
            get { return param3; }
            set { param3 = value; }
        }

        public float Param4
        {
            get { return param4; }
            set { param4 = value; }
        }

        public float Param5
        {
            get { return param5; }
            set { param5 = value; }
        }

        public float Param6
        {
            get { return param6; }
            set { param6 = value; }
        }

        public BattlePerson Caster
        {
            get { return caster; }
            set { caster = value; }
        }

        /// <summary>
        /// After this queue finishes, ApplyProcess passes each chain to SetEffectResult together
        /// with this queue and appends it to the same run.
        /// </summary>
        public List<EffectQueue> ChainEffects
        {
            get;
            set;
        }

		/// <summary>
		/// Null until set. During an EnergyDrain run it holds a boxed int running total.
		/// </summary>
		public object EffectResult
		{
			get;
			set;
		}

		/// <summary>
		/// Set by EffectProcess once its targets are handled; ApplyProcess polls it on every queue.
		/// </summary>
		public bool IsDone
		{
			get;
			set;
		}
        #endregion
	}
}

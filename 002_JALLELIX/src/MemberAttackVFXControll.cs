/*
 * Plays a member's attack hit effect on an enemy and reports completion through IsDone. IsDone
 * drops to false when playback is requested and turns true once the spawned particle effect
 * finishes.
 */
using UnityEngine;
using JALLELIX;
using System.Collections;

namespace JALLELIX
{
	public class MemberAttackVFXControll : BattleBehaviour, IJallelixController {

		/// <summary>
		/// 処理が終了しているかフラグ
		/// </summary>
		public bool IsDone { get; private set; }
		
		/// <summary>
		/// 攻撃表現を再生
		/// </summary>
		/// <param name="_target">対象の敵</param>
		public void PlayMemberAttackVFX(BattleEnemy _target, int _damage, DamageType _damage_type, AttackVFXType _attack_type)
		{
			IsDone = false;

			StartCoroutine(StartAttackVFX(_target, _damage, _damage_type, _attack_type));
		}
		
		/// <summary>
		/// VFXを再生
		/// </summary>
		IEnumerator StartAttackVFX(BattleEnemy _target, int _damage, DamageType _damage_type, AttackVFXType _attack_type)
		{
            GameObject vfxObj = null;
            // Only the default branch exists, so every attack type spawns the hit effect named by
            // the load entity.
            switch (_attack_type)
            {
                //通常攻撃
                default:
                    vfxObj = GameObject.Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.HitEffectName));
                    break;
            }
            // Parenting comes first so the local positions below are relative to this object: the
            // enemy controller's position plus the target view's.
            JallelixUtility.SetParent(gameObject, vfxObj);
			vfxObj.transform.localPosition = Controller<EnemyController>().gameObject.transform.localPosition;
			vfxObj.transform.localPosition += _target.EnemyView.gameObject.transform.localPosition;

			// Play VFX
			var controll = vfxObj.GetComponent<ParticleControll>();
			controll.Play();

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MEMBER_ATTACK);

			// Polls every frame until the particle controller finishes.
			while(controll.IsDone == false){ yield return null; }
			IsDone = true;

			yield return null;
		}
	}
}

/*
 * Spawns battle visual effects and skill or boss cut-ins, waits each frame until they report done,
 * and then destroys them. PlayVFX picks a prefab name from the effect type and source, positions
 * the effect over the enemy view or the party, and polls VFXViewControllBase.IsDone. The cut-in
 * methods instantiate a prefab named by the load entity, start it and play sounds. They then hand
 * it to CheckCutinEnd, which destroys it and runs the callback.
 */
namespace JALLELIX
{
    using System.Collections;
    using System;
    using JALLELIX.Api.Response;

    using UnityEngine;

    /// <summary>
    /// スキル演出(エフェクト・カットイン)の管理クラス
    /// </summary>
    public class SkillViewControll : BattleBehaviour, IJallelixController
    {
        #region プロパティ
        /// <summary>
        /// Effects and cut-ins created below are passed to SetParent with this object and destroyed
        /// when they end; this property checks that GetAllChildren returns an empty array.
        /// </summary>
        public bool IsDone { get { return GameObjectExtensions.GetAllChildren(gameObject, false).Length == 0; } }
        #endregion // プロパティ

        public Coroutine PlayVFX(BattlePerson _target, BattlePerson _caster, EffectType _type, EffectSource _source)
        {
            // The returned Coroutine lets a caller yield on this one effect; it ends at once when
            // _source is None.
            return StartCoroutine(PlayVFXProcess(_target, _caster, _type, _source));
        }

        IEnumerator PlayVFXProcess(BattlePerson _target, BattlePerson _caster, EffectType _type, EffectSource _source)
        {
            if(_source == EffectSource.None)
            {
                yield break;
            }
            
            // The prefab name comes from GetVFXPrefabName and is empty for combinations that
            // method does not map.
            GameObject vfxObj = Instantiate<GameObject>(SingletonMonoBehaviour < ResourceManager >.Instance.GetResource<GameObject>(GetVFXPrefabName(_target, _type, _source)));
            JallelixUtility.SetParent(gameObject, vfxObj);
            vfxObj.transform.localPosition = GetVFXPosition(_target, _type, _source);
            VFXViewControllBase controll = vfxObj.GetComponent<VFXViewControllBase>();
            vfxObj.SetActive(true);

            // The controller is polled once per frame, and destruction happens only after it
            // reports IsDone.
            while (!controll.IsDone)
            {
                yield return null;
            }
            Destroy(vfxObj);
        }
        private string GetVFXPrefabName(BattlePerson _target,EffectType _type ,EffectSource _source){
            switch(_type){
                // FixedDamage maps by source: Attack gives the hit effect, SKill the direct-damage
                // effect, and any other source breaks out to the empty name.
                case EffectType.FixedDamage:
                    if(_source == EffectSource.Attack){
                        return BattleLoadingEntity.HIT_EFFECT_NAME;
                    }
                    if(_source == EffectSource.SKill){
                        return BattleLoadingEntity.DIRECT_DAMAGE_VFX_NAME;
                    }
                    break;
                case EffectType.AttributeSpecialDamage:
                case EffectType.ReloadSpecialDamage:
                case EffectType.EnergyDrain:
                    return BattleLoadingEntity.DIRECT_DAMAGE_VFX_NAME;
                case EffectType.MaxHpPercentDamage:
                case EffectType.CurrentHpPercentDamage:
                    return BattleLoadingEntity.PERCENT_DAMAGE_VFX_NAME;
                // Recovery depends on the target's runtime type: enemies get
                // RECOVERY_ALONE_VFX_NAME, members get RECOVERY_VFX_NAME, and anything else gets
                // the empty name.
                case EffectType.HpRecovery:
                case EffectType.HpFixedRecovery:
                    if(_target is BattleEnemy){
                        return BattleLoadingEntity.RECOVERY_ALONE_VFX_NAME;
                    }
                    if(_target is BattleMember){
                        return BattleLoadingEntity.RECOVERY_VFX_NAME;
                    }
                    break;
                case EffectType.ReloadDecrease:
                case EffectType.ReloadFixedIncrease:
                case EffectType.ReloadMultiIncrease:
                case EffectType.SkillIncrease:
                case EffectType.SkillDecrease:
                    return BattleLoadingEntity.RELOAD_VFX_NAME;
            }
            return string.Empty;
        }

        private Vector3 GetVFXPosition(BattlePerson _target,EffectType _type ,EffectSource _source){
            // Enemy effects are placed at the sum of the EnemyController object's local position
            // and the enemy view's local position.
            if(_target is BattleEnemy){                
                return Controller<EnemyController>().gameObject.transform.localPosition+ (_target as BattleEnemy).EnemyView.gameObject.transform.localPosition;
            }
            // Other targets start from the party object's position raised by half PartyIconHeight;
            // a party at (0, -300, 0) with PartyIconHeight 120 gives (0, -240, 0).
            Vector3 offset =Controller<PartyController>().gameObject.transform.localPosition+ new Vector3(0,BattleParameter.PartyIconHeight/2f,0);
            // Only the reload and skill change types add the member view's own position, and these
            // types expect a BattleMember target; the other types stay at the party-wide offset.
            switch(_type){
                case EffectType.ReloadDecrease:
                case EffectType.ReloadFixedIncrease:
                case EffectType.ReloadMultiIncrease:
                case EffectType.SkillIncrease:
                case EffectType.SkillDecrease:
                    offset += (_target as BattleMember).MemberView.gameObject.transform.localPosition;
                    break;
            }
            return offset;
        }
        /// <summary> メンバーのスキルカットインを開始する </summary>
        /// <param name="_card_id">カードID</param>
        /// <param name="_cutin_id">カットインID</param>
        /// <param name="_on_complete">終了時のコールバック</param>
        public void StartMemberSkillCutin(int _card_id, int _cutin_id, Action _on_complete)
        {
            GameObject instantiate_skill_cutin = JallelixUtility.GetInstantiateObject<GameObject>(Context.LoadEntity.SkillCutInName);
            JallelixUtility.SetParent(gameObject, instantiate_skill_cutin);

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SKILL_CUTIN);
            SkillCutinAnimator cutinAnimator = instantiate_skill_cutin.GetComponent<SkillCutinAnimator>();
            // カットインの開始
            cutinAnimator.StartCutin(_cutin_id);
            // カットインの終了待ち
            StartCoroutine(CheckCutinEnd(cutinAnimator, _on_complete));

            // StartCoroutine runs CheckCutinEnd to its first yield before returning. If the cut-in
            // is already done, the object is destroyed and the callback has run before this voice
            // plays.
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_SKILL, Context.UseSkillMember.BattleCard.MemberID);
        }

        /// <summary> Boss召喚獣のスキルカットインを再生する </summary>
        /// <param name="_cutin_id">カットインID</param>
        /// <param name="_on_complete">終了時のコールバック</param>
        public void StartBossSkillCutin(int _cutin_id, Action _on_complete)
        {
            GameObject instantiate_skill_cutin = JallelixUtility.GetInstantiateObject<GameObject>(Context.LoadEntity.BossSkillCutinName);
            JallelixUtility.SetParent(gameObject, instantiate_skill_cutin);

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SKILL_CUTIN);
            SkillCutinAnimator cutinAnimator = instantiate_skill_cutin.GetComponent<SkillCutinAnimator>();
            // カットインの開始
            cutinAnimator.StartCutin(_cutin_id);
            // カットインの終了待ち
            StartCoroutine(CheckCutinEnd(cutinAnimator, _on_complete));

            // The voice goes to the Boss voice channel instead of a member ID.
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_SKILL, AudioManager.VoiceChannel.Boss);
        }

        /// <summary> ボステロップのスキルカットインを再生する </summary>
        /// <param name="_enemy">エネミー情報</param>
        /// <param name="_on_complete">終了時のコールバック</param>
        public void StartBossTelopCutin(JALLELIX.Api.Response.BattleEnemy _enemy, Action _on_complete)
        {
            GameObject boss_telop = JallelixUtility.GetInstantiateObject<GameObject>(Context.LoadEntity.BossTelopCutinName);
            JallelixUtility.SetParent(gameObject, boss_telop);

            BossTelopAnimator bossTelopAnimator = boss_telop.GetComponent<BossTelopAnimator>();
            // カットインの開始
            bossTelopAnimator.StartCutin(_enemy.enemy_cut_in.chara_image, _enemy.enemy_cut_in.name_image);
            // カットインの終了待ち
            StartCoroutine(CheckCutinEnd(bossTelopAnimator, _on_complete));

            // The boss entrance sound is played by a cue name string rather than an AtomCueList
            // constant.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_BOSS_IN");
        }


        /// <summary> カットインの終了待機 </summary>
        /// <param name="_view">カットインのコントローラ</param>
        /// <param name="_on_complete">終了時のコールバック</param>
        /// <returns></returns>
        private IEnumerator CheckCutinEnd(AnimatorControll _view, Action _on_complete)
        {
            // The animator's IsDone is polled each frame, and then the whole cut-in object is
            // destroyed before the callback runs.
            while (!_view.IsDone)
            {
                yield return null;
            }
            // 演出用オブジェクトの削除
            Destroy(_view.gameObject);
            // The callback is called without a null check, so every caller must pass one.
            _on_complete();
        }
    }
}

/*
 * Fires the current bullet in one Process call, plays the attack voice, and queues a reload-count
 * effect for the shooting member, with UpdateValue as the next scene.
 */
namespace JALLELIX
{
    public class ShootBulletPhase : BattlePhaseBase
    {

        public ShootBulletPhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            next = SceneState.UpdateValue;
        }

        public override bool Process()
        {
            base.Process();

            this.Controller<ShootControll>().gameObject.SetActive(true);

            // 弾を発射する
            this.Controller<ShootControll>().ShootBullet();

            //ボイス再生

            //攻撃時ボイス
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_MEMBER_ATTACK, (AudioManager.VoiceChannel)Context.CurrentBulletIndex);

            // この攻撃でリロードできたなら「リロード可」にする
            // コンティニュー時に再攻撃できるようになった事を表現するため
            int target_idx = Context.CurrentBulletIndex;
            // The member is picked by Context.CurrentBulletIndex, the same index that is cast to a
            // voice channel for the attack voice above.
            int reload_count = Context.BattleParty.Members[target_idx].BattleCard.ReloadCount;
            this.Controller<EffectController>().Add(EffectUtility.ReloadCountQueue(reload_count, EffectTarget.CertainMembers, Context.CurrentBulletIndex, EffectSource.None));

            return true;
        }
    }
}

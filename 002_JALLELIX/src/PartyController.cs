/*
 * Builds and runs the party's row of icons in battle. Awake creates a grid child sized from
 * BattleParameter, and CreateParty fills it with one MemberView per party member, wires their
 * touch handlers and pushes the party HP to PartyHpViewController. Callers then refresh counts
 * through the Relocate methods, slide icons during attacks and start the damage flash. A listener
 * on the context's selected index moves the highlight. The weapon info dialog that a long press
 * opens is tracked, so that taps and cancels can close it.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// バトル画面でのパーティーの管理をする
	/// </summary>
    public class PartyController : AnimatorControll , IJallelixController
    {
        private const string IconName = "BattleIcon_";
        private const float MemverIconDefalut_Y = 0.0f;
        /// <summary>
        /// Number of replays after the first play, so one StartDamageEffect plays the animation
        /// three times.
        /// </summary>
        private const int DamageEffectCount = 2;

        [SerializeField, Header("選択中のアイコンの光")]
        private UISprite iconHighlight;

        private UIGrid grid;
        public Vector3 PartyGridLocalPosition { get { return transform.localPosition + grid.gameObject.transform.localPosition; } }
        private BattleParameter BattleParameter { get { return SingletonMonoBehaviour<BattleManager>.Instance.BattleParameter; } }
        private BattleContext Context { get { return SingletonMonoBehaviour<BattleManager>.Instance.Context; } }

        private int DamageEffectLoopCount { get; set; }

		/// <summary>
		/// 武器情報ダイアログ
		/// </summary>
        private BattleWeaponInfoDialog WeaponInfoDialog { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // The grid is built in code, so its layout values come from BattleParameter and not
            // from the scene.
            this.grid = new GameObject("PartyGrid").AddComponent<UIGrid>();
            JallelixUtility.SetParent(this.gameObject, this.grid.gameObject);
            this.grid.gameObject.transform.localPosition = new Vector3(0.0f, BattleParameter.PartyIconPosY, 0.0f);

            // A cell height of zero with five per line keeps up to five icons side by side,
            // centred, each PartyIconWidth apart.
            this.grid.cellHeight = 0.0f;
            this.grid.cellWidth = BattleParameter.PartyIconWidth;
            this.grid.maxPerLine = 5;
            this.grid.pivot = UIWidget.Pivot.Center;

            this.WeaponInfoDialog = null;
        }

        protected override void Start()
        {
            base.Start();
            Context.OnSelectedIndexChanged += ChangeIconHighlight;
        }

        public override void Stop()
        {
            // Trace: StartDamageEffect sets the count to 0 and plays once; Stop then replays at
            // counts 1 and 2, and the third Stop reaches base.Stop.
            if (DamageEffectLoopCount < DamageEffectCount)
            {
                DamageEffectLoopCount++;
                DamageEffect();
            }
            else
            {
                base.Stop();
            }
        }

		/// <summary>
		/// パーティーの生成
		/// </summary>
        public void CreateParty()
        {
            for (int i = 0; i < Context.BattleParty.Members.Count; i++)
            {
                // Each icon is a fresh copy of the template that the load entity names. Its
                // MemberView is stored on the member so that later refreshes and slides can reach
                // it.
                var go = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.MemberTemplateName));
                JallelixUtility.SetParent(this.grid.gameObject, go);
                go.name = PartyController.IconName + i;

                Context.BattleParty.Members[i].MemberView = go.GetComponent<MemberView>();
                Context.BattleParty.Members[i].MemberView.CreateMember(Context.BattleParty.Members[i]);
                Context.BattleParty.Members[i].MemberView.TriggerButton.SetTapEvent(ClickBattleMember, PressBattleMember, HoldBattleMember, CancelBattleMember);
                // The same four handlers serve every icon, and the trigger button's own sound is
                // switched off.
                Context.BattleParty.Members[i].MemberView.TriggerButton.IsSePlay = false;
            }
            SingletonMonoBehaviour<BattleManager>.Instance.GetController<PartyHpViewController>().SetHp(Context.BattleParty.HP, Context.BattleParty.MaxHP);
            // Lays out the new children on the grid once all of them have been added.
            this.grid.Reposition();
        }

        /// <summary>
        /// 味方メンバータップイベント
        /// リロードしていない、かつ現在の弾ではない場合は弾をそのメンバーに変更する
        /// </summary>
        private void ClickBattleMember(GameObject _sender)
        {
			// The handler is attached to the card icon's TriggerButton, so the MemberView sits on
			// the parent object.
			MemberView view = _sender.transform.parent.gameObject.GetComponent<MemberView>();
			if (view.Index < 0 || Context.BattleParty.Members.Count < view.Index)
				return;

			// Only a member whose ReloadCount has reached 0 or below can become the current
			// bullet; selecting the current one again changes nothing.
			if (Context.BattleParty.Members[view.Index].ReloadCount <= 0 && Context.CurrentBulletIndex != view.Index)
			{
				Context.CurrentBulletIndex = view.Index;
			}

			// クリックした場合は、ほかに何か表示していたら閉じる
            CloseWeaponInfoDialog();
        }

        private void PressBattleMember(GameObject _sender)
        {
        }

		/// <summary>
		/// 味方メンバー長押しイベント
		/// 武器情報を表示する
		/// </summary>
        private void HoldBattleMember(GameObject _sender)
        {
			var view = _sender.transform.parent.gameObject.GetComponent<MemberView>();
			// The dialog is kept in a field so that a later click or cancel can close it.
			this.WeaponInfoDialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.BATTLE_WEAPON_INFO, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty) as BattleWeaponInfoDialog;
			this.WeaponInfoDialog.SetMemberData(Context.BattleParty.Members[view.Index]);
        }

		/// <summary>
		/// タッチアクションのキャンセルイベント
		/// ダイアログが表示していたら閉じる
		/// </summary>
        private void CancelBattleMember(GameObject _sender)
        {
            CloseWeaponInfoDialog();
        }

        public void RelocateSkillCount()
        {
            for (var i=0;i<Context.BattleParty.Members.Count;i++ )
            {
                // Views are refreshed from the members' own counts, so the model's SkillCount must
                // be changed before this runs.
                Context.BattleParty.Members[i].MemberView.SetSkillCount(Context.BattleParty.Members[i].SkillCount);
            }
        }

        public void RelocateReloadCount()
        {
            for (var i = 0; i < Context.BattleParty.Members.Count; i++)
            {
                Context.BattleParty.Members[i].MemberView.SetReloadCount(Context.BattleParty.Members[i].ReloadCount);
            }
        }

		/// <summary>
		/// 操作できる味方をハイライトにして表示する
		/// </summary>
		private void ChangeIconHighlight(int _index)
        {
            // Only x is tweened, so the highlight keeps its height and glides over the selected
            // member's icon.
            iTween.MoveTo(this.iconHighlight.gameObject, iTween.Hash(
                "x", Context.BattleParty.Members[_index].MemberView.gameObject.transform.localPosition.x,
                "islocal", true,
                "time", BattleParameter.HighlightMoveTime,
                "easetype", iTween.EaseType.easeInQuad));
        }

        /// <summary>
        /// 攻撃時に敵に近づくアニメーション(IconをY軸にスライド)
        /// </summary>
        public void SlideForward( BattleMember _member )
        {
            // Icons move to fixed targets based on a resting y of 0, so SlideBack returns them to
            // the same place even when a slide is cut short.
            iTween.MoveTo(_member.MemberView.gameObject, iTween.Hash(
                "y", MemverIconDefalut_Y + BattleParameter.AttackIconSlideAmount,
                "islocal", true,
                "time", BattleParameter.AttackIconSlideTime,
                "easetype", BattleParameter.AttackIconSlideForwardEase ));
        }

        /// <summary>
        /// 攻撃後に戻るアニメーション
        /// </summary>
        public void SlideBack( BattleMember _member )
        {
            iTween.MoveTo(_member.MemberView.gameObject, iTween.Hash(
                "y", MemverIconDefalut_Y,
                "islocal", true,
                "time", BattleParameter.AttackIconSlideTime,
                "easetype", BattleParameter.AttackIconSlideBackEase ));
        }

        public void StartDamageEffect()
        {
            DamageEffectLoopCount = 0;
            DamageEffect();
        }

		/// <summary>
		/// 弾が敵に接触したときアイコンを光らせて反応させる
		/// </summary>
        private void DamageEffect()
        {
            PlayAnimation("MemberController", true);
        }

        private void CloseWeaponInfoDialog()
        {
            // The null check lets every click and cancel call this when no dialog is open;
            // clearing the field prevents a second CloseDialog.
            if (WeaponInfoDialog != null)
            {
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                WeaponInfoDialog = null;
            }
        }
    }
}

using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 敵HPへの処理を司るコントローラ
	/// </summary>
	public class EnemyHpController : HpViewControll, IJallelixController
	{
		/// <summary>
		/// Bossの枠の幅
		/// </summary>
		private const int BossHpFrameScale_Width = 210;

		/// <summary>
		/// Bossの属性アイコンの座標(X)
		/// </summary>
		private const float BossHpAttributeIcon_X = -80f;

		/// <summary>
		/// BossのHPゲージのスケール
		/// </summary>
		private const int BossHpGaugeScale_Width = 146;

		/// <summary>
		/// BossのHPゲージの座標
		/// </summary>
		private const float BossHpGaugePosition_X = -45f;

		/// <summary>
		/// BossのHPゲージの座標
		/// </summary>
		private const float BossHpGaugePosition_Y = 1f;

		/// <summary>
		/// BossのゲージのHPゲージのスケール
		/// </summary>
		private const int BossUpdateHpGaugeScale_Width = 146;

		/// <summary>
		/// Bossのゲージの座標
		/// </summary>
		private const float BossUpdateHpGaugePosition_X = -45f;

		/// <summary>
		/// Bossのゲージの座標
		/// </summary>
		private const float BossUpdateHpGaugePosition_Y = 1f;

		/// <summary>
		/// 属性アイコン
		/// </summary>
		[SerializeField]
		private UISprite attributeIcon;

		/// <summary>
		/// 枠スプライト
		/// </summary>
		[SerializeField]
		private UISprite frameSprite;

		/// <summary>
		/// HPゲージの描画デプス
		/// </summary>
		private readonly int HpDepth = 4;

		/// <summary>
		/// 赤いゲージの描画デプス
		/// </summary>
		private readonly int UpdateHpDepth = 3;

		/// <summary>
		/// 属性：芸術 スプライト名
		/// </summary>
		private readonly string ArtsIconSpriteName = "icon_arts";

		/// <summary>
		/// 属性：科学 スプライト名
		/// </summary>
		private readonly string ScienceIconSpriteName = "icon_science";

		/// <summary>
		/// 属性：物理 スプライト名
		/// </summary>
		private readonly string PhysicalIconSpriteName = "icon_physical";

		/// <summary>
		/// 属性
		/// </summary>
		private AttributeType attribute;

		/// <summary>
		/// BossのHpゲージかどうか
		/// </summary>
		private bool isBossHpGauge;

		/// <summary>
		/// BossのHPゲージ描画中
		/// </summary>
		public bool IsBossHpGauge
		{
			get
			{
				return isBossHpGauge;
			}
			set
			{
				SetHpGaugeType(value);
			}
		}

		/// <summary>
		/// 属性
		/// </summary>
		public AttributeType Attribute
		{
			get
			{
				return attribute;
			}
			set
			{
				attribute = value;
				SetAttribute(value);
			}
		}

		/// <summary>
		/// 開始処理
		/// </summary>
		protected override void Start()
		{
			base.Start();
			// HP depth 4 sits above the update gauge at 3, so the delayed gauge shows behind the
			// current HP.
			HpProgressGauge.foregroundWidget.depth = HpDepth;
			UpdateHpProgressGauge.foregroundWidget.depth = UpdateHpDepth;
		}

		/// <summary>
		/// 属性を設定する(色と、アイコンを変更)
		/// </summary>
		/// <param name="_attribute">属性</param>
		private void SetAttribute(AttributeType _attribute)
		{
			// Colour reads the Attribute property, not the argument, so the field must be set
			// before this call.
			SetGaugeColor(_attribute);
			SetAttributeIcon(_attribute);
		}

		/// <summary>
		/// ゲージの色を設定する
		/// </summary>
		/// <param name="_attribute">属性</param>
		private void SetGaugeColor(AttributeType _attribute)
		{
			switch (Attribute)
			{
				case AttributeType.Arts:
					HpProgressGauge.foregroundWidget.color = BattleParameter.EnemyArtsHpColor;
					break;
				case AttributeType.Science:
					HpProgressGauge.foregroundWidget.color = BattleParameter.EnemyScienceHpColor;
					break;
				case AttributeType.Physical:
					HpProgressGauge.foregroundWidget.color = BattleParameter.EnemyPhysicalHpColor;
					break;
			}
		}

		/// <summary>
		/// 属性アイコンを設定する
		/// </summary>
		/// <param name="_attribute">属性</param>
		private void SetAttributeIcon(AttributeType _attribute)
		{
			switch (_attribute)
			{
				case AttributeType.Arts:
					attributeIcon.spriteName = ArtsIconSpriteName;
					break;
				case AttributeType.Science:
					attributeIcon.spriteName = ScienceIconSpriteName;
					break;
				case AttributeType.Physical:
					attributeIcon.spriteName = PhysicalIconSpriteName;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// HPゲージの種類を設定する
		/// </summary>
		/// <param name="_is_boss_gauge">BossのHpゲージかどうか</param>
		private void SetHpGaugeType(bool _is_boss_gauge)
		{
			// Setting false only records the flag; the layout already applied for a boss is not
			// undone.
			isBossHpGauge = _is_boss_gauge;

			if (!isBossHpGauge)
			{
				return;
			}

			// 枠の設定
			frameSprite.width = BossHpFrameScale_Width;

			// HPの属性アイコンの設定
			attributeIcon.transform.localPosition = new Vector3(BossHpAttributeIcon_X, attributeIcon.transform.localPosition.y);

			// Hpゲージの座標、スケール設定
			HpProgressGauge.foregroundWidget.width = BossHpGaugeScale_Width;
			// The z position is dropped: the two-argument Vector3 sets z to 0.
			HpProgressGauge.transform.localPosition = new Vector3(BossHpGaugePosition_X, BossHpGaugePosition_Y);

			UpdateHpProgressGauge.foregroundWidget.width = BossUpdateHpGaugeScale_Width;
			UpdateHpProgressGauge.transform.localPosition = new Vector3(BossUpdateHpGaugePosition_X, BossUpdateHpGaugePosition_Y);
		}

		/// <summary>
		/// HPの見た目を変更する
		/// </summary>
		/// <param name="_hp">敵HP</param>
		/// <param name="_max_hp">敵MaxHP</param>
		/// <param name="_is_damage">ダメージ判定かどうか</param>
		public void UpdateHpView(int _hp, int _max_hp, bool _is_damage)
		{
			// Max HP must not be zero; 30 of 120 gives a rate of 0.25.
			float hp_rate = (float)_hp / (float)_max_hp;
			StartGaugeAnimation(hp_rate, _is_damage);
		}
	}
}

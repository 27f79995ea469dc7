using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// スキルカットイン
	/// </summary>
	public class SkillCutinAnimator : AnimatorControll
	{
		/// <summary>
		/// スキル名ラベルSprite.
		/// </summary>
		[SerializeField]
		UI2DSprite skillLabelSprite;

		/// <summary>
		/// カード画像Sprite.
		/// </summary>
		[SerializeField]
		UI2DSprite cardSprite;

		/// <summary>
		/// カードの影Sprite.
		/// </summary>
		[SerializeField]
		UI2DSprite shadowSprite;

		/// <summary>
		/// スキル名ラベルSprite.
		/// </summary>
		public UI2DSprite SkillLabelSprite
		{
			get { return skillLabelSprite; }
		}

		/// <summary>
		/// カード画像Sprite.
		/// </summary>
		public UI2DSprite CardSprite
		{
			get { return cardSprite; }
		}

		/// <summary>
		/// カードの影Sprite.
		/// </summary>
		public UI2DSprite ShadowSprite
		{
			get { return shadowSprite; }
		}

		/// <summary>
		/// キャラクター画像Sprite.
		/// </summary>
		public Sprite CharaSprite
		{
			set
			{
				CardSprite.sprite2D = value;
				ShadowSprite.sprite2D = value;
			}
		}

		/// <summary>
		/// カットイン表示開始.
		/// </summary>
		/// <param name="_cut_in_id">カットインID.</param>
		public void StartCutin(int _cut_in_id)
		{
			// The cut-in id indexes the master skill cut-in table directly.
			var master = Data.Master.Instance.SkillCutinTable[_cut_in_id];

			// キャラ画像をセット
			string charaImgName = master.layer1_name + "@" + master.layer1_name + ".png";
			// Assigning CharaSprite sets both the card and its shadow to the same sprite.
			CharaSprite = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>(charaImgName);

			// スキル名テキスト画像をセット
			string skillTextImgName = master.layer2_name + "@" + master.layer2_name + ".png";
			SkillLabelSprite.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>(skillTextImgName);
		}
	}
}

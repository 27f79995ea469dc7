/*
 * Displays one chapter plate. SetParam records the chapter and its index within its group, and
 * starts an asynchronous load of the banner sprite. Update polls the resource manager every frame
 * until loading ends, then assigns the sprite once. ID and BGMID read the stored chapter data, so
 * they need the Chapter overload of SetParam to have run.
 */
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
	public class ChapterPlateObj : JallelixBehaviour
	{
        [SerializeField]
        [Header("ID")]
		private int index;



		[Header("チャプター画像")]
        [SerializeField]
        UI2DSprite chapterSprite;

        [SerializeField]
        [Header("チャプター名ラベル表示")]
        bool dispChapterFlg;

        // データクラス
        Chapter chapterData;

        public int ID
        {
            get { return chapterData.ID; }
        }

        public int BGMID
        {
            get { return chapterData.Data.bgm_id; }
        }

        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// 更新関数
        /// </summary>
        protected override void Update()
		{
            base.Update();
            // スプライト読み込みチェック
            if (spriteFlg && !ResourceManager.Instance.IsLoading)
            {
                // Waits until the manager reports no loading at all, then fetches the banner by
                // the key built in LoadPanelSprite.
                chapterSprite.sprite2D = ResourceManager.Instance.GetResource<Sprite>(fileName);

                chapterSprite.MakePixelPerfect();
                // Cleared so the sprite is assigned only once per load.
                spriteFlg = false;
            }
		}

		#region 初期化
		public void SetParam(int _index, Chapter chapter)
		{
			chapterData = chapter;
			string bannerSpriteName = chapter.Data.area_banner;
			SetParam(_index, chapterData.Data.chapter_name, bannerSpriteName);
		}

		/// <summary>
		/// スプライトの差し替え
		/// </summary>
		public void SetParam(int _index, string _chapterName, string _spriteName = null)
		{
			index = _index;
			// スプライト取得
			if (_spriteName != null)
			{
                // 使用フラグ ON
				spriteFlg = true;
                // A null name leaves spriteFlg unset, so Update never touches the sprite.
                LoadPanelSprite(_spriteName);
			}
            // When the flag is off, the name label stays hidden even though the chapter name is
            // passed.
            if (dispChapterFlg)
            {
                //　チャプター名の設定（現状チャプター名が入っていないので、表示しない）
                chapterNameObj.SetActive(true);
                chapterNameObj.GetComponent<UILabel>().text = _chapterName;
            }
            else
            {
                chapterNameObj.SetActive(false);
            }
		}

		#endregion // 初期化

		/// <summary>
		/// バナーをアトラス管理ではないやり方で、リソースマネージャー経由で取得するスプライトを読み込む
		/// </summary>
		/// <param name="name"></param>
		private void LoadPanelSprite(string name)
		{
            // The resource key repeats the name around '@'; for example, abc becomes abc@abc, and
            // Update fetches the sprite by the same key.
            fileName = name + "@" + name;
			ResourceManager.Instance.LoadAsync<Sprite>(fileName,  ResourceGroup.BattlePreparation);
		}
        private string fileName = string.Empty;

        [Header("チャプター名")]
        [SerializeField]
        GameObject chapterNameObj;

        private bool spriteFlg;
    }
}

/*
 * Builds the picture-book screen. Awake hooks the shared header's back button, which returns to
 * MenuTop, and finds the icon list and the counter label. Initialize takes the user's unlocked
 * entries and walks every master card detail that has a picture_book_no. It marks an entry public
 * when the user list holds its card_detail_id and passes the finished list to PictureBookIconList.
 * The saved scroll position is restored only when GameManager reports CardDetail as the previous
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace JALLELIX
{
	/// -------------------------------------------------
	/// <summary>
	/// 図鑑シーンコントローラ.
	/// </summary>
	public class PictureBookController:JallelixBehaviour {
		#region variables public
		/* none */
		#endregion

		#region variables protected
		/* none */
		#endregion

		#region variables private
		CommonMenu commonMenu;
		PictureBookIconList pictureBookIconList;
		List<PictureBookData> pictureBookDataList = new List<PictureBookData>();
		UILabel pictureBookNumLabel;
		#endregion

		#region builtin methodvoid 
		protected override void Awake()
		{
			base.Awake();

			commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
			commonMenu.TapedBackButton += OnTapedBackButton;
			pictureBookIconList = transform.FindChild("ScrollBG/ScrollView/ListBase").GetComponent<PictureBookIconList>();
			pictureBookNumLabel = transform.FindChild("PictureBookPanel/PictureBookCount/CardNumLabel").GetComponent<UILabel>();
			// Shows 0/0 until Initialize supplies real counts.
			SetTextPictureBookNumLabel(0, 0);
		}

		protected override void Start()
		{
			base.Start();

			commonMenu.SetTitleLabel(JallelixStringList.Info.PICTURE_BOOK_TITLE);
		}
		#endregion

		#region public
		/// -------------------------------------------------
		/// <summary>
		/// パーツの初期化.
		/// </summary>
		public void Initialize(List<JALLELIX.Api.Response.UserPictureBook> list)
		{
			// Details with picture_book_no 0 are left out and the rest are sorted ascending; for
			// example, numbers 3, 0, 1 give the order 1, 3.
			var dataList = Singleton<Data.Master>.Instance.CardDetailTable.Values.Where(p=>p.picture_book_no != 0).OrderBy(p=>p.picture_book_no).ToList();
			//全てのピクチャーブックの一覧を作成
			for(int i=0; i<dataList.Count; i++)
			{
				// Each entry keeps its card even when locked, so the icon list gets one cell per
				// master entry in picture-book order.
				var pictureBookData = new PictureBookData();
				//公開できるかどうか
				pictureBookData.IsPublic = list.Any(p=>p.card_detail_id == dataList[i].card_detail_id);

				//カード情報入力
				pictureBookData.CardData = new Data.Card(dataList[i].card_id, dataList[i].evolution_step);

				pictureBookDataList.Add(pictureBookData);
			}

			// A true value asks PictureBookIconList to reapply the scroll offset it saved before
			// opening CardDetail.
			bool isRestore = false;
			//GameManagerの前回シーン情報がCardDetailならリストの位置を復元
			if(SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName == "CardDetail")
			{
				isRestore = true;
			}

			pictureBookIconList.Initialize(pictureBookDataList, isRestore);
			// The counter is the user list's count over the master total; for example, 12 unlocked
			// out of 150 shows 12/150.
			SetTextPictureBookNumLabel(list.Count, dataList.Count);
		}
		#endregion

		#region private
		/// -------------------------------------------------
		/// <summary>
		/// プレゼントが無いときのビューにします.
		/// </summary>
		private void SetNoPresentView()
		{
			pictureBookIconList.gameObject.SetActive (false);
		}

		/// -------------------------------------------------
		/// <summary>
		/// 戻るボタンが押されたときのコールバック.
		/// </summary>
		private void OnTapedBackButton(GameObject sender)
		{
			commonMenu.CurrentScene.RequestChangeScene("MenuTop");
		}
		/// <summary>
		/// Formats the counter as current/max with no padding, for example 7/150.
		/// </summary>
		private void SetTextPictureBookNumLabel(int current, int max)
		{
			pictureBookNumLabel.text = current.ToString() + "/" + max.ToString();
		}
		#endregion

		#region coroutine
		/* none */
		#endregion

		#region virtual
		/* none */
		#endregion
	}
}

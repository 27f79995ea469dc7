/*
 * Builds the helper selection screen. On a call that finds the player's HelperIDTmpList empty, it
 * stores the IDs of up to five friends, ordered by LastLoginMinutes, and then up to five shuffled
 * non-friends; otherwise it reuses the stored IDs. It creates one plate per stored ID under the
 * scroll view's Grid child and passes the plate count to ScrollListControl. It disables the
 * plates, slides the view in from local x 640, and iTween re-enables them when the slide ends. The
 * back button and the plate taps each start a fade-out to another scene, ignored while a fade
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Data;


namespace JALLELIX
{
	/// <summary>
	/// 助っ人選択画面
	/// </summary>
	public class HelperSelectControll : JallelixBehaviour
	{
		// 助っ人プレートプレハブ
		[Header("助っ人表示プレハブ")]
		[SerializeField]
		private GameObject helperPlatePrefab;
		// スクロールビュー
		[Header("スクロールビュー")]
		[SerializeField]
		private GameObject scrollView;
		// 助っ人プレートオブジェクトリスト
		[Header("助っ人プレートオブジェクトリスト")]
		[SerializeField]
		private List<GameObject> helperObjList = new List<GameObject>();
		// スライドイン時間
		[Header("スライドイン時間")]
		[SerializeField]
		private float slideInTime = 0.5f;
		// 戻るボタン
		[Header("戻るボタン")]
		[SerializeField]
		private UISpriteButton backButton;
		// タッチ妨害
		[Header("タッチ妨害")]
		[SerializeField]
		private GameObject touchDetect;
		/// <summary>
		/// 助っ人プレートオブジェクトを作成
		/// </summary>
		public void CreateHelperPlate()
		{
			// プレートに割り当てる番号
			int number = 0;

			List<JALLELIX.Data.Helper> friendHList = new List<JALLELIX.Data.Helper>();
			List<JALLELIX.Data.Helper> otherHList = new List<JALLELIX.Data.Helper>();

			List<JALLELIX.Data.Helper> displayHelper = new List<JALLELIX.Data.Helper>();

			// Selection runs only when the list is empty, so IDs already stored are displayed as
			// they are.
			if(SingletonMonoBehaviour<GameManager>.Instance.Player.HelperIDTmpList.Count == 0)
			{
				//助っ人のリストをフレンドかそれ以外かでわける
				foreach(JALLELIX.Data.Helper helper in SingletonMonoBehaviour<GameManager>.Instance.Player.HelperList)
				{
					if(helper.IsFriend == true)
					{
						friendHList.Add(helper);
					}
					else
					{
						otherHList.Add(helper);
					}
				}
				//フレンドをログイン順にする
				friendHList.Sort((helper1, helper2) => helper1.LastLoginMinutes - helper2.LastLoginMinutes);

				// フレンド以外はランダム整列
				JallelixRandom rnd = new JallelixRandom();
				// Shuffles by walking from the last index down and swapping each entry with index
				// j from rnd.Next(0, i + 1); lists of zero or one entry skip the loop.
				for(int i = otherHList.Count - 1; i > 0; i--)
				{
					int j = rnd.Next(0, i + 1);
					JALLELIX.Data.Helper tmp = otherHList[i];
					otherHList[i] = otherHList[j];
					otherHList[j] = tmp;
				}

				// Friend IDs are added before non-friend IDs, so friends come first in the list;
				// for example, 3 friends and 8 others give 3 + 5 = 8 IDs.
				int friendCount = 0;
				//フレンドから5体を常設助っ人の候補とする
				//（※表示する助っ人はプレイヤークラスにHelperIDリストのメンバーにする）
				foreach(JALLELIX.Data.Helper helper in friendHList)
				{
					SingletonMonoBehaviour<GameManager>.Instance.Player.HelperIDTmpList.Add(helper.ID);

					friendCount ++;
					if(friendCount >= 5)
					{
						break;
					}
				}

				int otherCount = 0;
				//フレンド以外から5体を常設助っ人の候補とする
				//（※表示する助っ人はプレイヤークラスにHelperIDリストのメンバーにする）
				foreach(JALLELIX.Data.Helper helper in otherHList)
				{
					SingletonMonoBehaviour<GameManager>.Instance.Player.HelperIDTmpList.Add(helper.ID);

					otherCount ++;
					if(otherCount >= 5)
					{
						break;
					}
				}
			}

			//助っ人生成用変数初期化
			foreach(int id in SingletonMonoBehaviour<GameManager>.Instance.Player.HelperIDTmpList)
			{
				// displayHelper keeps the order of the ID list, and that order decides each
				// plate's number.
				displayHelper.Add(SingletonMonoBehaviour<GameManager>.Instance.Player.GetHelper(id));
			}

			Transform grid = scrollView.transform.FindChild("Grid");

			//助っ人プレートを生成
			foreach(JALLELIX.Data.Helper helper in displayHelper)
			{
				GameObject obj = Instantiate(helperPlatePrefab);
				// After reparenting under Grid, scale and position are reset in local space so the
				// prefab's own values don't carry over.
				obj.transform.parent = grid;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;

				// helperObjList is what SwitchPlateCollider and the scroll count work from.
				helperObjList.Add(obj);

				//プロパティ設定
				obj.GetComponent<HelperPlateObj>().SetParam(number, helper, false, OnHelperButton, scrollView.GetComponent<UIScrollView>());
				// Numbers run from 0 in display order, so the third plate gets 2.
				number ++;
			}

			scrollView.GetComponent<ScrollListControl>().Initialize(scrollView.GetComponent<UIScrollView>(), helperObjList.Count);

			//プレートのコライダーを切り替える
			SwitchPlateCollider(false);
			//スライドイン
			SetSlideInTween();
		}

		/// <summary>
		/// スライドイン
		/// </summary>
		private void SetSlideInTween()
		{
			var parameter = new Hashtable();
			// MoveFrom starts the view at local x 640 and moves it back to its current position,
			// then sends SwitchPlateCollider(true) to this gameObject to make the plates tappable.
			parameter.Add("x", 640);
			parameter.Add("time", slideInTime);
			parameter.Add("easetype", iTween.EaseType.easeOutQuint);
			parameter.Add("islocal", true);
			parameter.Add("oncomplete", "SwitchPlateCollider");
			parameter.Add("oncompleteparams", true);
			parameter.Add("oncompletetarget", gameObject);
			iTween.MoveFrom(scrollView, parameter);
		}

		/// <summary>
		/// スライドアウト
		/// </summary>
		private void SetSlideOutTween()
		{
			var parameter = new Hashtable();
			// MoveTo pushes the view out to local x 640 with the same duration and no callback;
			// the fade started next handles the scene change.
			parameter.Add("x", 640);
			parameter.Add("time", slideInTime);
			parameter.Add("easetype", iTween.EaseType.easeOutQuint);
			parameter.Add("islocal", true);
			iTween.MoveTo(scrollView, parameter);
		}

		// Use this for initialization
		protected override void Awake()
		{
			base.Awake();

			//戻るボタンのイベントを設定
			backButton.SetTapEvent(BackButton);
		}

		// Use this for initialization
		protected override void Start()
		{
			base.Start();

			//ヘッダのタイトルを変更
			GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().SetTitleLabel(JallelixStringList.Info.HELPER_SELECT_TITLE);
		}

		private void BackButton(GameObject sender)
		{
			//スライドアウト
			SetSlideOutTween();
			//画面遷移
			setNextScene("ChapterSelect");
		}

		/// <summary>
		/// プレートのコライダーを切り替える
		/// </summary>
		/// <param name="flg">true = イベント有り</param>
		private void SwitchPlateCollider(bool flg)
		{
			// Plates become pressable only when flg is true, and touchDetect is active exactly
			// when flg is false, blocking touches during the slide.
			foreach(GameObject obj in helperObjList)
			{
				UISpriteButton plateButton = obj.GetComponent<UISpriteButton>();
				//押せるようにする
				plateButton.Enable = flg;
			}

			//タッチ妨害を有効に
			touchDetect.SetActive(flg == true ? false : true);
		}

		private void OnHelperButton(GameObject sender = null)
		{
			//スクロール中
			if(scrollView.GetComponent<UIScrollView>().isDragging == true)
			{
				// A tap that ends a drag is ignored, so scrolling through the plates doesn't leave
				// the screen.
				return;
			}

			//画面遷移
			setNextScene("GroupSelect");
		}

		/// <summary>
		/// 指定されたsceneへFadeOutして遷移する。Fade中の場合は無効
		/// </summary>
		/// <param name="sceneName">遷移先scene名</param>
		private void setNextScene(string sceneName)
		{
			//Fade中でなければ画面遷移する
			if(!SingletonMonoBehaviour<GameManager>.Instance.IsFade())
			{
				// LoadLevel is passed as a callback to FadeOut rather than called directly.
				SingletonMonoBehaviour<GameManager>.Instance.FadeOut(
				() => {
					//シーンのロード
					SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(sceneName, false);
				});
			}
		}
	}
}

/*
 * Fills the picture-book scroll list and keeps its scroll offset across a trip to CardDetail.
 * Awake loads the cell and card-button prefabs. Initialize creates and configures one
 * PictureBookIcon per entry under the grid, then lets the ScrollListControl base lay out the list.
 * Holding a card saves the scroll view's y position, stores the card in GameManager's player data
 * and requests CardDetail. When a restore is asked for, the saved y is written back to both the
 * scroll view position and the panel clip offset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
	/// -------------------------------------------------
	/// <summary>
	/// 図鑑アイコンリスト.
	/// </summary>
	public class PictureBookIconList : ScrollListControl
	{
		#region variables public
		/* none */
		#endregion

		#region variables protected
		/* none */
		#endregion

		#region variables private
		List<PictureBookIcon> iconButtonList = new List<PictureBookIcon>();
		GameObject loadCardObject;
		PictureBookIcon loadObject;
		/// <summary>
		/// Static, so the value belongs to the type and outlives this component while the scene
		/// switches to CardDetail and back.
		/// </summary>
		static float restorePositionY;
		#endregion

		#region builtin methodvoid 
		protected override void Awake()
		{
			base.Awake();
			loadObject = Resources.Load<PictureBookIcon>("Meta/PictureBookIcon/PictureBookIcon");
			loadCardObject = Resources.Load<GameObject>("Meta/CardIcon/CardIconButton");
		}
		#endregion

		#region public
		public Data.Card SelectedCardData { get; private set; }


		/// -------------------------------------------------
		/// <summary>
		/// アイコンがホールドされたときのコールバック.
		/// </summary>
		private void OnHoldButton(CardIconButton sender)
		{
			//GameManagerのPlayer情報に選択したカードを設定
			UpdateRestorePositionY();
			SingletonMonoBehaviour<GameManager>.Instance.Player.CardDetailPassingData.CardData = sender.Data;
			// Requested only after the scroll position and the chosen card in
			// CardDetailPassingData have been stored.
			GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().CurrentScene.RequestChangeScene("CardDetail");
		}
		
		/// -------------------------------------------------
		/// <summary>
		/// アイコンボタンをロードする.
		/// </summary>
		void LoadIconButton(int index, PictureBookIcon loadObject, Transform parent, UIScrollView scrollView)
		{
			// Cells are named by index, for example PictureBookIcon0 and PictureBookIcon1.
			string name = "PictureBookIcon" + index.ToString();
			PictureBookIcon iconButton = Instantiate(loadObject);
			iconButton.name = name;
			iconButton.Holded += OnHoldButton;
			// Initialize configures iconButtonList[i] right after this add, so cells are appended
			// in data order.
			iconButtonList.Add(iconButton);
			iconButton.transform.SetParent(parent, false);
		}

		/// -------------------------------------------------
		/// <summary>
		/// スクロールビューの位置を、保存したものと置き換える.
		/// </summary>
		public void UpdateRestorePositionY()
		{
			// Without a scroll view on the parent, the previously saved value is left as it is.
			UIScrollView scrollView = transform.parent.GetComponent<UIScrollView>();
			if(scrollView != null)
			{
				restorePositionY = scrollView.transform.localPosition.y;
			}
		}

		/// -------------------------------------------------
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize(List<PictureBookData> dataList, bool isRestoreScrollPos = false) 
		{
			UIScrollView scrollView = transform.parent.GetComponent<UIScrollView>();
			for(int i=0; i<dataList.Count; i++)
			{
				//リストにロード
				LoadIconButton(i, loadObject, grid.transform, scrollView);
				
				// Every cell gets the same card-button prefab; only public cells instantiate it.
				iconButtonList[i].Initialize(dataList[i], loadCardObject, i);
			}
			
			//リスト
			Initialize(scrollView, dataList.Count);

			if(scrollView != null)
			{
				//後ろが見えないよう上書き
				UIPanel panel = scrollView.GetComponent<UIPanel>();
				if(isRestoreScrollPos)
				{
					// Keeps the larger of the current and saved y; for example, current 0 and
					// saved 420 restores 420, while a saved -50 becomes 0.
					if(scrollView.transform.localPosition.y > restorePositionY)
					{
						restorePositionY = scrollView.transform.localPosition.y;
					}
					scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x, restorePositionY, scrollView.transform.localPosition.z);
					// The clip offset is set opposite to the moved position, so y 420 gives an
					// offset of (0, -420) and the visible region moves with the content.
					panel.clipOffset = new Vector2(0, -restorePositionY);
				}
			}
		}
		#endregion

		#region private
		#endregion

		#region coroutine
		/* none */
		#endregion

		#region virtual
		/* none */
		#endregion
	}
}

/*
 * Drives the alchemy setup screen as a three-step state machine: pick a base card, review the
 * combine (Start) and pick material cards. Each step has a child controller, and SetState shows
 * that one, hides the other two and sets the header title. Child events move forward through the
 * steps, and the back button walks them in reverse, leaving for "CardTop" from the base step.
 * Before a move to "CardDetail" the selections, step and status are saved on the player's
 * BuilderStartRestoreData, and Start reads them back when returning from "CardDetail" or
 * "BuilderResult", dropping any cards that have since been locked.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using JALLELIX.Api.Response;
using JALLELIX.Data;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// 錬金開始コントローラ
	/// </summary>
	public class BuilderStartController : JallelixBehaviour
	{
		// 状態
		public enum State
		{
			SelectBase,		// ベースを選択
			Start,			// 開始
			SelectMaterial, // 素材を選択

			/// <summary>
			/// Num is a count marker, and SetState has no branch for it.
			/// </summary>
			Num
		}

		// 変数
		private State state;

		// 共通メニュー
		private CommonMenu commonMenu;
		// 錬金リストコントローラー
		private BuilderListController builderListController;
		// 錬金チェックコントローラー
		private BuilderCheckController builderCheckController;
		// 錬金素材チェックコントローラー
		private BuilderMaterialSelectController builderMaterialSelectController;

		// 戻ったときのスクロール位置を復活させるどうか
		private bool isRestoreScrollPos;

		/// <summary>
		/// 選択されたベースカードを返す
		/// </summary>
		public Data.Card SelectedBaseCard { get; private set; }

		/// <summary>
		/// 選択された素材カードリストを返す
		/// </summary>
		public List<Data.Card> SelectedMaterialCardList { get; private set; }

		/// <summary>
		/// ステータスデータを取得
		/// </summary>
		public BuilderStatusData StatusData { get; private set; }
		
		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			// 変数
			SelectedMaterialCardList = new List<Data.Card>();
			// Created empty here because OnSelectedCard calls Initialize on it directly, and Start
			// may replace it with a restored or recalculated copy.
			StatusData = new BuilderStatusData();

			// コモンメニュー
			commonMenu = GameObject.Find( "HeaderFooterRoot" ).GetComponent<CommonMenu>();
			// シーン遷移
			commonMenu.CurrentScene.RequestChangingScene += this.OnRequestChangingScene;

			// 錬金リストコントローラー
			builderListController = transform.FindChild( "BuilderListRoot" ).GetComponent<BuilderListController>();
			builderListController.SelectedCard += this.OnSelectedCard;

			// 錬金チェックコントローラー
			builderCheckController = transform.FindChild( "PowerupCheckRoot" ).GetComponent<BuilderCheckController>();
			builderCheckController.MaterialSelectButtonTaped += this.OnTapedMaterialSelectButton;

			// 強化素材選択コントローラー
			builderMaterialSelectController = transform.FindChild( "BuilderMaterialSelectRoot" ).GetComponent<BuilderMaterialSelectController>();
			builderMaterialSelectController.EnterButtonTaped += this.OnTapedEnterButton;

			// 戻るボタンタップ
			commonMenu.TapedBackButton += this.OnTapedBackButton;
		}

		/// <summary>
		/// 開始
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// Cleared before the restore check so the lists reset their scroll position, unless a
			// return from another scene sets it again below.
			isRestoreScrollPos = false;
			
			// 復帰時
			if( SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName == "CardDetail" ||
				SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName == "BuilderResult" )
			{
				Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
				BuilderStartRestoreData builderData = player.BuilderStartRestoreData;
				// パスデータを取得
				SelectedBaseCard = builderData.SelectedBaseCard;

				// 素材の値をクリアして更新
				bool lock_update = false;
				if( builderData.SelectedMaterialCardList != null )
				{
					// Walks backwards so RemoveAt does not shift entries still to be checked: with
					// [A, B(locked), C] it checks C, removes B, then checks A, leaving [A, C].
					for( int i = builderData.SelectedMaterialCardList.Count - 1 ; i >= 0 ; i-- )
					{
						if( builderData.SelectedMaterialCardList[i].IsLock == true )
						{
							builderData.SelectedMaterialCardList.RemoveAt( i );
							lock_update = true;
						}
					}
					SelectedMaterialCardList = new List<Data.Card>( builderData.SelectedMaterialCardList );
				}

				// ステータス
				state = builderData.Status;

				// ステータスデータ
				if( builderData.StatusData != null )
				{
					// ロック変更が無ければそのまま使用
					if( lock_update == false )
					{
						// Nothing was removed, so the saved status still matches the materials and
						// a copy of it is reused.
						StatusData = builderData.StatusData.Clone();
					}
					// ロックされている素材がある場合はステータスを再計算
					else
					{
						// A removed locked material is still counted in the saved totals, so the
						// status is rebuilt from the base card by adding each remaining material
						// in turn.
						BuilderMaterialSelectController.BuilderStatusCalc calc = new BuilderMaterialSelectController.BuilderStatusCalc();
						calc.Data.Initialize( SelectedBaseCard );
						for( int i = 0 ; i < SelectedMaterialCardList.Count ; i++ )
						{
							calc.Add( SelectedBaseCard, SelectedMaterialCardList[ i ] );
						}
						StatusData = calc.Data.Clone();
						calc.Data = null;
						calc = null;
					}
				}

				// 選択カードリスト
				if( builderData.SelectedMaterialSelectCardList != null && state == State.SelectMaterial )
				{
					// The material screen's own selection is restored only when returning to that
					// step, and locked cards are filtered out the same way.
					for( int i = builderData.SelectedMaterialSelectCardList.Count - 1 ; i >= 0 ; i-- )
					{
						if( builderData.SelectedMaterialSelectCardList[ i ].IsLock == true )
						{
							builderData.SelectedMaterialSelectCardList.RemoveAt( i );
						}
					}
					builderMaterialSelectController.SelectedCardList = new List<Data.Card>( builderData.SelectedMaterialSelectCardList );
				}

				// クリア
				builderData.Clear();

				// スクロール位置を復活されるように設定
				isRestoreScrollPos = true;
			}

			// セット
			SetState( state );
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			base.Update();

		}

		/// <summary>
		/// 戻るボタンタップ
		/// </summary>
		private void OnTapedBackButton( GameObject sender )
		{
			// ベース選択状態なのであれば
			if( state == State.SelectBase )
			{
				// 戻る
				commonMenu.CurrentScene.RequestChangeScene( "CardTop" );
			}
			// 開始状態なのであれば
			else if( state == State.Start )
			{
				// ベース選択状態にして戻る
				SelectedMaterialCardList.Clear();
				// Leaving the Start step discards the chosen materials, so a newly picked base
				// starts with none.
				SetState( State.SelectBase );
			}
			// 素材選択状態なのであれば
			else if( state == State.SelectMaterial )
			{
				// 開始状態で戻る
				SetState( State.Start );
			}
		}

		/// <summary>
		/// 参照先を更新
		/// </summary>
		/// <param name="state"></param>
		private void SetState( State state )
		{
			// ベース選択状態なのであれば
			if( state == State.SelectBase )
			{
				// ヘッダー情報をセット
				commonMenu.SetTitleLabel( JallelixStringList.Info.BUILDER_BASE_SELECT_TITLE );			// 「錬金 カード選択」
				builderListController.Activate( isRestoreScrollPos );

				// 非表示
				builderCheckController.gameObject.SetActive( false );
				builderMaterialSelectController.gameObject.SetActive( false );
			}
			// 素材選択状態なのであれば
			else if( state == State.SelectMaterial )
			{
				commonMenu.SetTitleLabel( JallelixStringList.Info.BUILDER_MATERIAL_SELECT_TITLE );			// 「錬金 素材カード選択」
				// The second argument says whether the material screen is entered from the Start
				// step; this.state still holds the previous step here because it is assigned only
				// at the end of this method.
				builderMaterialSelectController.Activate( isRestoreScrollPos, (this.state == State.Start) );

				// 非表示
				builderListController.gameObject.SetActive( false );
				builderCheckController.gameObject.SetActive( false );
			}
			// 開始状態なのであれば
			else if( state == State.Start )
			{
				commonMenu.SetTitleLabel( JallelixStringList.Info.BUILDER_START_TITLE );			// 「錬金開始画面」
				builderCheckController.Activate();

				// Inactive
				builderListController.gameObject.SetActive( false );
				builderMaterialSelectController.gameObject.SetActive( false );
			}

			// The step is assigned after the branches so they can read the previous one, and the
			// restore flag is cleared so later transitions reset scroll positions.
			this.state = state;
			isRestoreScrollPos = false;
		}

		/// <summary>
		/// カードを選択
		/// </summary>
		/// <param name="card"></param>
		private void OnSelectedCard( Data.Card card )
		{
			SelectedBaseCard = card;
			// Resets the status to the new base card's values, discarding totals built for an
			// earlier base.
			StatusData.Initialize( SelectedBaseCard );
			SetState( State.Start );
		}

		/// <summary>
		/// 素材選択ボタンをタップ
		/// </summary>
		private void OnTapedMaterialSelectButton( GameObject sender )
		{
			SetState( State.SelectMaterial );
		}

		/// <summary>
		/// 決定ボタンタップ
		/// </summary>
		private void OnTapedEnterButton( GameObject sender )
		{
			SelectedMaterialCardList.Clear();
			if( builderMaterialSelectController.SelectedCardList.Count > 0 )
			{
				// The second OrderBy becomes the primary sort, so the list ends up in ascending ID
				// order, and descending rarity only orders cards with equal IDs.
				SelectedMaterialCardList = builderMaterialSelectController.SelectedCardList.OrderByDescending( p => p.Rarity ).OrderBy( p => p.ID ).ToList();
			}
			// Copied from the material screen's calculator so that later calculations there do not
			// change the confirmed status.
			StatusData = builderMaterialSelectController.StatusCalc.Data.Clone();
			SetState( State.Start );
		}

		/// <summary>
		/// このシーンから他のシーンへ遷移する時に呼ばれるメソッド
		/// </summary>
		/// <param name="name">変わるシーン名</param>
		private void OnRequestChangingScene( string name )
		{
			// 録金カード詳細へ
			if( name == "CardDetail" )
			{
				Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
				BuilderStartRestoreData builderData = player.BuilderStartRestoreData;
				//パスデータに変更
				builderData.SelectedBaseCard = SelectedBaseCard;
				if( SelectedMaterialCardList != null )
				{
					// The lists are copied, but StatusData below is stored as the same instance,
					// and Start clones it when restoring.
					builderData.SelectedMaterialCardList = new List<Data.Card>( SelectedMaterialCardList );
				}

				// ステータス
				builderData.Status = state;

				// ステータスデータ
				builderData.StatusData = StatusData;
				
				// 選択カードリスト
				if( builderMaterialSelectController.SelectedCardList != null )
				{
					builderData.SelectedMaterialSelectCardList = new List<Data.Card>( builderMaterialSelectController.SelectedCardList );
				}
			}
		}
	}
}

/*
 * Base for each screen's behaviour: Start can have the GameManager singleton fade the screen in
 * and then calls AutoFadeInComplete, and ChangeScene hands scene loads to the same manager.
 */
using UnityEngine;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// すべての画面のBehaviourがもつ基底クラス
	/// </summary>
	public abstract class SceneBehaviour : JallelixBehaviour
	{
		// フェード終了
		protected System.Action AutoFadeInComplete = delegate() {};

		// オートフェードインフラグ
		[Header("オートフェードインフラグ")]
		[SerializeField]
		protected bool autoFadeInFlg = true;

		// このシーンのBGM
		protected int bgmId = AtomCueList.BGM_SE_VC.BGM_HOME;


		//============================================================
		// MonoBehaviour継承メソッドのオーバーライド
		//============================================================
		protected override void Awake() {}

		protected override void Start()
		{
			// オートフェードイン
			if( this.autoFadeInFlg )
			{
				// The lambda reads the field when the fade ends, so a subclass may assign
				// AutoFadeInComplete after Start and still be called; the empty default delegate
				// avoids a null call unless a subclass sets it to null.
				SingletonMonoBehaviour<GameManager>.Instance.FadeIn( () => {AutoFadeInComplete();} );
			}
		}

		protected override void Update() {}


		//============================================================
		// 子クラスから使うメソッド
		//============================================================
		// シーンを遷移
		protected void ChangeScene( string _scene_name, bool via_loading = false )
		{
			SingletonMonoBehaviour<GameManager>.Instance.LoadLevel( _scene_name, via_loading );
		}
	}
}

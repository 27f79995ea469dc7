/*
 * Scene behaviour for the episode result scene. It turns off the base class's automatic fade-in,
 * passes -1 to the player's SetScriptFileName on Start and starts the result BGM. Update only
 * cycles through a step switch whose cases are all empty.
 */
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
	// ==============================
	// メインクラス :EpisodeResult
	// ==============================
  	public class EpisodeResult : SceneBehaviour
	{
		/// <summary>
		/// 処理ステップ
		/// </summary>
		private enum STEP {
			INIT,
			REWARD_GET_WAIT,
			REWARD_GET_END
		};

		private STEP mStep;

		private bool IsSuccess{get;set;}	//!< 成功したか

	
		// ==============================
		/// <summary>
		/// Awake
		/// </summary>
		// ==============================	
	  	protected override void Awake ()
		{
			// Set before base.Awake runs, so the flag is already in place when the base class
			// initialises.
			autoFadeInFlg = false;
		
	    	base.Awake();
	  	}
		
		// ==============================
		/// <summary>
		/// 初期化処理
		/// </summary>
		// ==============================
	  	protected override void Start ()
		{
	    	base.Start();
		
			// 章クリア済み
			GameManager.Instance.Player.SetScriptFileName(-1);
	
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(AtomCueList.BGM_SE_VC.JIN_STORY_RESULT_CLEAR);
	  	}
	  	
		// ==============================
		/// <summary>
		/// 更新処理
		/// </summary>
		// ==============================
		protected override void Update ()
		{
	    	base.Update();
		
			// Every case is empty, and nothing in this class changes mStep.
			switch(mStep){
			case STEP.INIT:
				break;
			case STEP.REWARD_GET_WAIT:
				break;
			case STEP.REWARD_GET_END:
				break;

			}

	  	}
  	}
}

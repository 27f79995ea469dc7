/*
 * Runs the menu top scene's entry and exit animations. Awake puts the background sprite in place.
 * Start initialises the MetaUI transition controller and listens for scene-change requests. Once
 * GameManager's fade-in ends, Update starts the BGM and plays the transition forward, one time
 * only. When a scene change is requested, the handler cancels the immediate change, plays the
 * transition in reverse and requests the held scene name once the animation finishes.
 */
namespace JALLELIX
{
using System.Xml.Schema;
using UnityEngine;
using JALLELIX.Data;
using JALLELIX.Api;

/// <summary>
/// メニュートップ
/// </summary>
public class MenuTop : MetaSceneBehaviour 
{
	/// <summary>
	/// 初期化フェーズ
	/// </summary>
	private enum Phase {
		/// <summary>
		/// フェード待ち
		/// </summary>
		FadeInWait,
		/// <summary>
		/// 通常更新
		/// </summary>
		Update,
		/// <summary>
		/// 終了
		/// </summary>
		End,
	};

	private Phase               phase;
	private TransitionAnimationController controller;

	/// <summary>
	/// 起動時
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		UI2DSprite bgSprite = GameObject.Find("BG_Sprite").GetComponent<UI2DSprite>();
		bgSprite.sprite2D = ResourceManager.Instance.GetResource<Sprite>("bg@bg01_1");
	}

	/// <summary>
	/// 開始時
	/// </summary>
	protected override void Start()
	{
		base.Start();
        commonMenu.SetTitleLabel(JallelixStringList.Info.OTHER_TOP_TITLE);

		controller = GameObject.Find("MetaUI").GetComponent<TransitionAnimationController>();
		controller.Initialize();

		RequestChangingScene += OnRequestChangeScene;

		// Update waits in FadeInWait until the fade ends; nothing leaves Update after that, and
		// End is never set here.
		phase = Phase.FadeInWait;
	}

	/// <summary>
	/// 更新時
	/// </summary>
	protected override void Update()
	{
		base.Update();
		switch (phase) {
		case Phase.FadeInWait:
			// Runs on the first frame with no fade; the switch to Update stops the BGM and
			// animation from restarting.
			if (!GameManager.Instance.IsFade() ) {
				AudioManager.Instance.PlayBGM (bgmId);
				controller.PlayFoward ();

				phase = Phase.Update;
			}
			break;
		case Phase.Update:
			break;
		}
	}

    void OnRequestChangeScene(string name)
    {
		GameManager.Instance.SetEnabledLockContainer(true);
		// Setting the cancel flag holds back the requested change; the scene name is requested
		// again in OnFinishedAnimation once the reverse animation ends.
		IsRequestChangeSceneCancel = true;

		controller.PlayReverse();

		controller.FinishedAnimation += OnFinishedAnimation;
		// Unsubscribing means only the first request starts the reverse animation, and the later
		// RequestChangeScene does not re-enter this handler.
		RequestChangingScene -= OnRequestChangeScene;
    }

	void OnFinishedAnimation(GameObject sender)
	{
		RequestChangeScene(CancelRequestSceneName);
	}
}

}

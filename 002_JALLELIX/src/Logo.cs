/*
 * Plays the startup logos one after another and then moves to the Title scene. Awake takes the
 * screen out of the fade instantly. Start waits for Unity's splash screen to finish. Each logo is
 * shown for dispTime, faded out through GameManager, then the next one is faded in through a
 * callback. Update drives the WAIT and END steps, while the fade callbacks LogoEnd and LogoFadeIn
 * drive the fade steps. SkipLogo jumps straight to END.
 */
namespace JALLELIX
{
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ロゴ
/// </summary>
public class Logo : SceneBehaviour
{
	/// <summary>
	/// 表示時間
	/// </summary>
	[SerializeField, Header("表示時間")]
	private float dispTime = 3f;
	
	/// <summary>
	/// フェード時間
	/// </summary>
	[SerializeField, Header("表示時間")]
	private float fadeTime = 0.5f;


    /// <summary>
    /// ロゴオブジェクト配列
    /// </summary>
    [SerializeField, Header("ロゴオブジェクト")]
    private List<GameObject> logoObjList = new List<GameObject>();

	/// <summary>
	/// ステップ
	/// </summary>
	private enum STEP
	{
		INIT = 0,
		FADE_IN,
		WAIT,
		FADE_OUT,
		END
	}

    private float waitTime = 0f;
    private int logoIndex = 0;
	/// <summary>
	/// Overwritten with INIT in Awake; Update does nothing in INIT or FADE_IN, so nothing happens
	/// until WaitSplashScreen calls LogoFadeIn.
	/// </summary>
	private STEP mStep = STEP.FADE_IN;

    bool IsShowingSplash
    {
        get
        {
            return Application.isShowingSplashScreen;
        }
    }

    protected override void Awake()
    {
        // Cleared before base.Awake, presumably so the base does not start its own fade and this
        // scene can control the sequence itself.
        autoFadeInFlg = false;

        base.Awake();
		// Duration 0 with no callback takes the screen out of the fade at once; the first logo
		// then just appears without a fade.
		SingletonMonoBehaviour<GameManager>.Instance.FadeIn(null, 0f);
        mStep = STEP.INIT;
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(WaitSplashScreen());
    }

    IEnumerator WaitSplashScreen()
    {
        while (IsShowingSplash)
        {
            yield return null;
        }

        LogoFadeIn();
    }

	/// <summary>
	/// 更新時
	/// </summary>
	protected override void Update()
	{
		base.Update ();

		switch(mStep)
		{
        case STEP.FADE_IN:
			break;

		case STEP.WAIT:
			// Time is counted only while in WAIT; with dispTime 3 at 60 fps the fade-out begins
			// after about 180 frames.
			waitTime += Time.deltaTime;
			if(waitTime >= dispTime)
			{
				waitTime = 0;
				LogoFadeOut();
			}
			break;

		case STEP.FADE_OUT:
			// 遷移中はフェード中
			break;

		case STEP.END:
			// Runs every frame in END; setNextScene returns early while a fade is running, so the
			// load is retried until the fade finishes.
			setNextScene("Title");
			break;
		}
	}

    void LogoFadeIn()
    {
        logoObjList[logoIndex].SetActive(true);
        mStep = STEP.WAIT;
    }

	/// <summary>
	/// ロゴ表示
	/// </summary>
	void LogoWait()
	{
		mStep = STEP.WAIT;
	}

	void LogoFadeOut()
	{
		// LogoEnd runs as the fade-out callback, which is the only path out of FADE_OUT.
		SingletonMonoBehaviour<GameManager>.Instance.FadeOut(LogoEnd, fadeTime);
		mStep = STEP.FADE_OUT;
	}

	/// <summary>
	/// 終了
	/// </summary>
	void LogoEnd()
	{
        logoObjList[logoIndex].SetActive(false);
        logoIndex++;
        // With three logos, indices 0 and 1 lead to the next logo, and index 2 leads to END after
        // logoIndex becomes 3.
        if (logoIndex < logoObjList.Count)
        {
            logoObjList[logoIndex].SetActive(true);
            // The next logo is made active before the fade-in, and LogoFadeIn puts the step back
            // to WAIT when the fade completes.
            SingletonMonoBehaviour<GameManager>.Instance.FadeIn(LogoFadeIn, fadeTime);
        }
        else
        {
            mStep = STEP.END;
        }
	}

	/// <summary>
	/// 次のシーンへ
	/// </summary>
	/// <param name="sceneName">シーン名</param>
	void setNextScene(string sceneName)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
			return;

		SingletonMonoBehaviour<GameManager>.Instance.LoadLevel (sceneName, false);
	}

	/// <summary>
	/// ロゴスキップ
	/// </summary>
	public void SkipLogo()
	{
		// Ignored while the splash screen shows; otherwise the running fade is stopped so that
		// setNextScene is not held back by IsFade.
		if(!IsShowingSplash)
		{
			SingletonMonoBehaviour<GameManager>.Instance.FadeForceStop();
			mStep = STEP.END;
		}
	}
}
}

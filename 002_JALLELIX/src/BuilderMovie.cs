/*
 * Plays the build cutscene. `Start` reads the build result from the player's passing data,
 * prepares the result card and the consumed-material icons (all hidden), stops the three animators
 * and disables skip. Once the card has loaded, `Process` fades in, starts the audio, enables skip,
 * and plays camera, card and build animations chosen by material count. It then moves to
 * `BuilderResult` when the build animation finishes. Skipping requests the same scene at once and
 * marks the animators as skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
public class BuilderMovie : MetaSceneBehaviour
{

	[SerializeField]
	private SmallCardObject smallCard;
	
	[SerializeField]
	private List<CardIcon> cardIconList;
	
	//アニメーター
	[SerializeField]
	private BuilderAnimatorControll cardAnimator;
	[SerializeField]
	private BuilderAnimatorControll cameraAnimator;
	[SerializeField]
	private BuilderAnimatorControll builderAnimator;
	
	//スキップボタン
	[SerializeField]
	private TriggerButton skipButton;
	
	
	// 素材の数
	private int cardNum;

	protected override void	Awake()
	{
		base.Awake();
		return;
	}

	// Use this for initialization
	protected override void	Start()
	{
		// Cleared before base.Start; the fade-in is started by Process only after the result card
		// has loaded.
		autoFadeInFlg = false;
		
		base.Start();

		JALLELIX.Data.Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
		JALLELIX.Api.Response.CardLvUp result = player.BuilderResultPassingData.ResultData;
		
		//ビルド結果のカードをであり昇華するカードがいなくなっているからビルド結果から持ってくる
		JALLELIX.Data.Card builderResultCard = player.CardList[result.default_card.user_card_id];
		
		//進化結果のカードを表示
		smallCard.Initialize(builderResultCard, -1, SmallCardObject.Type.Builder);
		// The cutscene coroutine is started only from this load-complete callback.
		smallCard.LoadComplete += OnLoadComplaeteSmallCard;
		
		// 素材の数表示
		cardNum = result.delete_card_nos.Length;
		
		//カードのアイコンを取得して、なくなったカードを表示する
		for(int i = 0; i<cardIconList.Count; i++)
		{
			// Only the first delete_card_nos.Length icons get card data, e.g. 3 materials fill
			// slots 0–2. Every slot is hidden either way.
			if(i<result.delete_card_nos.Length)
			{
				JALLELIX.Data.Card card = player.CardList[result.delete_card_nos[i]];
				cardIconList[i].Initialize(card, CardIcon.Type.Default, i, false);
			}
			cardIconList[i].gameObject.SetActive(false);
		}

		cardAnimator.Stop();
		cameraAnimator.Stop();
		builderAnimator.Stop();

		//スキップはフェードイン後に有効にする
		skipButton.Enable = false;
		// Skip stays disabled until Process has finished the fade-in.
		skipButton.SetTapEvent(OnTapedSkipButton);

		//BGM設定(演出ではこれで決まり)
		bgmId = AtomCueList.BGM_SE_VC.BGM_SYNTHE;
	}

	protected override void	OnDestroy()
	{
		base.OnDestroy();
		
		smallCard.Clear();
	}
	
	void OnLoadComplaeteSmallCard(GameObject sender)
	{
		smallCard.gameObject.SetActive(false);
		
		// The card object is hidden before the animations start.
		StartCoroutine(Process());
		
		return;
	}

	void OnTapedSkipButton(GameObject sender)
	{
		//リザルトに飛ばす
		RequestChangeScene("BuilderResult");
		
		// 演出スキップ用
		cardAnimator.IsSkip = true;
		cameraAnimator.IsSkip = true;
		builderAnimator.IsSkip = true;

		//要望でスキップ音入りました。
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SYNTH_SKIP);

	}

	/// <summary>
	/// Waits for the fade to finish, then starts BGM and the start SE. The audio must not play
	/// before the fade opens.
	/// </summary>
	IEnumerator Process()
	{
		//シーンが遷移し終わるまでまつ
		SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
		while(SingletonMonoBehaviour<GameManager>.Instance.IsFade())
		{
			yield return null;
		}

		//フェードインの後BGMを鳴らす
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);

		//演出SE（開始）フェードが開けてからじゃないとここはだめ
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SYNTHE_START);
		
		//スキップ開始が選べる
		skipButton.Enable = true;
		
		// 名前に上限と素材の数をくっつける
		string name = "kyoka_camera"+string.Format("{0:D2}", cardNum);
		
		// D2 pads the material count to two digits, so 3 materials select "kyoka_camera03",
		// "CardAnime03" and "Kyoka03".
		cameraAnimator.PlayAnimation(name, true);
		
		name = "CardAnime"+string.Format("{0:D2}", cardNum);
		cardAnimator.PlayAnimation(name, true);
		
		name = "Kyoka"+string.Format("{0:D2}", cardNum);
		builderAnimator.PlayAnimation(name, true);
		
		// Only the build animator's completion ends the cutscene; the other two are not awaited.
		while(!builderAnimator.IsDone)
		{
			//進化終了待ち
			yield return null;
		}
		
		//演出が終わったらリザルトへ
		RequestChangeScene("BuilderResult");
	}
}
}

/*
 * Shows a card image loaded through ResourceManager, plus a rarity effect for full-size cards.
 * Initialize releases the previous image, stores the card data and enters Phase.Load. A full card
 * starts LoadCard at once; a small card starts it from Update on the next frame. LoadCard moves
 * the phase to Wait while it polls the asynchronous load, sets the sprite and effects, raises
 * LoadComplete, then moves to Update. Clear unloads the stored resource path, except for small
 * cards still shown in a deck on the CardTop scene.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

// EBI名前空間
namespace JALLELIX
{
	// カードの基盤
	public class CardObject : JallelixBehaviour
	{
		/// <summary>
		/// Card uses the card_ prefix, rarity effects and loading straight from Initialize;
		/// SmallCard uses smallcard_, has no effects and loads from Update.
		/// </summary>
		public enum CardType
		{
			Card = 0,
			SmallCard
		}

		// フェーズ
		protected enum Phase
		{
			None = 0,   // 一時的な状態
			Load,       // ロード待ち
			Wait,       // シーン終了待ち
			Update,
			End,        // 終了
			Num         // フェーズ数取得用
		}

		// プロパティ
		protected UI2DSprite cardSprite;   // カードのスプライト
		protected Phase phase;             // フェーズ
		protected CardType cardtype;
		private Transform effectRoot;      // エフェクトのルート
		private Transform effectSR;        // SR用エフェクト
		private Transform effectSSR;       // SSR用エフェクト
		/// <summary>
		/// Full resource path of the last loaded sprite, kept so Clear can unload it; it stays
		/// empty until a load has finished.
		/// </summary>
		private string fileName = string.Empty;

		/// <summary>
		/// Empty handler, so LoadCard can raise the event without a null check.
		/// </summary>
		public event System.Action<GameObject> LoadComplete = GameObject => { };

		// パブリックプロパティ
		public JALLELIX.Data.Card Data { get; protected set; }
		/// <summary>
		/// True only after LoadCard has run to its end.
		/// </summary>
		public bool IsUpdate { get { return phase == Phase.Update; } }
		public bool IsLoadComplete { get; protected set; }

		/* メソッド */
		// 起床時処理
		protected override void Awake()
		{
			base.Awake();

			// 変数を初期化
			cardSprite = GetComponent<UI2DSprite>();
			Data = null;
			setPhase(Phase.None);
			// Effect children are looked up only for full cards; if EffectRoot is missing, all
			// three fields stay null and SetCardEffect does nothing.
			if (cardtype == CardType.Card)
			{
				effectRoot = transform.FindChild("EffectRoot");
				if (effectRoot != null)
				{
					effectSR = effectRoot.transform.FindChild("Effect_SR");
					effectSSR = effectRoot.transform.FindChild("Effect_SSR");
				}
			}
		}

		// 削除時処理
		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Only full cards release their sprite on destroy; small cards keep theirs.
			if (cardtype == CardType.Card)
			{
				Clear();
			}
		}

		// 初期化
		public virtual void Initialize(JALLELIX.Data.Card data)
		{
			// 初期化
			Clear();
			// Clear above ran while Data still held the previous card, so it unloaded that card's
			// sprite before the new data replaces it.
			Data = data;
			IsLoadComplete = false;
			setPhase(Phase.Load);

			// A full card starts loading now. A small card blanks its sprite, and Update starts
			// the load on the next frame because the phase is Load.
			if (cardtype == CardType.Card)
			{
				// カード画像をロード
				StartCoroutine(LoadCard(Data));
			}
			else
			{
				//ミニカード
				cardSprite.sprite2D = null;
			}
		}

		public void Initialize(int id, int evolutionStep)
		{
			Initialize(new JALLELIX.Data.Card(id, evolutionStep));
		}

		// 更新
		protected override void Update()
		{
			// フェーズ処理
			switch (phase)
			{
			case Phase.None:
				break;
			case Phase.Load:
				// LoadCard moves the phase from Load to Wait before its first yield, so Update
				// starts this coroutine only once for each Initialize.
				if (cardtype == CardType.SmallCard)
				{
					StartCoroutine(LoadCard(Data));
				}
				break;
			case Phase.Wait:
				break;
			case Phase.Update:
				break;
			case Phase.End:
				break;
			}
		}

		// カード画像をロード
		protected IEnumerator LoadCard(JALLELIX.Data.Card data)
		{
			var cardModifier = "card_";
			if (cardtype == CardType.SmallCard)
			{
				// ミニカードの場合
				cardModifier = "smallcard_";
			}

			var fileName = cardModifier + data.FileName;
			// For a FileName of 101 on a full card, this gives card_101@card_101. The same key is
			// used to load, poll, fetch and later unload the sprite.
			var filePath = fileName + "@" + fileName;
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(filePath, ResourceGroup.Card);
			// Load becomes Wait here, before the first yield, so Update stops starting new
			// coroutines.
			nextPhase();
			while (!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(filePath))
			{
				yield return null;
			}

			// 画像をセットする
			var sprite = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>(filePath);
			// If the resource comes back null, the old sprite stays shown, but the path is still
			// recorded for unloading.
			if (sprite != null)
			{
				cardSprite.sprite2D = sprite;
			}
			this.fileName = filePath;

			// エフェクトの設定
			if (this.cardtype == CardType.Card)
			{
				SetCardEffect(data);
			}

			// ロード終了を通知
			IsLoadComplete = true;
			LoadComplete(gameObject);

			// Wait becomes Update, which makes IsUpdate true.
			nextPhase();
		}

		public void SetCardEffectEnebled(bool enabled)
		{
			effectRoot.gameObject.SetActive(enabled);
		}

		private void SetCardEffect(JALLELIX.Data.Card data)
		{
			// レアリティに応じてエフェクトを表示する
			if(effectRoot == null || effectSR == null || effectSSR == null)
				return;
			effectRoot.gameObject.SetActive(false);
			effectSR.gameObject.SetActive(false);
			effectSSR.gameObject.SetActive(false);
			// Relies on the Rarity order. Exactly SuperRare shows the SR effect, anything ranked
			// above it shows the SSR effect, and lower rarities leave all effects hidden.
			if(data.Rarity == Rarity.SuperRare)
			{
				effectRoot.gameObject.SetActive(true);
				effectSR.gameObject.SetActive(true);
			}
			else if(data.Rarity > Rarity.SuperRare)
			{
				effectRoot.gameObject.SetActive(true);
				effectSSR.gameObject.SetActive(true);
			}
		}

		// 削除
		public void Clear()
		{
			if (Data != null)
			{
				if (cardtype == CardType.SmallCard)
				{
					bool inDeck = false;

					// On CardTop, a small card whose DetailID appears in any deck keeps its image
					// loaded, because the deck view is still using it.
					if (GameManager.Instance.CurrentSceneName == "CardTop")
					{
						// デッキに入っているものが更新されていく最中のためイメージを削除しない
						var deckList = GameManager.Instance.Player.DeckList;
						inDeck = deckList.Any(p =>
						                      p.CardArray.Any(c => c.CardData.DetailID == this.Data.DetailID)
						                      );
					}
					if (!inDeck
					    && !string.IsNullOrEmpty(fileName))
					{
						cardSprite.sprite2D = null;
						ResourceManager.Instance.Unload(fileName);
					}
				}
				else if (!string.IsNullOrEmpty(fileName))
				{
					cardSprite.sprite2D = null;
					ResourceManager.Instance.Unload(fileName);
				}
			}
		}

		// フェーズを進める
		private void nextPhase()
		{
			// Steps to the next Phase member in declaration order.
			phase = phase + 1;
		}

		// フェーズを設定する
		private void setPhase(Phase phase)
		{
			this.phase = phase;
		}
	}
}

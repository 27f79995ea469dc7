/*
 * Runs a battle as a chain of phase objects driven from Update. Awake collects child controllers,
 * seeds the touch-enable stack and builds one inactive GameObject per phase. Start builds a
 * five-member party from the GameManager battle data, then either restores saved suspend data or
 * writes fresh data, and enters INIT. Each frame the current phase's Process runs until it returns
 * true; End then returns the next phase id, and END hands the context's end state to the battle
 * scene. The shared BattleContext is passed to every phase's Begin.
 */
namespace JALLELIX
{
  using JALLELIX.Api;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;

  public class BattleManager : SingletonMonoBehaviour<BattleManager>
  {
    /// <summary>
    /// Values are cast to int and used as keys into the phases dictionary. RELOAD, RECOVERY,
    /// CONTROLL_EFFECT, END and NUM get no phase in Awake, so passing them to NextPhase would throw
    /// KeyNotFoundException. END is only a sentinel that Update checks.
    /// </summary>
    public enum BATTLE_PHASE
    {
      INIT = 0,
      START_EFFECT,
      WAVE_EFFECT,
      BOSS_TELOP,
      ENEMY_ENTER,
      START_TURN,
      PLAY_SLINGSHOT,
      SHOOT_BULLET,
      USE_SKILL,
      COUNT_COMBO,
      RELOAD,
      RECOVERY,
      ATTACK_MEMBER,
      ATTACK_ENEMY,
      BOSS_SKILL,
      TURN_END,
      RECOVERY_MEMBER,
      GET_TREASURE,
      CONTROLL_SHUTTER,
      RELOCATE_BLOCK,
      ALERT_EFFECT,
      CHECK_NEXT,
      CONTINUE,
      GAME_OVER,
      GAME_CLEAR,
      GAME_RETIRE,
      CONTROLL_EFFECT,
      UPDATE_DISPLAY,
      TUTORIAL,
      TUTORIAL_CONTINUE,
      END,
      NUM,
    }

    [SerializeField]
    [Header("バトルシーン")]
    Battle battleScene = null;

    [SerializeField]
    [Header("バトルパラメータ")]
    BattleParameter battleParameter = null;

    [SerializeField]
    [Header("タッチフィルター")]
    GameObject touchFilter = null;

    /// <summary>
    /// Filled once in Awake and keyed by the int value of BATTLE_PHASE.
    /// </summary>
    Dictionary<int, BattlePhaseBase> phases = null;

    /// <summary>
    /// Set only by NextPhase; Update dereferences it, so it must be assigned before isProcess
    /// becomes true.
    /// </summary>
    BattlePhaseBase currentPhase = null;

    BattleContext context = null;

    GameObject phaseRoot = null;

    /// <summary>
    /// Keyed by controller type, read through GetController.
    /// </summary>
    BattleController<IJallelixController> controllers = null;

    /// <summary>
    /// Gates Update: true only after Start has entered INIT, and false again once a phase returns
    /// END.
    /// </summary>
    bool isProcess = false;

    /// <summary>
    /// バトルコンテキスト
    /// </summary>
    public BattleContext Context
    {
      get { return this.context; }
    }

    /// <summary>
    /// バトルパラメータ
    /// </summary>
    public BattleParameter BattleParameter
    {
      get { return this.battleParameter; }
    }

    /// <summary>
    /// バトル準備完了
    /// </summary>
    public bool IsBattleReady { get; set; }

    /// <summary>
    /// フェードイン開始アクション
    /// </summary>
    public Action StartFadeIn { get; set; }

    /// <summary>
    /// 参照するカメラ
    /// </summary>
    public Camera Active3DCamera
    {
      get
      {
        // When the power-charge controller's camera is enabled it takes precedence; otherwise the
        // slingshot camera is returned.
        if (this.GetController<PowerChargeController>().EnableCamera == true)
        {
          return this.GetController<PowerChargeController>().Camera;
        }
        else
        {
          return this.GetController<SlingshotCameraController>().Camera;
        }
      }
    }

    /// <summary>
    /// バトルシーン
    /// </summary>
    public Battle BattleScene
    {
      get { return this.battleScene; }
    }

    /// <summary>
    /// バトルマスタ
    /// </summary>
    public BattleMaster BattleMaster { get; private set; }

    /// <summary>
    /// タッチイベントのスタック
    /// </summary>
    Stack<bool> touchEventStateStack = new Stack<bool>();

    /// <summary>
    /// 入力が可能か否か
    /// </summary>
    public bool IsTouchEnabled
    {
      // Peek on an empty Stack throws InvalidOperationException, so the base entry pushed in Awake
      // must never be popped; pushes and pops have to stay balanced.
      get { return touchEventStateStack.Peek(); }
    }

    /// <summary>
    /// タッチイベントのイベント
    /// </summary>
    public Action<bool> OnChangeTouchEnable { get; set; }

    protected override void Awake()
    {
      // A duplicate instance returns here, leaving controllers, context and phases unset.
      if (this.InstanceCheckOnAwake() == false) { return; }

      // Base entry: touch is enabled exactly when the touch filter starts out inactive.
      this.touchEventStateStack.Push(!this.touchFilter.activeSelf);
      // A no-op default lets PushTouchEventState invoke the handler without a null check.
      this.OnChangeTouchEnable = (_) => { };

      this.controllers = new BattleController<IJallelixController>();
      foreach (var child in this.gameObject.GetAllChildren(false))
      {
        // Only children carrying a component that implements IJallelixController are registered.
        var controller = child.GetComponent<IJallelixController>();
        if (controller != null)
        {
          this.controllers.SetController(controller);
        }
      }

      // コンテキスト生成.
      this.context = new BattleContext();

      // ルート.
      this.phaseRoot = new GameObject("PhaseRoot");
      this.gameObject.SetParent(this.phaseRoot, true);

      // フェーズ生成.
      this.phases = new Dictionary<int, BattlePhaseBase>();
      // Every phase object is created inactive. RELOCATE_BLOCK is served by RelocatePinPhase.
      this.phases.Add((int)BATTLE_PHASE.INIT, this.CreatePhase<InitializeBattlePhase>());
      this.phases.Add((int)BATTLE_PHASE.START_EFFECT, this.CreatePhase<StartEffectPhase>());
      this.phases.Add((int)BATTLE_PHASE.WAVE_EFFECT, this.CreatePhase<WaveEffectPhase>());
      this.phases.Add((int)BATTLE_PHASE.BOSS_TELOP, this.CreatePhase<BossTelopPhase>());
      this.phases.Add((int)BATTLE_PHASE.ENEMY_ENTER, this.CreatePhase<EnemyEnterPhase>());
      this.phases.Add((int)BATTLE_PHASE.START_TURN, this.CreatePhase<StartTurnPhase>());
      this.phases.Add((int)BATTLE_PHASE.PLAY_SLINGSHOT, this.CreatePhase<PlaySlingshotPhase>());
      this.phases.Add((int)BATTLE_PHASE.SHOOT_BULLET, this.CreatePhase<ShootBulletPhase>());
      this.phases.Add((int)BATTLE_PHASE.USE_SKILL, this.CreatePhase<UseSkillPhase>());
      this.phases.Add((int)BATTLE_PHASE.COUNT_COMBO, this.CreatePhase<CountComboPhase>());
      this.phases.Add((int)BATTLE_PHASE.ATTACK_MEMBER, this.CreatePhase<AttackMemberPhase>());
      this.phases.Add((int)BATTLE_PHASE.ATTACK_ENEMY, this.CreatePhase<AttackEnemyPhase>());
      this.phases.Add((int)BATTLE_PHASE.BOSS_SKILL, this.CreatePhase<BossSkillPhase>());
      this.phases.Add((int)BATTLE_PHASE.RECOVERY_MEMBER, this.CreatePhase<RecoveryMemberPhase>());
      this.phases.Add((int)BATTLE_PHASE.GET_TREASURE, this.CreatePhase<GetTreasurePhase>());
      this.phases.Add((int)BATTLE_PHASE.CONTROLL_SHUTTER, this.CreatePhase<ControllShutterPhase>());
      this.phases.Add((int)BATTLE_PHASE.RELOCATE_BLOCK, this.CreatePhase<RelocatePinPhase>());
      this.phases.Add((int)BATTLE_PHASE.ALERT_EFFECT, this.CreatePhase<AlertEffectPhase>());
      this.phases.Add((int)BATTLE_PHASE.CONTINUE, this.CreatePhase<ContinuePhase>());
      this.phases.Add((int)BATTLE_PHASE.GAME_CLEAR, this.CreatePhase<GameClearPhase>());
      this.phases.Add((int)BATTLE_PHASE.GAME_OVER, this.CreatePhase<GameOverPhase>());
      this.phases.Add((int)BATTLE_PHASE.GAME_RETIRE, this.CreatePhase<GameRetirePhase>());
      this.phases.Add((int)BATTLE_PHASE.TURN_END, this.CreatePhase<TurnEndPhase>());
      this.phases.Add((int)BATTLE_PHASE.CHECK_NEXT, this.CreatePhase<CheckNextPhase>());
      this.phases.Add((int)BATTLE_PHASE.UPDATE_DISPLAY, this.CreatePhase<UpdateDisplayPhase>());
      this.phases.Add((int)BATTLE_PHASE.TUTORIAL, this.CreatePhase<TutorialPhase>());
      this.phases.Add((int)BATTLE_PHASE.TUTORIAL_CONTINUE, this.CreatePhase<TutorialContinuePhase>());

      // Reset here; it is only read and written through the public property.
      this.IsBattleReady = false;

      // バトルパラメータ.
      if (this.battleParameter == null)
      {
        // Falls back to the Resources asset when nothing was assigned in the inspector; the `as`
        // cast yields null if the asset is not a BattleParameter.
        this.battleParameter = Resources.Load("Battle/Parameter/Prefab/BattleParameter") as BattleParameter;
      }
    }

    protected override void Start()
    {
      this.BattleMaster = new BattleMaster();

      // バトル開始情報.
      this.context.SetBattleData(SingletonMonoBehaviour<GameManager>.Instance.BattleData);

      // バトルロード.
      this.context.LoadEntity = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<BattleLoadingEntity>(BattleLoader.EntityPath);

      // パーティを作成.
      for (int i = 0; i < 5; ++i)
      {
        // Requires cards to hold at least five entries, otherwise this throws. The loop index
        // becomes the member's slot, and Resume and CreateBattleClearData rely on that order.
        var battleCard = new BattleCard(SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.cards[i]);
        var battleMember = new BattleMember(battleCard, i);
        this.Context.SetMember(battleMember);
      }

      // A nonzero flag means a battle was interrupted. If Resume throws, Suspend runs instead and
      // writes suspend data from the current context.
      if (SingletonMonoBehaviour<GameManager>.Instance.GameState.battle_resume_flg != 0)
      {
        try
        {
          // バトル途中から開始.
          SingletonMonoBehaviour<BattleManager>.Instance.Resume();
        }
        catch (Exception)
        {
          // 失敗したら最初から.
          SingletonMonoBehaviour<BattleManager>.Instance.Suspend();
        }
      }
      else
      {
        // バトル最初から開始.
        SingletonMonoBehaviour<BattleManager>.Instance.Suspend();
      }

      // INIT begins only after the party and any resumed state are in the context.
      this.NextPhase((int)BATTLE_PHASE.INIT);
      
      this.isProcess = true;
    }

    protected override void Update()
    {
      if (this.isProcess == false) return;

      // Process returning true means the phase is done; End then supplies the next phase id as an
      // int.
      if (this.currentPhase.Process())
      {
        var end = this.currentPhase.End();
        if (end != (int)BATTLE_PHASE.END)
        {
          this.NextPhase(end);
        }
        else
        {
          // Reached when a phase returns END; clearing isProcess stops all further phase
          // processing.
          this.battleScene.BattleEnd(this.context.BattleEndState);
          this.isProcess = false;
        }
      }
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      // Releases the context and the controllers; the phase dictionary is only cleared.
      if (context != null)
      {
        context.Terminate();
      }
      context = null;
      if (this.phases != null)
      {
        this.phases.Clear();
      }
      this.phases = null;

      if (this.controllers != null)
      {
        this.controllers.Terminate();
      }
      this.controllers = null;
    }

    /// <summary>
    /// バトルチュートリアル開始
    /// </summary>
    /// <param name="_tutorial_name">チュートリアル名</param>
    /// <param name="_on_complete">チュートリアル完了</param>
    public void BattleTutorial(string _tutorial_name, Action _on_complete)
    {
      // The coroutine polls TutorialManager.IsBusy once per frame and calls _on_complete when it
      // turns false.
      StartCoroutine(this.StartBattleTutorial(_tutorial_name, _on_complete));
    }
  
    IEnumerator StartBattleTutorial(string _name, Action _on_complete)
    {
      SingletonMonoBehaviour<TutorialManager>.Instance.Execute(_name);
      while (SingletonMonoBehaviour<TutorialManager>.Instance.IsBusy)
      {
        yield return null;
      }
      // Runs on the frame the tutorial manager reports it is no longer busy; a null callback would
      // throw here.
      _on_complete();
    }

    /// <summary>
    /// 開始
    /// </summary>
    public void Suspend()
    {
      // When RotPinTable returns -1 the previous PinTableIndex is kept.
      int pinTableIndex = this.GetController<PinController>().RotPinTable();

      // 今から使用するピンテーブルのIndexを保存.
      if (pinTableIndex != -1)
      {
        this.Context.PinTableIndex = pinTableIndex;
      }

      // 今回セットされたピンテーブルのIDを突っ込む.
      if (Context.CurrentWaveData != null)
      {
        // The stored ID is read from the current wave's pin table group at the index chosen above.
        this.Context.PinTableID = this.Context.CurrentWaveData.pin_table_group.pin_tables[this.Context.PinTableIndex].pin_table_id;
      }

      // バトルデータの保存.
      SuspendDataContext.SuspendData(this.context);
    }

    /// <summary>
    /// 再開
    /// </summary>
    public void Resume()
    {
      // 保存データ.
      var suspendDataContext = SuspendDataContext.ResumeData();
      // The version string decides how PinTableIndex is restored: empty or null means searching by
      // ID, "1" means reading the saved index, and any other value leaves the index untouched.
      var suspendDataContextVersion = suspendDataContext.version;

      // 各パーティメンバーのデータ設定.
      for (int i = 0; i < suspendDataContext.memberDatas.Count; ++i)
      {
        // Saved member data is matched to party members by position, so more saved entries than
        // members would throw.
        this.Context.BattleParty.Members[i].ReloadCount = suspendDataContext.memberDatas[i].ReloadCount;
        this.Context.BattleParty.Members[i].SkillCount = suspendDataContext.memberDatas[i].SkillCount;
        this.Context.BattleParty.Members[i].MemberScore = suspendDataContext.memberDatas[i].Score;
      }
      this.Context.BattleParty.SetResumeData(suspendDataContext.memberCurrentHP, suspendDataContext.memberTotalHP);
      this.Context.WaveIndex = suspendDataContext.waveIndex;
      this.Context.CurrentBulletIndex = suspendDataContext.bulletIndex;
      this.Context.PinTableID = suspendDataContext.pinTableID;
      
      // PinTableIndexのセットのアルゴリズム変更.
      if (string.IsNullOrEmpty(suspendDataContextVersion))
      {
        // (旧)WaveIndexから求める.
        if (suspendDataContext.pinTableID == -1)
        {
          // A saved ID of -1 maps straight to index 0.
          this.Context.PinTableIndex = 0;
        }
        else
        {
          // The index defaults to 0 when no table matches. For example, with table ids [10, 20,
          // 30] and a saved ID of 20, the loop sets it to 1.
          this.Context.PinTableIndex = 0;
          var waveData = this.Context.CurrentWaveData;
          for (int i = 0; i < waveData.pin_table_group.pin_tables.Length; ++i)
          {
            if (waveData.pin_table_group.pin_tables[i].pin_table_id ==  suspendDataContext.pinTableID)
            {
              this.Context.PinTableIndex = i;
              break;
            }
          }
        }
      }
      // (新)保存されたデータから参照.
      else if (suspendDataContextVersion == "1")
      {
        // ピンテーブルのインデックス.
        this.Context.PinTableIndex = suspendDataContext.pinTableIndex;
      }

      // The whole saved context is kept for later phases to read.
      this.Context.SuspendDataContext = suspendDataContext;

      // クロスボの残り数を計算.
      IEnumerable<JALLELIX.Api.Response.EnemyPrize> prizes = null;
      // When WaveIndex equals MaxWaveNum, prizes from every wave are counted; otherwise only waves
      // whose wave_no is below WaveCount are counted.
      if (this.Context.WaveIndex == this.Context.MaxWaveNum)
      {
        // 全てのwave.
        prizes = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.waves
                  .SelectMany((_wave) => _wave.enemies.SelectMany((_enemy) => _enemy.prize));
      }
      else
      {
        // 未挑戦のwave.
        prizes = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.waves
                                          .Where((_value) => _value.wave_no < this.Context.WaveCount)
                                          .SelectMany((_wave) => _wave.enemies.SelectMany((_enemy) => _enemy.prize));
      }
      // Entries follow DropItemType order for Bronze, Silver and Gold, and other types below Num
      // add nothing. For example, Normal prizes of amounts 2 and 3 give a Bronze count of 5. Gold
      // adds both SuperRare and SuperSpecialRare.
      List<int> countPrize = new List<int>();
      for (int i = 0; i < (int)DropItemType.Num; ++i)
      {
        switch ((DropItemType)i)
        {
         case DropItemType.Bronze: countPrize.Add(prizes.Where((_value) => _value.rarity == (int)Rarity.Normal).Sum((_value) => _value.amount)); break;
         case DropItemType.Silver: countPrize.Add(prizes.Where((_value) => _value.rarity == (int)Rarity.Rare).Sum((_value) => _value.amount)); break;
         case DropItemType.Gold: countPrize.Add(prizes.Where((_value) => (_value.rarity == (int)Rarity.SuperRare || _value.rarity == (int)Rarity.SuperSpecialRare)).Sum((_value) => _value.amount)); break;
        }
      }
      // The game-money total is summed separately from the rarity counts and passed alongside
      // them.
      this.GetController<MenuController>().SetResumeNumber(prizes.Where((_value) => _value.category == (int)RewardCategory.GameMoney).Sum((_value) => _value.amount), countPrize);
    }

    /// <summary>
    /// 次のフェーズに遷移.
    /// </summary>
    void NextPhase(int _phase)
    {
      // PreBattlePhase keeps the phase being left so the next phase can see where control came
      // from.
      this.context.PreBattlePhase = this.context.BattlePhase;
      this.context.BattlePhase = _phase;
      this.currentPhase = this.phases[this.context.BattlePhase];
      // Begin runs immediately within the same call; Process first runs on the next Update.
      this.currentPhase.Begin(this.context);
    }

    /// <summary>
    /// フェーズを生成する.
    /// </summary>
    T CreatePhase<T>() where T : BattlePhaseBase
    {
      var obj = new GameObject();
      obj.AddComponent<T>();
      obj.name = typeof(T).Name;
      // Uses the same parenting call form as Awake to attach the phase object alongside the phase
      // root.
      this.phaseRoot.SetParent(obj, true);
      obj.SetActive(false);
      
      return obj.GetComponent<T>();
    }

    /// <summary>
    /// バトルを終了する（リタイアメント）
    /// </summary>
    public void BattleRetire()
    {
      // Switches straight to GAME_RETIRE from any phase; the current phase's End is not called.
      this.NextPhase((int)BATTLE_PHASE.GAME_RETIRE);
    }

    /// <summary>
    /// コンポーネントを取得する.
    /// </summary>
    public T GetController<T>() where T : IJallelixController
    {
      // Lookup is by the exact requested type, then cast back to T.
      return (T)this.controllers[typeof(T)];
    }

    public void BattleEntry()
    {
      // Only sets a flag in the context; phases that poll FadeInEnd react to it.
      this.Context.FadeInEnd = true;
    }

    public string SetCardIcon(BattleMember _member, ref UISprite _sprite)
    {
      string spriteName = string.Empty;

      // アイコンのセット.
      var card = _member.BattleCard.Card;
      // The sprite name is "icon_" followed by the master file name for the card's ID and
      // evolution step.
      var icon_file = Singleton<JALLELIX.Data.Master>.Instance.GetCardFileName(card.card_id, card.evolution_step);
      spriteName = "icon_" + icon_file;
      UIAtlas atals = SingletonMonoBehaviour<IconManager>.Instance.GetCardIconAtlas(spriteName);
      // The sprite's atlas is replaced only when IconManager finds one; the name is returned so
      // the caller can assign it.
      if (atals != null) _sprite.atlas = atals;

      return spriteName;
    }

    /// <summary>
    /// バトルの入力状態を更新の状態を一時的に変更する
    /// </summary>
    public void PushTouchEventState(bool touchEnabled)
    {
      this.touchEventStateStack.Push(touchEnabled);
      // The filter is shown whenever the new top entry disables touch; listeners get the pushed
      // value.
      this.touchFilter.SetActive(!this.IsTouchEnabled);
      this.OnChangeTouchEnable(touchEnabled);
    }

    /// <summary>
    /// バトルの入力状態を更新の状態を戻す
    /// </summary>
    public void PopTouchEventState()
    {
      // Pop does not call OnChangeTouchEnable, so listeners are only told about pushes.
      this.touchEventStateStack.Pop();
      this.touchFilter.SetActive(!this.IsTouchEnabled);
    }

    /// <summary>
    /// バトルの結果データを作成する
    /// </summary>
    public Api.Request.BattleClearData CreateBattleClearData()
    {
      // Totals sum over all members, and max_damage takes the highest member value. The two arrays
      // follow party slot order. Max would throw on an empty party.
      return new Api.Request.BattleClearData()
      {
        fall_pin_count = Context.BattleParty.Members.Sum(_member => _member.MemberScore.FallPinCount),
        max_damage = Context.BattleParty.Members.Max(_member => _member.MemberScore.MaxDamage),
        member_max_damages = Context.BattleParty.Members.Select(_member => _member.MemberScore.MaxDamage).ToArray(),
        touch_skill_counts = Context.BattleParty.Members.Select(_member => _member.MemberScore.UseSkillCount).ToArray(),
        perfect_shot_count = Context.BattleParty.Members.Sum(_member => _member.MemberScore.PerfectShotCount),
      };
    }
  }
}

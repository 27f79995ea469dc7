namespace JALLELIX
{
	/// <summary>
	/// Names the battle phases (BattleManager.BATTLE_PHASE, as int) by the step of the battle's
	/// flow that the phases of the slingshot turn go to.
	/// </summary>
	public static class SceneState
	{
		// The first relocation comes right after INIT; from there the start effect plays.
		public const int StartEffect = (int)BattleManager.BATTLE_PHASE.INIT;
		public const int Initialize = (int)BattleManager.BATTLE_PHASE.START_EFFECT;
		// Building or rebuilding the stage and pins: after setup, and at a later turn's start.
		public const int TutEnd = (int)BattleManager.BATTLE_PHASE.RELOCATE_BLOCK;
		public const int WaveEffect = (int)BattleManager.BATTLE_PHASE.WAVE_EFFECT;
		// Resuming into a boss wave plays the boss alert (and its BGM) before the boss enters.
		public const int Boss = (int)BattleManager.BATTLE_PHASE.ALERT_EFFECT;
		public const int FinalBattle = (int)BattleManager.BATTLE_PHASE.ENEMY_ENTER;
		public const int Preload = (int)BattleManager.BATTLE_PHASE.ENEMY_ENTER;
		public const int BossNotice = (int)BattleManager.BATTLE_PHASE.BOSS_TELOP;
		public const int Wave = (int)BattleManager.BATTLE_PHASE.START_TURN;
		public const int StartTurn = (int)BattleManager.BATTLE_PHASE.START_TURN;
		public const int SlingshotPlay = (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT;
		// After the relocation of a later turn, and after a tutorial continue, play resumes.
		public const int TurnEnd = (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT;
		public const int ShootBullet = (int)BattleManager.BATTLE_PHASE.SHOOT_BULLET;
		public const int UpdateValue = (int)BattleManager.BATTLE_PHASE.COUNT_COMBO;
		public const int UseSkill = (int)BattleManager.BATTLE_PHASE.USE_SKILL;
		// A turn skipped when no member can shoot: the enemies attack and the turn ends, so the reloads go on.
		public const int UpdateDisplay = (int)BattleManager.BATTLE_PHASE.ATTACK_ENEMY;
		public const int TutorialPhase = (int)BattleManager.BATTLE_PHASE.TUTORIAL;
		// The turn end sorts out what follows: game over at HP 0, the next wave when all are dead.
		public const int DifWave = (int)BattleManager.BATTLE_PHASE.TURN_END;
		public const int BattleFinish = (int)BattleManager.BATTLE_PHASE.CHECK_NEXT;
		public const int GameOver = (int)BattleManager.BATTLE_PHASE.GAME_OVER;
		public const int Continue = (int)BattleManager.BATTLE_PHASE.CONTINUE;
		// A continue bought at game over.
		public const int BattleEnd = (int)BattleManager.BATTLE_PHASE.CONTINUE;
		// Leaving the battle: the scene reads BattleEndState.
		public const int BattleResult = (int)BattleManager.BATTLE_PHASE.END;
		public const int Title = (int)BattleManager.BATTLE_PHASE.END;
	}
}

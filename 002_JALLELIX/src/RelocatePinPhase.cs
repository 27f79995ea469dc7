/*
 * Resets the board for a new turn in a single Process call and picks the next scene from the phase
 * that came before it.
 */
namespace JALLELIX
{
    public class RelocatePinPhase : BattlePhaseBase
    {

        public RelocatePinPhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            this.next = SceneState.TurnEnd;
            // Any previous phase other than StartEffect or Continue keeps TurnEnd as the next
            // scene.
            if (Context.PreBattlePhase == SceneState.StartEffect) // StartEffect
            {
                this.next = SceneState.Initialize; // Initialize (チュートリアルのため)
            }
            else if(Context.PreBattlePhase == SceneState.Continue) // Continue
            {
                this.next = SceneState.DifWave; // wave差分更新へ (チュートリアルのため)
            }
        }

        public override bool Process()
        {
            base.Process();

            // 弾のリロード
            if (!Controller<BulletController>().ReloadBullet())
            {
                // When no bullet could be reloaded, the current bullet is deactivated instead.
                Controller<BulletController>().DeactiveBullet();
            }
            // カメラ位置を初期化
            Controller<SlingController>().Relocation();

            // ペグテーブル作成
            var pinHolder = Controller<PinController>().CurrentPinTableHolder;
            // The stage, camera rotation range, pegs and power-charge colliders are all rebuilt
            // from the same current pin table holder.
            string stageFile = pinHolder.StageFile;
            Controller<StageController>().StartCreateStage(stageFile, null);
            Controller<SlingshotCameraController>().CameraRotate = pinHolder.CameraMovableRange;
            Controller<PinController>().RebuildPin();

			// パワー計算React更新
            Controller<PowerChargeController>().SetColliderParam(pinHolder);

			// カメラのタッチ操作を無効に
            Controller<PowerChargeController>().EnableCamera = false;
			// スリングカメラを有効化
            Controller<SlingshotCameraController>().EnableCamera = true;

            // Always returns true, so the phase finishes in the frame it first runs.
            return true;
        }
    }
}

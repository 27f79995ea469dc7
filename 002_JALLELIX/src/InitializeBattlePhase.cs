/*
 * Builds the battle one stage per Process call: the party, then the peg board from
 * Context.PinTables, then the background from the current pin table's stage file, then the
 * bullets. It reports completion once the bullet controller's callback fires, with TutEnd as the
 * next scene. The pin stage must come before the stage build because the stage file is read from
 * the pin controller's current pin table holder.
 */
namespace JALLELIX
{
    public class InitializeBattlePhase : BattlePhaseBase
    {
        private enum STEP
        {
            INIT = 0,

            //パーティ生成
            CREATE_PARTY,
            WAIT_PARTY,

            //ペグ盤生成
            CREATE_PIN,
            WAIT_PIN,

            //ステージ生成
            CREATE_STAGE,
            WAIT_STAGE,
            
            //弾生成
            CREATE_BULLET,
            WAIT_BULLET,

            END
        }

        public InitializeBattlePhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            this.step = (int)STEP.INIT;
            next = SceneState.TutEnd;
        }

        public override bool Process()
        {
            switch ((STEP)this.step) {
            case STEP.INIT:
                this.step = (int)STEP.CREATE_PARTY;
                break;

            // -------------------------
            //  パーティ生成データ作成
            // -------------------------
            case STEP.CREATE_PARTY:
                Controller<PartyController>().CreateParty();
                this.step = (int)STEP.WAIT_PARTY;
                break;

            // The WAIT_ steps for party, pins and stage wait on nothing; each only costs one frame
            // before moving on.
            case STEP.WAIT_PARTY:
                this.step = (int)STEP.CREATE_PIN;
                break;

            // -------------------------
            //  ペグ生成データ作成
            // -------------------------
            case STEP.CREATE_PIN:
                Controller<PinController>().CreatePinTable(Context.PinTables);
                this.step = (int)STEP.WAIT_PIN;
                break;

            case STEP.WAIT_PIN:
                this.step = (int)STEP.CREATE_STAGE;
                break;

            // -------------------------
            //  ステージ生成データ作成
            // -------------------------
            case STEP.CREATE_STAGE:
                var pinHolder = Controller<PinController>().CurrentPinTableHolder;
                string stageFile = pinHolder.StageFile;
                Controller<BgController>().CreateBG(stageFile);

                this.step = (int)STEP.WAIT_STAGE;
                break;

            case STEP.WAIT_STAGE:
                this.step = (int)STEP.CREATE_BULLET;
                break;

            // -------------------------
            //  バレット生成バレット作成
            // -------------------------
            case STEP.CREATE_BULLET:
                // The step is set to WAIT_BULLET before CreateBullets is called, so a callback
                // that fires during the call leaves the step at END instead of having it
                // overwritten.
                this.step = (int)STEP.WAIT_BULLET;
                this.Controller<BulletController>().CreateBullets(
                    ()=>{ this.step = (int)STEP.END; }
                );
                break;

            case STEP.WAIT_BULLET:
                // Stays here until the CreateBullets callback sets END; if that callback never
                // fires, the phase never completes.
                break;

            case STEP.END:
                return true;

            default:
                break;
            }

            return false;
        }
    }
}

/*
 * Updates the menu's wave label from the context's current and maximum wave counts whenever a
 * derived phase begins.
 */
namespace JALLELIX
{
    public class WavePhaseBase : BattlePhaseBase
    {
        public WavePhaseBase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            this.Controller<MenuController>().UpdateWaveLabel(Context.WaveCount, Context.MaxWaveNum);
        }
    }
}

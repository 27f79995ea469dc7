/*
 * Pairs an EffectTarget with its parameter: a target count, or the caster's Index for self
 * targeting.
 */
namespace JALLELIX
{
    public class EffectTargetInfo
    {
        public EffectTargetInfo(EffectTarget _target, int param)
        {
            Target = _target;
            Param = param;
        }
        public EffectTarget Target { get; protected set; }
        public int Param { get; protected set; }
    }
}

/*
 * An empty BattleBehaviour subclass; any behaviour comes from its base.
 */
using JALLELIX;
using UnityEngine;

namespace JALLELIX
{
    public class SkillTest : BattleBehaviour
    {
    }
}

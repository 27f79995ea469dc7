/*
 * Gives read-only access to a CardSkill API record, with the fields passed through unchanged.
 * Target1 and Target2 resolve the t1 and t2 ids through the master TargetTable on each read. After
 * the parameterless constructor CardSkill stays null, so the getters need the constructor that
 * takes a skill.
 */
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
    [System.Serializable]
    public class BattleSkill
    {
        public BattleSkill() { }

        public BattleSkill(JALLELIX.Api.Response.CardSkill _skill)
        {
            CardSkill = _skill;
        }

        private JALLELIX.Api.Response.CardSkill CardSkill { get; set; }

        public int ID { get { return CardSkill.skill_id; } }
        public string Name { get { return CardSkill.name; } }
        public int Charge { get { return CardSkill.charge; } }
        public int SkillEffectId { get { return CardSkill.skill_effect_id; } }
        public int SkillCutInId { get { return CardSkill.skill_cut_in_id; } }
        /// <summary>
        /// Indexing uses the raw t1 id; whatever that id finds in TargetTable is returned.
        /// </summary>
        public TargetMaster Target1 { get { return Singleton<Master>.Instance.TargetTable[CardSkill.t1]; } }
        public TargetMaster Target2 { get { return Singleton<Master>.Instance.TargetTable[CardSkill.t2]; } }
        public int Param1 { get { return CardSkill.p1; } }
        public int Param2 { get { return CardSkill.p2; } }
        public int Param3 { get { return CardSkill.p3; } }
        public int Param4 { get { return CardSkill.p4; } }
        public int Param5 { get { return CardSkill.p5; } }
        public int Param6 { get { return CardSkill.p6; } }

    }
}

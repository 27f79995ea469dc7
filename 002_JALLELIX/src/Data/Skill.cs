/*
 * Holds only a skill ID and resolves every other value on each read from the Singleton<Master>
 * tables. The skill row is found by ID, then the effect and target rows by IDs stored in that row.
 * Nothing is cached, so each read reflects the master tables at that moment.
 */
using System;

namespace JALLELIX.Data {
    //スキルのデータ
    public class Skill {
        //コンストラクタ
        public Skill() {
            // Default construction gives ID 1, not 0.
            this.ID = 1;
        }

        public Skill(int id) {
            this.ID = id;
        }

        //スキルID
        public int ID { get; protected set; }

        //スキルの名前
        public string Name {
            get {
                return skill_spec.name;
            }
        }

        //スキルの説明
        public string Description {
            get {
                var text = Effect.description;
                // Tokens are replaced in order, so text inserted by an earlier step is scanned by
                // later ones; a target name containing P1 would be substituted too. Example: "Deal
                // P1 to T1" with p1 = 30 and target name "foe" gives "Deal 30 to foe".
                text = text.Replace("T1", Target1.name);
                text = text.Replace("T2", Target2.name);
                text = text.Replace("P1", skill_spec.p1.ToString());
                text = text.Replace("P2", skill_spec.p2.ToString());
                text = text.Replace("P3", skill_spec.p3.ToString());
                text = text.Replace("P4", skill_spec.p4.ToString());
                text = text.Replace("P5", skill_spec.p5.ToString());
                text = text.Replace("P6", skill_spec.p6.ToString());
                return text;
            }
        }

        //チャージ数
        public int ChargeCount {
            get {
                return skill_spec.charge;
            }
        }

        //スキルのMasterデータ
        protected SkillMaster skill_spec {
            get {
                // Looked up again on every access; one Description read performs nine of these
                // lookups.
                return Singleton<Master>.Instance.SkillTable[this.ID];
            }
        }

        //効果のデータ
        public EffectMaster Effect {
            get {
                // The effect row is reached through skill_effect_id in the skill row, so the two
                // tables must hold matching IDs.
                return Singleton<Master>.Instance.EffectTable[skill_spec.skill_effect_id];

            }
        }

        public TargetMaster Target1 {
            get {
                return Singleton<Master>.Instance.TargetTable[skill_spec.t1];
            }
        }

        public TargetMaster Target2 {
            get {
                return Singleton<Master>.Instance.TargetTable[skill_spec.t2];
            }
        }

        public int Param1 {
            get {
                return skill_spec.p1;
            }
        }

        public int Param2 {
            get {
                return skill_spec.p2;
            }
        }

        public int Param3 {
            get {
                return skill_spec.p3;
            }
        }

        public int Param4 {
            get {
                return skill_spec.p4;
            }
        }

        public int Param5 {
            get {
                return skill_spec.p5;
            }
        }

        public int Param6 {
            get {
                return skill_spec.p6;
            }
        }
    }
}

namespace JALLELIX.Data
{
	/// <summary>
	/// One skill row, keyed by skill_id: its effect (EffectMaster), the charge added to the skill
	/// count on use, the targets t1/t2 (TargetMaster) and the values p1..p6 that fill the effect's
	/// description.
	/// </summary>
	public class SkillMaster
	{
		public int skill_id { get; set; }
		public string name { get; set; }
		public int skill_effect_id { get; set; }
		public int charge { get; set; }
		public int t1 { get; set; }
		public int t2 { get; set; }
		public int p1 { get; set; }
		public int p2 { get; set; }
		public int p3 { get; set; }
		public int p4 { get; set; }
		public int p5 { get; set; }
		public int p6 { get; set; }
	}
}

namespace JALLELIX.Data
{
	/// <summary>
	/// One sealed buff row, keyed by sealed_buff_id: its effect (SealedBuffEffectMaster), how many
	/// times it can be used, and the values p1..p6 of its description.
	/// </summary>
	public class SealedBuffMaster
	{
		public int sealed_buff_id { get; set; }
		public string name { get; set; }
		public int buff_effect_id { get; set; }
		public int enable_count { get; set; }
		public int p1 { get; set; }
		public int p2 { get; set; }
		public int p3 { get; set; }
		public int p4 { get; set; }
		public int p5 { get; set; }
		public int p6 { get; set; }
	}
}

namespace MsgPack.Compiler
{
	/// <summary>
	///		Represents kind of local entity.
	/// </summary>
	public enum VariableType
	{
		/// <summary>
		///		Local variable.
		/// </summary>
		Local,
		/// <summary>
		///		Argument.
		/// </summary>
		Arg
	}
}

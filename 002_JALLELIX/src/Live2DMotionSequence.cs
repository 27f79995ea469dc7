namespace JALLELIX
{
	/// <summary>
	/// The loop motion sequence set on Live2DModelController in the inspector; the controller only
	/// keeps it and hands it out.
	/// </summary>
	[System.Serializable]
	public class Live2DMotionSequence
	{
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the tweener gets enabled and starts playing.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing -- do not enable the target.
		/// </summary>

		DoNothing,

		/// <summary>
		/// Enable the target game object before playing the animation.
		/// </summary>

		EnableThenPlay,

		/// <summary>
		/// Play the animation, assuming that the target is already enabled.
		/// </summary>

		IgnoreDisabledState,
	}
}

/*
 * Two cue kinds: BGM_SE_VC is 0 and VOICE is 1.
 */
namespace JALLELIX
{
	public enum CueType
	{
		BGM_SE_VC,
		VOICE,
	}
}

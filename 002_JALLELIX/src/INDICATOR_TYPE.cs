/*
 * Indicator modes: CONNECTING is 0 and LOADING is 1.
 */
namespace JALLELIX
{
	public enum INDICATOR_TYPE
	{
		CONNECTING,
		LOADING,
	}
}

/*
 * Blink cycle states: first, interval, closing, closed, then opening.
 */
namespace live2d.framework
{
	enum EYE_STATE
	{
		STATE_FIRST,
		STATE_INTERVAL,
		// まばたき（閉じてる途中）
		STATE_CLOSING,
		// まばたき（閉じた直後）
		STATE_CLOSED,
		// まばたき（開いてる途中）
		STATE_OPENING

	}
}

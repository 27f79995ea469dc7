/*
 * Log severity levels rising from Log 0 to Warning 1 to Error 2.
 */
namespace JALLELIX
{
	public enum CustomLogLevel
	{
		Log			= 0,	// Log:ここで指定したレベルが出力される
		Warning		= 1,
		Error		= 2,
	}
}

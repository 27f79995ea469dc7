// Stand-in for the Live2D library's entry point live2d.Live2D: records that the library was initialised.
namespace live2d
{
	public class Live2D
	{
		public static bool Initialized { get; private set; }

		public static void init()
		{
			Initialized = true;
		}
	}
}

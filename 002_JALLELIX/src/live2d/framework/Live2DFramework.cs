/*
 * Holds one IPlatformManager in a static field; setPlatformManager replaces it and
 * getPlatformManager returns it.
 */
namespace live2d.framework
{
	public class Live2DFramework
	{
		private static IPlatformManager platformManager;

		public static IPlatformManager getPlatformManager()
		{
			return platformManager;
		}

		public static void setPlatformManager(IPlatformManager platformManager)
		{
			Live2DFramework.platformManager = platformManager;
		}
	}
}

// Stand-in for the Unity engine's SceneManager: loads a scene by name with what the host registered for it (EngineHost.RegisterScene).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}

	public struct Scene
	{
		readonly EngineHost.SceneData m_Data;

		internal Scene(EngineHost.SceneData data)
		{
			m_Data = data;
		}

		public string name
		{
			get { return m_Data == null ? null : m_Data.name; }
		}

		public int buildIndex
		{
			get { return m_Data == null ? -1 : m_Data.buildIndex; }
		}

		public bool isLoaded
		{
			get { return m_Data != null && m_Data.isLoaded; }
		}

	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene(EngineHost.ActiveScene);
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		/// <summary>The load happens at the end of the current frame, as in Unity.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			EngineHost.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return EngineHost.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
		}
	}
}

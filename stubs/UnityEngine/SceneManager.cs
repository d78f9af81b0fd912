// Stands in for the Unity engine's scene management: scenes by build index, loaded by the builders
// that the host registers with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly int m_Index;
		internal Scene(int index) { m_Index = index; }
		public string name { get { return Engine.SceneName(m_Index); } }
		public int buildIndex { get { return m_Index; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(Engine.s_ActiveScene); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.QueueLoad(sceneBuildIndex, mode); }
		public static bool UnloadScene(int sceneBuildIndex) { return Engine.Unload(sceneBuildIndex); }
	}
}

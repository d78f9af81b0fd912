using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class EngineTests
	{
		[Fact]
		public void ManagersKeepsTheFirstInstanceAcrossASceneLoad()
		{
			Engine.Reset();
			Engine.RegisterScene(0, "first", () => new GameObject("first").AddComponent<Managers>());
			Engine.RegisterScene(1, "second", () => new GameObject("second").AddComponent<Managers>());
			Engine.LoadFirstScene(0);
			var first = Managers.Instance;

			SceneManager.LoadScene(1);
			Engine.Step(2);

			Assert.Same(first, Managers.Instance);
			Assert.True(first != null);
			Assert.Null(GameObject.Find("second"));
		}
	}
}

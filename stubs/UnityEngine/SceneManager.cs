// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager, AsyncOperation): the host builds scenes.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone => done;
	}
}

namespace UnityEngine.SceneManagement
{
	// At the next frame every object not kept by DontDestroyOnLoad is destroyed, then EngineHost.BuildScene(name) runs.
	public class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.sceneToLoad = sceneName;
			var op = new AsyncOperation();
			Engine.sceneOps.Add(op);
			return op;
		}
	}
}

using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, and reads the screen.</summary>
static class Boot
{
	/// <summary>A new start of the program, run for seconds; fresh deletes the saved PlayerPrefs first.</summary>
	public static void Start(bool fresh = true, float seconds = 1.5f)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests.prefs");
		Engine.Reset();
		if (fresh) File.Delete(PlayerPrefs.path);
		Scenes.Register();
		Engine.LoadScene("Splash");
		Engine.Run(seconds);
	}

	/// <summary>A later launch with the tutorial over, on the title.</summary>
	public static void Title()
	{
		Start();
		Engine.Tap("SkipTutorial");
		Engine.Quit();
		Start(false);
	}

	public static PlayerState P => GameManager.Instance.p_state;
	public static TutorialState Tutorial => GameManager.Instance.tutorial_state;
	public static BaseSceneManager.STATE State => SingletonMonoBehaviour<BaseSceneManager>.Instance.GetState();
	public static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
	public static bool Shown(string name) => GameObject.Find(name) != null;

	public static void Tap(string name)
	{
		Assert.True(Engine.Tap(name), "no button " + name);
		Engine.Run(0.2f);
	}

	public static void Go(BaseSceneManager.STATE state)
	{
		BaseSceneManager.ChangeState(state);
		Engine.Run(0.2f);
	}
}

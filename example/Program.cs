// The host: plays the Unity engine's part. It loads the scenes, runs the frames and reads one command a line from standard input.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("Splash");
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] cmd = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = cmd.Length > 1 ? cmd[1] : "";
			switch (cmd.Length > 0 ? cmd[0] : "")
			{
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "tap": if (!Engine.Tap(arg)) Console.WriteLine("no button: " + arg); Engine.Frame(); break;
				case "key": Engine.Hold(Enum.Parse<KeyCode>(arg)); Wait(2 * Engine.deltaTime); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "quit": Engine.Quit(); break;
				case "show": Show(); break;
				case "": break;
				default: Console.WriteLine("commands: wait SECONDS, tap NAME, key KEYCODE, pause, resume, quit, show"); break;
			}
		}
		Engine.Quit();
	}

	// Frames run in real time, as on a device.
	static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f && !Engine.quit; t += Engine.deltaTime)
		{
			Engine.Frame();
			Thread.Sleep((int)(Engine.deltaTime * 1000));
		}
	}

	static void Show()
	{
		Console.WriteLine("state: " + SingletonMonoBehaviour<BaseSceneManager>.Instance.GetState());
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			Console.WriteLine(t.name + ": " + t.text.Replace("\n", " "));
	}
}

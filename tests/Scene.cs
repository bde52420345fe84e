using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using KungFuFight;
using PixelEngine;
using UnityEngine;
using Xunit;

// Unity's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game that records what the host calls on it; Drawing runs in its Draw.
/// </summary>
class RecordingGame : PixGame
{
	public readonly List<string> Calls = new List<string>();
	public Action<UnityHost> Drawing;

	public RecordingGame(int screenWidth, int screenHeight) : base(screenWidth, screenHeight)
	{
	}

	public override void Initialize()
	{
		Calls.Add("Initialize with host " + (GameHost != null));
	}

	public override void LoadContent()
	{
		Calls.Add("LoadContent");
	}

	public override void Update(float secondsElapsed)
	{
		Calls.Add("Update");
	}

	public override void Draw()
	{
		Calls.Add("Draw");
		Drawing?.Invoke(GameHost);
	}

	public override void Exiting()
	{
		Calls.Add("Exiting");
	}
}

/// <summary>
/// Plays Unity's part: a screen, a main camera and a KFFUnityHost on a game object.
/// </summary>
static class Scene
{
	public static KFFUnityHost NewHost(int screenWidth = 320, int screenHeight = 240, float screenScale = 1f, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Screen.width = screenWidth;
		Screen.height = screenHeight;
		PixGameBase.ScreenScale = screenScale;
		Application.platform = platform;
		QualitySettings.vSyncCount = 0;
		AppStore.InAppPurchase = null;
		Camera.main = new GameObject().AddComponent<Camera>();
		return new GameObject().AddComponent<KFFUnityHost>();
	}

	public static KFFUnityHost Start(PixGame game, int screenWidth = 320, int screenHeight = 240, float screenScale = 1f, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		KFFUnityHost host = NewHost(screenWidth, screenHeight, screenScale, platform);
		host.StartGame(game);
		return host;
	}

	public static T Field<T>(UnityHost host, string field)
	{
		return (T)typeof(UnityHost).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host);
	}

	/// <summary>
	/// What the action prints on standard output, where the stand-in tells what Unity would do.
	/// </summary>
	public static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>
	/// A new empty working directory, where Resources.Load looks for Resources/.
	/// </summary>
	public static void InNewWorkingDirectory()
	{
		string directory = Path.Combine(AppContext.BaseDirectory, Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(directory, "Resources"));
		Directory.SetCurrentDirectory(directory);
	}
}

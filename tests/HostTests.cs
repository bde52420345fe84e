using System;
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void StartGameSetsUpTheCamerasAndJoinsTheGame()
	{
		RecordingGame game = new RecordingGame(160, 120);
		UnityHost host = Scene.Start(game, 320, 240, 2f, RuntimePlatform.OSXWebPlayer);

		Assert.Equal(new[] { "Initialize with host True", "LoadContent" }, game.Calls);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Camera clear = Scene.Field<Camera>(host, "screenClearCamera");
		Assert.True(clear.orthographic);
		Assert.Equal(-2f, clear.depth);
		Assert.Equal(0, clear.cullingMask);
		Camera ui = Scene.Field<Camera>(host, "uiCamera");
		Assert.True(ui.orthographic);
		Assert.Equal(CameraClearFlags.Depth, ui.clearFlags);
		Assert.Equal(512, ui.cullingMask);
		foreach (Camera camera in new[] { ui, Camera.main })
		{
			Assert.Equal(60f, camera.orthographicSize);
			Assert.Equal(new Vector3(80, 60, -1), camera.transform.position);
		}
		Assert.Equal(CameraClearFlags.Depth, Camera.main.clearFlags);

		Scene.Start(new RecordingGame(160, 120), platform: RuntimePlatform.Android);
		Assert.Equal(0, QualitySettings.vSyncCount);
	}

	[Fact]
	public void AFrameClearsToTheBackgroundResizesAndRunsTheGame()
	{
		RecordingGame game = new RecordingGame(320, 240);
		game.BackgroundColor = new PixColor { R = 255, G = 0, B = 51, A = 255 };
		UnityHost host = Scene.Start(game, 640, 480, 2f);

		host.SendMessage("Update");
		Assert.Equal(new Color(1f, 0f, 0.2f, 1f), Scene.Field<Camera>(host, "screenClearCamera").backgroundColor);
		Assert.Equal(new[] { "Update", "Draw" }, game.Calls.Skip(2));

		Screen.width = 800;
		host.SendMessage("Update");
		Assert.Equal(400, game.ScreenWidth);
		Assert.Equal(240, game.ScreenHeight);
		Assert.Equal(200f, Camera.main.transform.position.x);
		Assert.Equal(200f, Scene.Field<Camera>(host, "uiCamera").transform.position.x);
	}

	[Fact]
	public void StartPicksTheScaleWhoseHeightFits()
	{
		UnityHost host = Scene.NewHost(1920, 1080);

		host.SendMessage("Start");

		Assert.Equal(3f, PixGameBase.ScreenScale);
		Assert.Equal(640, host.PixGame.ScreenWidth);
		Assert.Equal(360, host.PixGame.ScreenHeight);
		Assert.Equal(180f, Camera.main.orthographicSize);
	}

	[Fact]
	public void ExitQuitsOnTheNextFrameOnce()
	{
		RecordingGame game = new RecordingGame(320, 240);
		UnityHost host = Scene.Start(game);
		host.Exit();

		string printed = Scene.Printed(() =>
		{
			host.SendMessage("Update");
			host.SendMessage("Update");
			host.SendMessage("OnApplicationQuit");
		});

		Assert.Equal("Application.Quit" + Environment.NewLine, printed);
		Assert.Equal(new[] { "Exiting" }, game.Calls.Skip(2));
	}

	[Fact]
	public void LosingControlStopsGameUpdatesUntilFocusReturns()
	{
		Scene.NewHost().SendMessage("OnApplicationPause");
		RecordingGame game = new RecordingGame(320, 240);
		UnityHost host = Scene.Start(game);
		game.Calls.Clear();

		host.SendMessage("OnApplicationPause");
		host.SendMessage("Update");
		host.SendMessage("OnApplicationFocus", false);
		host.SendMessage("Update");
		host.SendMessage("OnApplicationFocus", true);
		host.SendMessage("Update");

		Assert.Equal(new[] { "Draw", "Draw", "Update", "Draw" }, game.Calls);
	}
}

/*
 * Tests how the Unity host carries out store and platform requests: opening URLs, rating and
 * purchasing through the configured app store, company pages, suspending, keyboard input and
 * resource loading. Each test builds a host through Scene, sets static AppStore or Application
 * fields, and compares the text Scene.Printed captures while the call runs. Deferred work, such as
 * purchase updates and keyboard callbacks, runs only when the test sends "Update" messages to the
 * host.
 */
using System;
using System.IO;
using PixelEngine;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static readonly string NewLine = Environment.NewLine;

	/// <summary>
	/// Counts Purchase calls and sums the seconds passed to Update, so a test can check both that
	/// the handler ran and that frame time reached it.
	/// </summary>
	class RecordingPurchase : IInAppPurchaseInterface
	{
		public int Purchases;
		public float SecondsElapsed;

		public void Purchase()
		{
			Purchases++;
		}

		public void Update(float secondsElapsed)
		{
			SecondsElapsed += secondsElapsed;
		}
	}

	[Fact]
	public void OpenURLEscapesTheURLOnlyForWebPlayers()
	{
		UnityHost host = Scene.NewHost(platform: RuntimePlatform.WindowsWebPlayer);
		// The apostrophe and backslash are escaped for the JavaScript string given to window.open,
		// while the Android call below passes the same URL through unchanged.
		Assert.Equal("Application.ExternalEval: window.open('http://a/b\\'c\\\\d','Open URL')" + NewLine, Scene.Printed(() => host.OpenURL("http://a/b'c\\d")));

		// The host was created for a web player, so changing the platform afterwards shows that
		// the platform is checked on each call.
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("Application.OpenURL: http://a/b'c\\d" + NewLine, Scene.Printed(() => host.OpenURL("http://a/b'c\\d")));
	}

	[Theory]
	[InlineData(EAppStore.GooglePlay, "Application.OpenURL: market://details?id=kff")]
	[InlineData(EAppStore.Amazon, "Application.OpenURL: amzn://apps/android?p=kff")]
	[InlineData(EAppStore.IOS, "Application.OpenURL: itms-apps://itunes.apple.com/app/idkff")]
	[InlineData(EAppStore.Mac, "Application.OpenURL: macappstore://itunes.apple.com/app/idkff")]
	[InlineData(EAppStore.Nook, "UnityPlayer.currentActivity.startActivity(android.content.Intent[setAction(com.bn.sdk.shop.details), putExtra(product_details_ean, kff)])")]
	public void RateGameShowsTheGamesPageInItsStore(EAppStore store, string expected)
	{
		UnityHost host = Scene.NewHost();
		AppStore.StoreType = store;
		AppStore.AppID = "kff";

		// EndsWith checks only the end of the printed text, which is where the store-specific line
		// appears.
		Assert.EndsWith(expected + NewLine, Scene.Printed(host.RateGame));
	}

	[Fact]
	public void ShowCompanyInStoreFallsBackToTheGamesWebsite()
	{
		UnityHost host = Scene.Start(new RecordingGame(320, 240) { WebsiteURL = "https://example.com/kungfufight" });
		AppStore.StoreType = EAppStore.Amazon;
		AppStore.AppID = "kff";
		// The Amazon company link adds showAll=1 to the app link, while Nook falls back to the
		// game's WebsiteURL.
		Assert.Equal("Application.OpenURL: amzn://apps/android?p=kff&showAll=1" + NewLine, Scene.Printed(host.ShowCompanyInStore));

		AppStore.StoreType = EAppStore.Nook;
		Assert.Equal("Application.OpenURL: https://example.com/kungfufight" + NewLine, Scene.Printed(host.ShowCompanyInStore));
	}

	[Fact]
	public void PurchaseGameUsesTheGamesHandlerElseTheUpsellPage()
	{
		UnityHost host = Scene.Start(new RecordingGame(320, 240));
		AppStore.StoreType = EAppStore.GooglePlay;
		AppStore.UpsellAppID = "kff.full";
		Assert.Equal("Application.OpenURL: market://details?id=kff.full" + NewLine, Scene.Printed(host.PurchaseGame));

		// With no in-app purchase handler, the upsell app's store page was opened. Once a handler
		// is set, PurchaseGame prints nothing, and one Update with deltaTime 0.25 shows that the
		// handler was called once and received 0.25 seconds.
		RecordingPurchase purchase = new RecordingPurchase();
		AppStore.InAppPurchase = purchase;
		Assert.Equal("", Scene.Printed(host.PurchaseGame));
		Time.deltaTime = 0.25f;
		host.SendMessage("Update");
		Assert.Equal(1, purchase.Purchases);
		Assert.Equal(0.25f, purchase.SecondsElapsed);
	}

	[Fact]
	public void SuspendGoesHomeOnlyOnNook()
	{
		UnityHost host = Scene.NewHost();
		AppStore.StoreType = EAppStore.GooglePlay;
		Assert.Equal("", Scene.Printed(host.Suspend));

		AppStore.StoreType = EAppStore.Nook;
		Assert.EndsWith("currentActivity.startActivity(android.content.Intent[setAction(android.intent.action.MAIN), addCategory(android.intent.category.HOME)])" + NewLine, Scene.Printed(host.Suspend));
	}

	[Theory]
	[InlineData("Kim\n", "Kim")]
	[InlineData("", "Player")]
	public void GetKeyboardInputHandsTheTextToTheCallbackOnTheNextFrame(string typed, string expected)
	{
		// The typed text is read from console input. "Kim\n" yields "Kim" without the newline, and
		// empty input yields the default "Player".
		Console.SetIn(new StringReader(typed));
		UnityHost host = Scene.Start(new RecordingGame(320, 240));
		string input = null;
		object data = null;
		int calls = 0;

		host.GetKeyboardInput("Name", "Your fighter's name", "Player", (text, userData) => { input = text; data = userData; calls++; }, 7);
		// The callback is not invoked during the call. After two Update messages it has run
		// exactly once, with the user data 7.
		Assert.Equal(0, calls);
		host.SendMessage("Update");
		host.SendMessage("Update");

		Assert.Equal(1, calls);
		Assert.Equal(expected, input);
		Assert.Equal(7, data);
	}

	[Fact]
	public void OpenContentStreamAndLoadSoundReadResources()
	{
		Scene.InNewWorkingDirectory();
		Directory.CreateDirectory("Resources/levels");
		File.WriteAllBytes("Resources/levels/one.bytes", new byte[] { 1, 2, 3 });
		File.WriteAllBytes("Resources/hit.wav", new byte[0]);
		UnityHost host = Scene.NewHost();

		MemoryStream read = new MemoryStream();
		// The path with backslashes maps to Resources/levels/one.bytes. A missing resource ends in
		// a NullReferenceException rather than a null stream.
		host.OpenContentStream("levels\\one.bytes").CopyTo(read);
		Assert.Equal(new byte[] { 1, 2, 3 }, read.ToArray());
		Assert.Throws<NullReferenceException>(() => host.OpenContentStream("levels\\missing.bytes"));
		PixSound sound = host.LoadSound("hit", "hit");
		Assert.Equal("hit", sound.Name);
		Assert.NotNull(sound.SoundEffect.Clip);
	}
}

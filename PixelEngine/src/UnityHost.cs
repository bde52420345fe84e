/*
 * Hosts a PixGame inside Unity. StartGame builds the cameras and the sprite transform, then hands
 * this host to the game before initializing it and loading content. A full Update then drives one
 * frame in order: clear color, resize detection, sprite batch reset, pending exit, in-app purchase
 * tick, keyboard result, game update, draw, sprite batch flush and scissor. Draw calls route
 * sprites into SpriteBatch instances picked by image and depth, and content loads map engine paths
 * onto Unity Resources. Store, URL and suspend requests branch on AppStore.StoreType.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Microsoft.Xna.Framework;
using PixelEngine;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector3 = UnityEngine.Vector3;
using Color = UnityEngine.Color;
using Quaternion = UnityEngine.Quaternion;

public class UnityHost : MonoBehaviour
{
	/// <summary>
	/// Most recent texture returned by LoadImage; LoadFont goes through LoadImage, so loading a
	/// font replaces it too.
	/// </summary>
	PixImage image;
	PixGame pixGame;
	
	Camera screenClearCamera;
	Camera uiCamera;
	
	#region Proxies for Unity-specific configuration

	/// <summary>
	/// Screen size seen by the previous Update; zero until the first Update, which keeps the first
	/// frame from counting as a resize.
	/// </summary>
	int lastScreenWidth;
	int lastScreenHeight;

	public Matrix CameraTransform { get; set; }
	
	public PixGame PixGame
	{
		get
		{
			return pixGame;
		}
	}
	
	public bool IsTrialMode { get; set; }
	
	public float MasterVolume
	{
		get { return AudioListener.volume; }
		set { AudioListener.volume = value; }
	}

	public int ScreenPPI
	{
		// Unity's Screen.dpi is a float and can be 0 when the device does not report it; the cast
		// truncates, so 326.4 becomes 326.
		get { return (int)Screen.dpi; }
	}

	public int ScreenWidth
	{
		get { return Screen.width; }
	}

	public int ScreenHeight
	{
		get { return Screen.height; }
	}

	/// <summary>
	/// Exit only sets this; the next Update turns it into quit, so the current frame finishes
	/// first.
	/// </summary>
	bool doExit = false;
	/// <summary>
	/// Once set, Update returns at once and OnApplicationQuit skips its own Exiting call, so
	/// Exiting runs once.
	/// </summary>
	bool quit = false;
	/// <summary>
	/// While positive, Update counts it down by frame time and skips the game update and drawing.
	/// </summary>
	float hibernateSeconds = 0.0f;
	TouchScreenKeyboard keyboard;
	KeyboardInputCallback keyboardCallback;
	object keyboardUserData;
	Matrix spriteTransform = Matrix.Identity;
	#endregion

	public UnityHost()
	{
	}
	
	#region PixGameHost functions
	public virtual void StartGame(PixGame game)
	{
		pixGame = game;
				
		if ((Application.platform == RuntimePlatform.WindowsWebPlayer) ||
		(Application.platform == RuntimePlatform.OSXWebPlayer) ||
		(Application.platform == RuntimePlatform.OSXPlayer) ||
		(Application.platform == RuntimePlatform.WindowsPlayer)) {
			QualitySettings.vSyncCount = 1;
		}
		
		// We want to make a camera that just blits the screen color
		// instead of glClear.  Otherwise the glClear seems to override any draw call.
		GameObject screenClearGO = new GameObject();
		screenClearGO.AddComponent<Camera>();
		screenClearCamera = screenClearGO.GetComponent<Camera>();
		screenClearCamera.orthographic = true;
		// Depth -2 renders this camera before the others, and cullingMask 0 means it draws no
		// objects, so it only fills the screen with its background color, which Update overwrites
		// every frame.
		screenClearCamera.depth = -2f;
		screenClearCamera.cullingMask = 0;
		screenClearCamera.backgroundColor = new Color(0,1,0,1);
		
		GameObject uiCameraGO = new GameObject();
		uiCameraGO.AddComponent<Camera>();
		uiCamera = uiCameraGO.GetComponent<Camera>();
		// Clearing only depth keeps the color laid down by the clear camera; 512 is 1 << 9, so
		// this camera renders only layer 9.
		uiCamera.clearFlags = CameraClearFlags.Depth;
		uiCamera.orthographic = true;
		uiCamera.cullingMask = 512;
		
		Camera.main.clearFlags = CameraClearFlags.Depth;
		
		// Force an update
		UpdateSpriteTransform();
		
		// The cameras must exist before UpdateSpriteTransform reads uiCamera; only then does the
		// game get this host, followed by Initialize and LoadContent.
		pixGame.SetGameHost(this);
		pixGame.Initialize();
		pixGame.LoadContent();
	}
	
	// Since the coordinate space for d3d is offset by half a pixel,
	// all of our textures are offset by this half pixel to line up
	// correctly.  But when rendering geometry we can't offset the x
	// and y, so we use the view matrix to fix ourselves up.
	public void UpdateSpriteTransform()
	{
		// Applied only on Direct3D 9 or the Emulated vendor; at ScreenScale 3 it is -0.5/3 ≈
		// -0.167, and subtracting it moves both cameras up and right by that amount.
		float pixAdjust = 0.0f;
		if (SystemInfo.graphicsDeviceVersion.ToLower().StartsWith("direct3d 9") || (SystemInfo.graphicsDeviceVendor == "Emulated"))
		{
			pixAdjust = -0.5f / PixGameBase.ScreenScale;
		}
		
		// Orthographic size is half the visible height in world units: a 1080-pixel screen at
		// ScreenScale 3 gives 180, so 360 game units fill the height; the camera sits at the game
		// screen's centre, at z -1, looking toward +z with +y up.
		Camera.main.orthographicSize = Screen.height/(2.0f*PixGameBase.ScreenScale);
		Camera.main.transform.position = new Vector3(pixGame.ScreenWidth/2 -pixAdjust, pixGame.ScreenHeight/2 -pixAdjust, -1);
		Camera.main.transform.LookAt(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 1), new Vector3(0,1,0));
		
		// The UI camera gets the same size and position, so both map game coordinates to the same
		// pixels.
		uiCamera.orthographicSize = Screen.height/(2.0f*PixGameBase.ScreenScale);
		uiCamera.transform.position = new Vector3(pixGame.ScreenWidth/2 -pixAdjust, pixGame.ScreenHeight/2 -pixAdjust, -1);
		uiCamera.transform.LookAt(new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y, 1), new Vector3(0,1,0));
	}
	
	protected void SetScreenScale(int maxHeight, out int newWidth, out int newHeight)
	{
		SetScreenScale(maxHeight, 1, out newWidth, out newHeight);
	}
	
	/// <summary>
	/// Raises the scale by scaleFactor until the truncated height fits maxHeight, then stores it
	/// globally; for 1920x1080, maxHeight 400 and step 1: scale 1 gives 1080, scale 2 gives 540,
	/// scale 3 gives 640x360, which fits, so ScreenScale becomes 3.
	/// </summary>
	protected void SetScreenScale(int maxHeight, float scaleFactor, out int newWidth, out int newHeight)
	{
		float newScreenScale = 1f;
		do
		{
			newWidth = (int)(Screen.width/newScreenScale);
			newHeight = (int)(Screen.height/newScreenScale);
			if(newHeight > maxHeight)
			{
				newScreenScale += scaleFactor;
			}
			else
			{
				break;
			}
		}
		while(true);
		PixGameBase.ScreenScale = newScreenScale;
	}
	
	public void ResizeScreen(int newWidth, int newHeight)
	{
		// Cameras are recomputed from Screen.height and the game's screen size, not from the
		// arguments.
		UpdateSpriteTransform();
	}
	
	// Don't think we need this, Unity figures it out pretty accurately
	public void Run()
	{
	}
	
	public void Exit()
	{
		doExit = true;
	}
	
	public void OpenURL(string url)
	{
		if ((Application.platform == RuntimePlatform.WindowsWebPlayer) ||
		    (Application.platform == RuntimePlatform.OSXWebPlayer))
		{
			// Backslashes are doubled before single quotes are escaped, so the url stays inside
			// the single-quoted script string (a'b becomes a\'b); the reverse order would double
			// the backslashes added for quotes. A null url becomes empty here.
			string safeUrl = (url ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
			Application.ExternalEval("window.open('" + safeUrl + "','Open URL')");
		}
		else
		{
			Application.OpenURL(url);
		}
	}

	public void Suspend()
	{
		// Only the Nook store type acts on suspend.
		if (AppStore.StoreType == EAppStore.Nook)
		{
			NookSuspend();
		}
	}

	private void NookSuspend()
	{
		// A MAIN action with HOME category, started from Unity's current activity, brings up the
		// Android home screen and leaves the game in the background.
		AndroidJavaObject setupIntent = new AndroidJavaObject("android.content.Intent");
		setupIntent.Call<AndroidJavaObject>("setAction","android.intent.action.MAIN");
		setupIntent.Call<AndroidJavaObject>("addCategory","android.intent.category.HOME");
		
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("startActivity", setupIntent);
	}
	
	public void RateGame()
	{
		ShowGamePage(AppStore.AppID);
	}
	
	public void ShowGamePage(string appID)
	{
		// Each store type gets its own store link scheme; types without a case do nothing.
		switch(AppStore.StoreType)
		{
		case EAppStore.GooglePlay: // Google Play
			OpenURL("market://details?id=" + appID);
			break;
		case EAppStore.Amazon:
		case EAppStore.AmazonBox: // Amazon Store
			OpenURL("amzn://apps/android?p=" + appID);
			break;
		case EAppStore.IOS: // IOS
			OpenURL("itms-apps://itunes.apple.com/app/id" + appID);
			break;
		case EAppStore.Mac: // MAC
			OpenURL("macappstore://itunes.apple.com/app/id" + appID);
			break;
		case EAppStore.Nook:
			NookShopIntent(appID);
			break;
		}
	}
	
	private void NookShopIntent(string appID)
	{
		AndroidJavaObject setupIntent = new AndroidJavaObject("android.content.Intent");
		
		setupIntent.Call<AndroidJavaObject>("setAction", "com.bn.sdk.shop.details");
		// The app ID is passed as the product_details_ean extra of a shop-details intent.
		setupIntent.Call<AndroidJavaObject>("putExtra", "product_details_ean", appID);

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("startActivity", setupIntent);
	}
	
	public void ShowCompanyInStore()
	{
		switch(AppStore.StoreType)
		{
		case EAppStore.GooglePlay: // Google Play
			OpenURL("market://search?q=pub:Brarafen+Software");
			break;
		case EAppStore.Amazon:
		case EAppStore.AmazonBox: // Amazon Store
			OpenURL("amzn://apps/android?p=" + AppStore.AppID + "&showAll=1");
			break;
		case EAppStore.IOS: // IOS
			OpenURL("itms-apps://itunes.com/apps/brarafensoftware");
			break;
		case EAppStore.Mac: // MAC
			OpenURL("http://appstore.com/mac/brarafensoftware");
			break;
		// Store types without their own case fall back to the game's website.
		default:
			pixGame.ShowWebsite();
			break;
		}
	}
	
	public void PurchaseGame()
	{
		// Buys in-app when a purchase interface is registered; otherwise opens the store page of
		// the upsell app.
		if (AppStore.InAppPurchase != null)
		{
			AppStore.InAppPurchase.Purchase();
		}
		else
		{
			ShowGamePage(AppStore.UpsellAppID);
		}
	}
	
	public void GetKeyboardInput(string title, string description, string defaultText, KeyboardInputCallback callback, object userData)
	{
		// Update hands the keyboard's text to the callback once the user is done.
		keyboard = TouchScreenKeyboard.Open(defaultText);
		// A new request replaces any pending keyboard, so only the latest callback and user data
		// are kept.
		keyboardCallback = callback;
		keyboardUserData = userData;
	}

	public Stream OpenContentStream(string path)
	{
		// Resources paths use forward slashes and no extension, so Content\level.bytes loads as
		// Content/level.
		TextAsset ta = Resources.Load(path.Replace("\\", "/").Replace(".bytes","")) as TextAsset;
		return new MemoryStream(ta.bytes);
	}
	
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetBytes(pXmlString);
	}
	#endregion
	
	#region PixGraphicsHost functions
	
	public PixImage LoadImage(string imageName, string imagePath)
	{
		// Only the path takes part in the lookup, with backslashes turned into forward slashes.
		image = new PixImage(Resources.Load(imagePath.Replace("\\", "/")) as Texture2D);
		return image;
	}
	
	public PixFont LoadFont(string name, string fontPath)
	{
		return new PixFont(LoadImage(name, fontPath));
	}
	
	public PixSound LoadSound(string name, string soundPath)
	{
		AudioClip clip = Resources.Load(soundPath.Replace("\\", "/")) as AudioClip;
		return new PixSound(name, new SoundEffect(clip));
	}
	
	public void ClearDepth()
	{
		// Unimplemented
	}
	
	public void ClearScreen(PixColor color)
	{
		// Unimplemented.  We use the screen clear camera to do this for us.
	}
	
	/// <summary>
	/// Normalized viewport rect, full screen by default; Update applies it and then resets it each
	/// frame.
	/// </summary>
	Rect scissorRect = new Rect(0,0,1,1);
	
	public void SetScissorRectangle(Rectangle scissor)
	{
		// Turns a top-left-origin pixel rect into a bottom-left-origin normalized one; on a
		// 640x360 game screen, X 64, Y 36, W 320, H 180 gives x 0.1, y (360-216)/360 = 0.4, width
		// 0.5, height 0.5. Only the last call before Update applies it counts.
		scissorRect = new Rect(scissor.X/(float)pixGame.ScreenWidth, (pixGame.ScreenHeight-(scissor.Y+scissor.Height))/(float)pixGame.ScreenHeight,
			scissor.Width/(float)pixGame.ScreenWidth, scissor.Height/(float)pixGame.ScreenHeight);
	}
	
	public void ClearScissorRectangle()
	{
	}
	
	private void SetScissor(Camera cam)
	{
		// Parts past the left or bottom edge are cut off, and width and height are then capped to
		// stay inside 0..1; x -0.2 with width 0.5 becomes x 0, width 0.3.
		if (scissorRect.x < 0)
		{
			scissorRect.width += scissorRect.x;
			scissorRect.x = 0;
		}
		
		if (scissorRect.y < 0)
		{
			scissorRect.height += scissorRect.y;
			scissorRect.y = 0;
		}
		scissorRect.width = Mathf.Min(1-scissorRect.x, scissorRect.width);
		scissorRect.height = Mathf.Min (1-scissorRect.y, scissorRect.height);
		// The full-screen projection is rebuilt first, so the base matrix never carries last
		// frame's customized projection.
		cam.rect = new Rect(0,0,1,1);
		cam.ResetProjectionMatrix();
		Matrix4x4 original = cam.projectionMatrix;
		
		cam.rect = scissorRect;
		// Shrinking cam.rect alone would squeeze the whole view into it; scaling by 1/width and
		// shifting keeps the scissored region in place. With x 0.1 and width 0.5, clip x -0.8 maps
		// to 2*(-0.8)+1-0.4 = -1 and 0.2 maps to 1, the viewport edges.
		Matrix4x4 mat = Matrix4x4.TRS(new Vector3(((1.0f/scissorRect.width)-1.0f), ((1.0f/scissorRect.height)-1.0f), 0), Quaternion.identity, new Vector3((1.0f/scissorRect.width), (1.0f/scissorRect.height), 1));
		Matrix4x4 mat2 = Matrix4x4.TRS(new Vector3(-scissorRect.x*2.0f/scissorRect.width, -scissorRect.y*2.0f/scissorRect.height, 0), Quaternion.identity, Vector3.one);
		cam.projectionMatrix = mat2*mat*original;
	}

	public void BeginDrawImages(bool depthEnabled)
	{
		SpriteBatch.DepthEnabled = depthEnabled;
	}

	public void EndDrawImages()
	{
	}
	
	public void DrawImage(PixImage image, float x, float y, float depth, PixColor color)
	{
		// Positions are cast to int, truncating toward zero, so 10.7 draws at 10 and -0.5 at 0.
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int)x, (int)y, depth, color, 1f);
	}

	public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int)x, (int)y, depth, color, scale);
	}

	public void DrawImage(PixImage image, float depth, ref Rectangle destRect, PixColor color)
	{
		// The source starts at the image's top-left and matches the destination's width and
		// height.
		Rectangle sourceRect = new Rectangle(0, 0, destRect.Width, destRect.Height);
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, destRect.X, destRect.Y, ref sourceRect, depth, color, 1f);
	}

	public void DrawImage(PixImage image, float depth, ref Rectangle destRect, PixColor color, float scale)
	{
		Rectangle sourceRect = new Rectangle(0, 0, destRect.Width, destRect.Height);
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, destRect.X, destRect.Y, ref sourceRect, depth, color, scale);
	}

	public void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, ref destRect, ref srcRect, depth, color, 1f);
	}

	public void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, ref destRect, ref srcRect, depth, color, scale);
	}
	
	public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int)x, (int)y, ref srcRect, depth, color, 1f);
	}

	int mod(int x, int m)
	{
		return ( x%m + m )%m;
	}
	
	public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int)x, (int)y, ref srcRect, depth, color, scale);
	}

	public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float rotation, Vector2 origin, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int)x, (int)y, depth, color, rotation, origin, scale);
	}

	public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float rotation, Vector2 origin, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int)x, (int)y, ref srcRect, depth, color, rotation, origin, scale);
	}

	public void DrawText(StringBuilder stringBuilder, PixFont font, float x, float y, float depth, PixColor color, float scale)
	{
		// Drawing is left to the font, with the position truncated to int like the image draws.
		font.DrawString(stringBuilder, (int)x, (int)y, depth, color, scale);
	}
	#endregion
	
	#region PixModelHost functions

	public void BeginDrawModels()
	{
	}
	
	public void EndDrawModels()
	{
	}
	#endregion

	void Update()
	{
		if (quit)
		{
			return;
		}
		// The game's 0-255 channels become Unity's 0-1 range, so 255 becomes 1.0.
		screenClearCamera.backgroundColor = new Color(pixGame.BackgroundColor.R/255.0f, pixGame.BackgroundColor.G/255.0f, pixGame.BackgroundColor.B/255.0f, pixGame.BackgroundColor.A/255.0f);
		
		// Update the window size
		if (lastScreenWidth != 0)
		{
			// Drag to resize
			if ((Screen.width != lastScreenWidth) || (Screen.height != lastScreenHeight))
			{
				// Skipped on the first frame, since lastScreenWidth starts at 0.
				pixGame.ResizeScreen(Screen.width, Screen.height, false);
			}
		}

		// Recorded even while hibernating, so a resize during hibernation is reported only once.
		lastScreenWidth = Screen.width;
		lastScreenHeight = Screen.height;
		
		if (hibernateSeconds > 0)
		{
			hibernateSeconds -= Time.deltaTime;
			return;
		}
		
		// Runs before the game updates and draws, paired with UpdateAll at the end of the frame.
		SpriteBatch.ResetAll();
		
		if (doExit)
		{
			// quit is set before Exiting so OnApplicationQuit does not call Exiting again.
			quit = true;
			pixGame.Exiting();
			Application.Quit();
			return;
		}
		
		if (AppStore.InAppPurchase != null)
		{
			AppStore.InAppPurchase.Update(Time.deltaTime);
		}
		
		if ((keyboard != null) && keyboard.done)
		{
			// Fires once, on the first frame the keyboard reports done; clearing the keyboard
			// stops it firing again.
			keyboardCallback(keyboard.text, keyboardUserData);
			keyboard = null;
		}
		
		pixGame.UpdateInternal(Time.deltaTime);
		
		pixGame.Draw();
		
		SpriteBatch.UpdateAll();

		// The scissor chosen during Draw is applied after UpdateAll, then reset so it does not
		// carry into the next frame.
		SetScissor(Camera.main);
		scissorRect = new Rect(0,0,1,1);
	}
	
	void OnApplicationQuit()
	{
		if (!quit)
		{
			pixGame.Exiting();
		}
	}
	
	void OnApplicationPause()
	{
		// Pause events can arrive before StartGame has set the game.
		if (pixGame != null)
		{
			pixGame.LostControl();
		}
	}
	
	void OnApplicationFocus(bool focus)
	{
		// Only gaining focus is forwarded, and only once a game exists.
		if (focus)
		{
			if (pixGame != null)
			{
				pixGame.RegainedControl();
			}
		}
	}
}

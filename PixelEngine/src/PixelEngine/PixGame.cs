namespace PixelEngine
{
	public class PixGameBase
	{
		/// <summary>
		/// Screen pixels per game pixel; 1 until the host sets it.
		/// </summary>
		public static float ScreenScale = 1f;
	}

	/// <summary>
	/// A game run by a UnityHost. ScreenWidth and ScreenHeight are in game pixels and are read by
	/// StartGame before SetGameHost runs.
	/// </summary>
	public class PixGame : PixGameBase
	{
		bool hasControl = true;

		public int ScreenWidth { get; private set; }
		public int ScreenHeight { get; private set; }
		public PixColor BackgroundColor { get; set; }
		public string WebsiteURL { get; set; }

		protected UnityHost GameHost { get; private set; }

		public PixGame(int screenWidth, int screenHeight)
		{
			ScreenWidth = screenWidth;
			ScreenHeight = screenHeight;
		}

		public void SetGameHost(UnityHost host)
		{
			GameHost = host;
		}

		public virtual void Initialize()
		{
		}

		public virtual void LoadContent()
		{
		}

		public virtual void Update(float secondsElapsed)
		{
		}

		public virtual void Draw()
		{
		}

		public virtual void Exiting()
		{
		}

		/// <summary>
		/// Runs Update, except while control is lost.
		/// </summary>
		public void UpdateInternal(float secondsElapsed)
		{
			if (hasControl)
			{
				Update(secondsElapsed);
			}
		}

		public void LostControl()
		{
			hasControl = false;
		}

		public void RegainedControl()
		{
			hasControl = true;
		}

		/// <summary>
		/// Takes the new size in screen pixels and hands it to the host in game pixels.
		/// </summary>
		public void ResizeScreen(int screenWidth, int screenHeight, bool fullScreen)
		{
			ScreenWidth = (int)(screenWidth / ScreenScale);
			ScreenHeight = (int)(screenHeight / ScreenScale);
			GameHost.ResizeScreen(ScreenWidth, ScreenHeight);
		}

		public void ShowWebsite()
		{
			GameHost.OpenURL(WebsiteURL);
		}
	}
}

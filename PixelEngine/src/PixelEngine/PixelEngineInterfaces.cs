namespace PixelEngine
{
	/// <summary>
	/// Receives the entered text together with the caller's userData unchanged.
	/// </summary>
	public delegate void KeyboardInputCallback(string input, object userData);

	public interface IPixAchievementInterface
	{
		void AwardAchievement(string achievementID);
	}

	public interface IAdInterface
	{
		void CreateBanner(string localName, string adID, EAdPosition adPosition);
		void ShowBanner(string localName);
		void HideBanner(string localName);
	}

	/// <summary>
	/// Sells the full version inside the game; the game hands one to AppStore.InAppPurchase, and
	/// the host ticks it every frame.
	/// </summary>
	public interface IInAppPurchaseInterface
	{
		void Purchase();
		void Update(float secondsElapsed);
	}
}

namespace PixelEngine
{
	public enum EAppStore
	{
		GooglePlay,
		Amazon,
		AmazonBox,
		IOS,
		Mac,
		Nook
	}

	/// <summary>
	/// The store the game is built for, its IDs there, and the in-app purchase handler the game hands
	/// in, if any.
	/// </summary>
	public static class AppStore
	{
		public static EAppStore StoreType { get; set; }
		public static string AppID { get; set; }
		public static string UpsellAppID { get; set; }
		public static IInAppPurchaseInterface InAppPurchase { get; set; }
	}
}

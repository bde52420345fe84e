using PixelEngine;

namespace KungFuFight
{
	/// <summary>
	/// The component Unity's scene holds: it starts the game at the smallest scale whose game height
	/// fits in MaxGameHeight.
	/// </summary>
	public class KFFUnityHost : UnityHost
	{
		const int MaxGameHeight = 400;

		void Start()
		{
			int width;
			int height;
			SetScreenScale(MaxGameHeight, out width, out height);
			StartGame(new PixGame(width, height));
		}
	}
}

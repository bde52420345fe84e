namespace PixelEngine
{
	public class PixInputManager
	{
	}
}

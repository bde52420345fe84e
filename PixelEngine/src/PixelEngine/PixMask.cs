namespace PixelEngine
{
	public class PixMask
	{
	}
}

namespace PixelEngine
{
	public class ScriptedSequence
	{
	}
}

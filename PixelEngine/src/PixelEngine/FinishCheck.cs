/*
 * Delegate that decides from a scripted sequence whether it has finished.
 */
namespace PixelEngine
{
	public delegate bool FinishCheck(ScriptedSequence sequence);
}

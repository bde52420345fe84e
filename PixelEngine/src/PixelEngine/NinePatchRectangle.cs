/*
 * Small shared engine types: a source-and-destination rectangle pair for nine-patch drawing, enums
 * for ad placement, credit fade phases, horizontal and vertical alignment, gamepad side, touch
 * phase, easing curve and easing function, and interfaces for input axes and for objects that
 * update, draw or initialize.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	internal struct NinePatchRectangle
	{
		public Rectangle Source;
		public Rectangle Destination;
	}

	public enum EAdPosition
	{
		Top,
		Bottom
	}

	internal enum ECreditFadeState
	{
		In,
		Show,
		Out,
		Between
	}

	public enum EHorizontalAlignment
	{
		Left,
		Right,
		Center,
		Stretch,
		Absolute
	}

	public enum EVerticalAlignment
	{
		Top,
		Bottom,
		Center,
		Stretch,
		Absolute
	}

	public enum EGamePad : int
	{
		Left = 0,
		Right = 1,
	}

	public interface IInputAxis
	{
		float GetValue(PixInputManager inputManager);
	}

	public enum EPixTouchState
	{
		Pressed,
		Moved,
		Held,
		Released,
		Invalid
	}

	public enum EasingType
	{
		None,
		EaseInOut,
		EaseIn,
		EaseOut
	}

	public enum EasingFunction
	{
		Step,
		Linear,
		Sine,
		Quadratic,
		Cubic,
		Quartic,
		Quintic
	}

	public interface IUpdateable
	{
		void Update(float secondsElapsed);
	}

	public interface IDrawable
	{
		void Draw();
	}

	public interface IInitializable
	{
		void Initialize();
	}
}

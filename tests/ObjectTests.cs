using KungFuFight;
using Microsoft.Xna.Framework;
using PixelEngine;
using Xunit;

public class ObjectTests
{
	class Box : PixCollidableObject
	{
		public Box(float boxWidth, float boxHeight)
		{
			width = boxWidth;
			height = boxHeight;
		}
	}

	[Fact]
	public void CollidableObjectsArePlacedAndMeasuredByTheirCentres()
	{
		Box box = new Box(10.9f, 6f) { X = -0.5f, Y = 4f };
		Assert.Equal(new Rectangle(0, 4, 10, 6), box.BoundingBox);

		box.MidPoint = new Vector2(50, 20);
		Assert.Equal(44.55f, box.X, 4);
		Assert.Equal(17f, box.Y);
		Box other = new Box(2f, 2f) { MidPoint = new Vector2(53, 24) };
		Assert.Equal(5f, box.GetDistance(other), 4);
		Assert.Equal(5f, box.GetDistance(47, 16), 4);
	}

	[Fact]
	public void KFFPoolsRegisterOnceAndAreFreedTogether()
	{
		KFFPoolList.Pools.Clear();
		KFFPool<PixObject> fighters = new KFFPool<PixObject>(2);
		KFFPool<PixObject> sparks = new KFFPool<PixObject>(1);
		Assert.Equal(new IPixObjectPool[] { fighters, sparks }, KFFPoolList.Pools);

		PixObject fighter = fighters.GetObject();
		Assert.NotSame(fighter, fighters.GetObject());
		Assert.Null(fighters.GetObject());
		PixObject spark = sparks.GetObject();
		Assert.Null(sparks.GetObject());

		KFFPoolList.ResetAll();
		Assert.Same(fighter, fighters.GetObject());
		Assert.Same(spark, sparks.GetObject());
	}
}

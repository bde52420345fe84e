using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using PixelEngine;
using UnityEngine;
using Xunit;
using Color = UnityEngine.Color;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector3 = UnityEngine.Vector3;

public class DrawingTests
{
	static readonly PixColor Red = new PixColor { R = 255, G = 0, B = 51, A = 255 };

	/// <summary>
	/// The world corners, then the texture coordinates, of a batch's quads after the frame.
	/// </summary>
	static string Quads(PixImage image, float depth)
	{
		Mesh mesh = SpriteBatch.GetSpriteBatch(image, depth).Mesh;
		return string.Join(" ", mesh.vertices.Select(v => FormattableString.Invariant($"{v.x:0.####},{v.y:0.####}")))
			+ " | " + string.Join(" ", mesh.uv.Select(t => FormattableString.Invariant($"{t.x:0.####},{t.y:0.####}")));
	}

	[Fact]
	public void DrawImageOfEachFormAddsItsQuadForOneFrame()
	{
		PixImage image = new PixImage(new Texture2D(32, 16));
		Rectangle source = new Rectangle(8, 4, 8, 4);
		Rectangle small = new Rectangle(10, 20, 8, 4);
		Rectangle large = new Rectangle(10, 20, 16, 8);
		string whole = " | 0,1 1,1 1,0 0,0";
		string corner = " | 0,1 0.25,1 0.25,0.75 0,0.75";
		string part = " | 0.25,0.75 0.5,0.75 0.5,0.5 0.25,0.5";
		// The screen is 240 game pixels high, so game y 20 is world y 220.
		(Action<UnityHost, float>, string)[] draws =
		{
			((host, depth) => host.DrawImage(image, 10, 20, depth, Red), "10,220 42,220 42,204 10,204" + whole),
			((host, depth) => host.DrawImage(image, 10, 20, depth, Red, 2f), "10,220 74,220 74,188 10,188" + whole),
			((host, depth) => host.DrawImage(image, depth, ref small, Red), "10,220 18,220 18,216 10,216" + corner),
			((host, depth) => host.DrawImage(image, depth, ref small, Red, 2f), "10,220 26,220 26,212 10,212" + corner),
			((host, depth) => host.DrawImage(image, depth, ref source, ref large, Red), "10,220 26,220 26,212 10,212" + part),
			((host, depth) => host.DrawImage(image, depth, ref source, ref large, Red, 2f), "10,220 42,220 42,204 10,204" + part),
			((host, depth) => host.DrawImage(image, 10, 20, depth, ref source, Red), "10,220 18,220 18,216 10,216" + part),
			((host, depth) => host.DrawImage(image, 10, 20, depth, ref source, Red, 2f), "10,220 26,220 26,212 10,212" + part),
			((host, depth) => host.DrawImage(image, 10, 20, depth, Red, MathF.PI / 2, Vector2.Zero, 2f), "10,220 10,156 -22,156 -22,220" + whole),
			((host, depth) => host.DrawImage(image, 10, 20, depth, ref source, Red, MathF.PI, new Vector2(4, 2), 2f), "18,216 2,216 2,224 18,224" + part)
		};
		RecordingGame game = new RecordingGame(320, 240);
		game.Drawing = host =>
		{
			for (int i = 0; i < draws.Length; i++)
			{
				draws[i].Item1(host, i);
			}
		};
		UnityHost host = Scene.Start(game);

		host.SendMessage("Update");
		for (int i = 0; i < draws.Length; i++)
		{
			Assert.Equal(draws[i].Item2, Quads(image, i));
		}
		Mesh mesh = SpriteBatch.GetSpriteBatch(image, 0).Mesh;
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
		Assert.All(mesh.colors, color => Assert.Equal(new Color(1f, 0f, 0.2f, 1f), color));

		game.Drawing = null;
		host.SendMessage("Update");
		Assert.Empty(mesh.vertices);
	}

	[Fact]
	public void DrawTextDrawsEachCharacterFromTheLoadedFontRowByRow()
	{
		Scene.InNewWorkingDirectory();
		// A PNG's signature and header: a 160 by 60 font of 10 by 10 cells.
		byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 160, 0, 0, 0, 60 };
		Directory.CreateDirectory("Resources/fonts");
		File.WriteAllBytes("Resources/fonts/small.png", png);
		RecordingGame game = new RecordingGame(320, 240);
		UnityHost host = Scene.Start(game);
		PixFont font = host.LoadFont("small", "fonts\\small");
		game.Drawing = gameHost => gameHost.DrawText(new StringBuilder("AB\n~"), font, 5, 6, 0, Red, 2f);

		host.SendMessage("Update");

		Assert.Equal("5,234 25,234 25,214 5,214 25,234 45,234 45,214 25,214 5,214 25,214 25,194 5,194"
			+ " | 0.0625,0.6667 0.125,0.6667 0.125,0.5 0.0625,0.5 0.125,0.6667 0.1875,0.6667 0.1875,0.5 0.125,0.5"
			+ " 0.875,0.1667 0.9375,0.1667 0.9375,0 0.875,0", Quads(Scene.Field<PixImage>(host, "image"), 0));
	}

	[Fact]
	public void AScissorHalfOffTheScreenIsClampedAndCropsTheView()
	{
		RecordingGame game = new RecordingGame(320, 240);
		game.Drawing = gameHost => gameHost.SetScissorRectangle(new Rectangle(-40, 60, 120, 80));
		UnityHost host = Scene.Start(game);

		host.SendMessage("Update");

		Assert.Equal(new Rect(0, 100 / 240f, 0.25f, 80 / 240f), Camera.main.rect);
		// The rectangle's visible corners, game pixels (0, 140) and (80, 60), are world (0, 100) and
		// (80, 180), and land on the corners of the viewport.
		Matrix4x4 projection = Camera.main.projectionMatrix;
		Vector3 camera = Camera.main.transform.position;
		foreach ((float x, float y, float expected) in new[] { (0f, 100f, -1f), (80f, 180f, 1f) })
		{
			Assert.Equal(expected, projection[0, 0] * (x - camera.x) + projection[0, 3], 4);
			Assert.Equal(expected, projection[1, 1] * (y - camera.y) + projection[1, 3], 4);
		}
	}
}

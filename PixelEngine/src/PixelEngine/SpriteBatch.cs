using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using UnityEngine;
using Color = UnityEngine.Color;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace PixelEngine
{
	/// <summary>
	/// Collects a frame's quads of one image at one depth and hands them to its Unity Mesh. Quads are
	/// placed in game pixels, x right and y down from the top, where the main camera shows them.
	/// </summary>
	public class SpriteBatch
	{
		static readonly Dictionary<(PixImage, float), SpriteBatch> batches = new Dictionary<(PixImage, float), SpriteBatch>();
		// The two triangles of a quad, by corner.
		static readonly int[] quadTriangles = { 0, 1, 2, 0, 2, 3 };

		readonly List<Vector3> vertices = new List<Vector3>();
		readonly List<UnityEngine.Vector2> uv = new List<UnityEngine.Vector2>();
		readonly List<Color> colors = new List<Color>();

		public static bool DepthEnabled { get; set; }

		public Mesh Mesh { get; private set; } = new Mesh();

		public static SpriteBatch GetSpriteBatch(PixImage image, float depth)
		{
			SpriteBatch batch;
			if (!batches.TryGetValue((image, depth), out batch))
			{
				batch = new SpriteBatch();
				batches.Add((image, depth), batch);
			}
			return batch;
		}

		public static void ResetAll()
		{
			foreach (SpriteBatch batch in batches.Values)
			{
				batch.vertices.Clear();
				batch.uv.Clear();
				batch.colors.Clear();
			}
		}

		public static void UpdateAll()
		{
			foreach (SpriteBatch batch in batches.Values)
			{
				int[] triangles = new int[batch.vertices.Count / 4 * quadTriangles.Length];
				for (int quad = 0; quad < batch.vertices.Count / 4; quad++)
				{
					for (int i = 0; i < quadTriangles.Length; i++)
					{
						triangles[quad * quadTriangles.Length + i] = quad * 4 + quadTriangles[i];
					}
				}
				batch.Mesh.vertices = batch.vertices.ToArray();
				batch.Mesh.uv = batch.uv.ToArray();
				batch.Mesh.colors = batch.colors.ToArray();
				batch.Mesh.triangles = triangles;
			}
		}

		public void Draw(PixImage image, float x, float y, float depth, PixColor color, float scale)
		{
			Draw(image, x, y, depth, color, 0f, Vector2.Zero, scale);
		}

		public void Draw(PixImage image, float x, float y, float depth, PixColor color, float rotation, Vector2 origin, float scale)
		{
			Rectangle source = new Rectangle(0, 0, image.Width, image.Height);
			Draw(image, x, y, ref source, depth, color, rotation, origin, scale);
		}

		public void Draw(PixImage image, float x, float y, ref Rectangle source, float depth, PixColor color, float scale)
		{
			Draw(image, x, y, ref source, depth, color, 0f, Vector2.Zero, scale);
		}

		public void Draw(PixImage image, float x, float y, ref Rectangle source, float depth, PixColor color, float rotation, Vector2 origin, float scale)
		{
			AddQuad(image, x, y, source.Width, source.Height, source, depth, color, rotation, origin, scale);
		}

		public void Draw(PixImage image, ref Rectangle destination, ref Rectangle source, float depth, PixColor color, float scale)
		{
			AddQuad(image, destination.X, destination.Y, destination.Width, destination.Height, source, depth, color, 0f, Vector2.Zero, scale);
		}

		/// <summary>
		/// Adds the corners top-left, top-right, bottom-right, bottom-left of a width by height quad,
		/// scaled and rotated about origin, with origin placed at x, y.
		/// </summary>
		void AddQuad(PixImage image, float x, float y, float width, float height, Rectangle source, float depth, PixColor color, float rotation, Vector2 origin, float scale)
		{
			float cos = (float)Math.Cos(rotation);
			float sin = (float)Math.Sin(rotation);
			// The main camera shows game pixel y 0 at the top of its view, world y twice its size.
			float top = 2f * Camera.main.orthographicSize;
			float[] cornersX = { 0, width, width, 0 };
			float[] cornersY = { 0, 0, height, height };
			Color vertexColor = new Color(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
			for (int corner = 0; corner < 4; corner++)
			{
				float localX = (cornersX[corner] - origin.X) * scale;
				float localY = (cornersY[corner] - origin.Y) * scale;
				vertices.Add(new Vector3(x + localX * cos - localY * sin, top - (y + localX * sin + localY * cos), depth));
				colors.Add(vertexColor);
			}
			// Texture coordinates start at the image's bottom-left.
			float left = source.Left / (float)image.Width;
			float right = source.Right / (float)image.Width;
			float upper = 1f - source.Top / (float)image.Height;
			float lower = 1f - source.Bottom / (float)image.Height;
			uv.Add(new UnityEngine.Vector2(left, upper));
			uv.Add(new UnityEngine.Vector2(right, upper));
			uv.Add(new UnityEngine.Vector2(right, lower));
			uv.Add(new UnityEngine.Vector2(left, lower));
		}
	}
}

using System.Text;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace PixelEngine
{
	public struct PixColor
	{
		public byte R;
		public byte G;
		public byte B;
		public byte A;
	}

	public class PixImage
	{
		public Texture2D Texture { get; private set; }

		public int Width
		{
			get { return Texture.width; }
		}

		public int Height
		{
			get { return Texture.height; }
		}

		public PixImage(Texture2D texture)
		{
			Texture = texture;
		}
	}

	/// <summary>
	/// A bitmap font whose image holds the printable ASCII characters 32 to 127 as 16 columns and 6
	/// rows of equal cells.
	/// </summary>
	public class PixFont
	{
		const int Columns = 16;
		const int Rows = 6;
		const char FirstCharacter = ' ';

		readonly PixImage image;

		public PixFont(PixImage image)
		{
			this.image = image;
		}

		/// <summary>
		/// Draws one cell a character, advancing by the cell width times scale; a newline starts the
		/// next row of text at x.
		/// </summary>
		public void DrawString(StringBuilder text, int x, int y, float depth, PixColor color, float scale)
		{
			int cellWidth = image.Width / Columns;
			int cellHeight = image.Height / Rows;
			SpriteBatch batch = SpriteBatch.GetSpriteBatch(image, depth);
			float penX = x;
			float penY = y;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\n')
				{
					penX = x;
					penY += cellHeight * scale;
					continue;
				}
				int cell = text[i] - FirstCharacter;
				if ((cell >= 0) && (cell < Columns * Rows))
				{
					Rectangle source = new Rectangle(cell % Columns * cellWidth, cell / Columns * cellHeight, cellWidth, cellHeight);
					batch.Draw(image, penX, penY, ref source, depth, color, scale);
				}
				penX += cellWidth * scale;
			}
		}
	}
}

using System;

using System.Drawing;

namespace RENLAVIO
{
	public class BruteForce : IDCTMethod
	{
		double[] source;

		#region IDCTMethod Members

		/// <summary>
		/// Stores brightness scaled to 0..255 row-major, so pixel (col, row) lands at row * w +
		/// col.
		/// </summary>
		public void Preproc(int w, int h, Bitmap bmp)
		{
			// convert bmp to 2-D array
			source = new double[w * h];
			for (int row = 0; row < h; row++)
			{
				for (int col = 0; col < w; col++)
				{
					source[row * w + col] = bmp.GetPixel(col, row).GetBrightness() * 255;
				}
			}
		}

		/// <summary>
		/// Unnormalised DCT-II costing Width * Height squared cosine pairs; ret must already hold
		/// Width * Height entries.
		/// </summary>
		public void Exec(Bitmap bmp, ref double[] ret)
		{
			// perform dct
			for (int u = 0; u < bmp.Width; u++)
			{
				for (int v = 0; v < bmp.Height; v++)
				{
					double sum = 0;
					// perform operations in area defined by X and Y
					for (int x = 0; x < bmp.Width; x++)
					{
						for (int y = 0; y < bmp.Height; y++)
						{
							sum +=
								source[y * bmp.Width + x] *
								Math.Cos(Math.PI * u * (2 * x + 1) / (2 * bmp.Width)) *
								Math.Cos(Math.PI * v * (2 * y + 1) / (2 * bmp.Height));
						}
					}
					ret[v * bmp.Width + u] = sum;
				}
			}

			// that's it... dct is done
		}

		#endregion
	}
}

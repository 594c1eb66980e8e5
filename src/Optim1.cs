using System;

using System.Drawing;

namespace RENLAVIO
{
	public class Optim1: IDCTMethod
	{
		double[] source;

		#region IDCTMethod Members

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
		/// Must match BruteForce term by term; only where each cosine is computed changes.
		/// </summary>
		public void Exec(Bitmap bmp, ref double[] ret)
		{
			// perform dct
			for (int u = 0; u < bmp.Width; u++)
			{
				// optimization 1 --- loop invariant code motion
				double cosTerm1 = Math.PI / (2 * bmp.Width);
				// Width and Height do not change inside the loop, so these scales stay fixed for
				// every u.
				double cosTerm2 = Math.PI / (2 * bmp.Height);
				for (int v = 0; v < bmp.Height; v++)
				{
					double sum = 0;
					// perform operations in area defined by X and Y
					for (int x = 0; x < bmp.Width; x++)
					{
						// optimization 1 --- loop invariant code motion
						double cos1 = Math.Cos(cosTerm1 * u * (2 * x + 1));

						for (int y = 0; y < bmp.Height; y++)
						{
							// optimization 1 --- loop invariant code motion
							double cos2 = Math.Cos(cosTerm2 * v * (2 * y + 1));

							sum +=
								source[y * bmp.Width + x] *
								cos1 * cos2;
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

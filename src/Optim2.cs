using System;

using System.Drawing;


namespace RENLAVIO
{
	public class Optim2: IDCTMethod
	{
		double[] source;
		double[,] cosTable;
		double[,] cosTableV;

		#region IDCTMethod Members

		public void Preproc(int w, int h, Bitmap bmp)
		{
			// convert bmp to 2-D array
			source = new double[w * h];
			for (int row = 0; row < h; row++)
				for (int col = 0; col < w; col++)
					source[row * w + col] = bmp.GetPixel(col, row).GetBrightness() * 255;

			double cosTerm1 = Math.PI / (2 * w);
			double cosTerm2 = Math.PI / (2 * h);
			// Square tables sized to the larger side hold every frequency and sample index either
			// axis can ask for, e.g. 640x480 gives 640x640.
			int maxWH = w > h ? w : h;
			
			// create cos Table
			cosTable = new double[maxWH, maxWH];
			cosTableV = new double[maxWH, maxWH];
			for (int x = 0; x < maxWH; x++)
				for (int y = 0; y < maxWH; y++)
				{
					// Row is frequency and column is sample, so Exec reads [u, x] and [v, y]; the
					// V table uses the height scale.
					cosTable[x, y] = Math.Cos(cosTerm1 * x * (2 * y + 1));
					cosTableV[x, y] = Math.Cos(cosTerm2 * x * (2 * y + 1));
				}
		}

		/// <summary>
		/// Exec makes no cosine calls, but the tables from Preproc must be for this bitmap's size.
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
						// optimization 2 --- using cosTable
						double cos1 = cosTable[u, x];

						for (int y = 0; y < bmp.Height; y++)
						{
							// optimization 2 -- using cosTable
							double cos2 = cosTableV[v, y];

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

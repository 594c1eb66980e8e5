/*
 * Tests the program end to end by running its built assembly under mono as a separate process in a
 * fresh temporary folder. Each test writes a small bitmap, passes its path and a method number,
 * then checks the semicolon-separated line printed to standard output and the binary file of
 * doubles written to the working folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Xunit;

namespace RENLAVIO.Tests
{
	public class ProgramTests
	{
		// Runs the built bartipan.exe under mono in the given folder and returns what it printed.
		static string Run(string folder, params string[] args)
		{
			string exe = typeof(BruteForce).Assembly.Location;
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
			info.WorkingDirectory = folder;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using (Process process = Process.Start(info))
			{
				// Standard output is read to the end before waiting, so a child that fills the
				// pipe cannot block the test; every run, including the usage case, must exit with
				// code 0.
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				Assert.Equal(0, process.ExitCode);
				return output;
			}
		}

		static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			return folder;
		}

		// Writes a 5x3 black image with three lit pixels of different brightness to folder/path.
		static void WriteImage(string folder, string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, path)));
			using (Bitmap bmp = new Bitmap(5, 3, PixelFormat.Format24bppRgb))
			{
				bmp.SetPixel(1, 0, Color.FromArgb(200, 200, 200));
				bmp.SetPixel(4, 2, Color.FromArgb(100, 100, 100));
				bmp.SetPixel(2, 1, Color.FromArgb(255, 0, 0));
				bmp.Save(Path.Combine(folder, path), ImageFormat.Bmp);
			}
		}

		// The unnormalised DCT-II of the image above, summed over its lit pixels.
		static double Expected(int u, int v)
		{
			// Rows hold x, y and the expected brightness. For example, at u=0 and v=0 every cosine
			// is 1, so the sum is 200+100+127.5=427.5.
			double[,] lit = { { 1, 0, 200 }, { 4, 2, 100 }, { 2, 1, 127.5 } };
			double sum = 0;
			for (int i = 0; i < 3; i++)
				sum += lit[i, 2] * Math.Cos(Math.PI * u * (2 * lit[i, 0] + 1) / 10) * Math.Cos(Math.PI * v * (2 * lit[i, 1] + 1) / 6);
			return sum;
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		[InlineData(7)]
		public void TransformWritesCoefficientsAndReport(int method)
		{
			string folder = NewFolder();
			WriteImage(folder, "pics/img.bmp");
			string[] report = Run(folder, "pics/img.bmp", method.ToString()).Trim().Split(';');

			Assert.Equal(new[] { "bartipan.exe", "img", method.ToString() }, new[] { report[0], report[1], report[2] });
			// The fourth field only has to parse as a non-negative integer.
			Assert.True(long.Parse(report[3]) >= 0);
			// The output lands in the working folder, not beside the image, and is named from the
			// stem and the method.
			byte[] data = File.ReadAllBytes(Path.Combine(folder, "img_" + method + "_bartipan.bin"));
			Assert.Equal(5 * 3 * 8, data.Length);
			// Coefficients are stored row by row as 8-byte doubles, so (u,v) sits at offset
			// (v*5+u)*8.
			for (int v = 0; v < 3; v++)
				for (int u = 0; u < 5; u++)
					Assert.Equal(Expected(u, v), BitConverter.ToDouble(data, (v * 5 + u) * 8), 3);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void ImageWithoutExtensionUsesWholeNameAsStem()
		{
			string folder = NewFolder();
			// The dot in the folder name must not be taken as the start of an extension.
			WriteImage(folder, "pics.d/img");
			Assert.StartsWith("bartipan.exe;img;0;", Run(folder, "pics.d/img", "0"));
			Assert.True(File.Exists(Path.Combine(folder, "img_0_bartipan.bin")));
			Directory.Delete(folder, true);
		}

		[Theory]
		[InlineData("only_one")]
		[InlineData("img.bmp not_a_number")]
		public void WrongArgumentsPrintUsageAndWriteNothing(string arguments)
		{
			string folder = NewFolder();
			// Run joins its arguments with spaces, so the second case reaches the program as two
			// arguments.
			string output = Run(folder, arguments);
			Assert.Equal("Usage: bartipan.exe image_name method_num\nSupported methods: 0 (brute-force) 1 (optim1) 2 (optim2)\n", output.Replace("\r", ""));
			Assert.Empty(Directory.GetFiles(folder));
			Directory.Delete(folder, true);
		}
	}
}

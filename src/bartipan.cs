/*****************************************************************************************
 * Aim: To compute the 2-D Discrete Cosine Transform of an image.
 *****************************************************************************************/

using System;

using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

// The resultant array ret has to be in the form <Line 1>[<total entries in a line> entries], <Line 2>[<total entries in a line> entries] ...

namespace RENLAVIO
{
	public interface IDCTMethod
	{
		// pre-processing to be done before method is executed
		void Preproc(int w, int h, Bitmap bmp);

		// method execution and result storage in ret
		void Exec(Bitmap bmp, ref double[] ret);
	}

	class TheMain
	{

		static readonly char dirSplitter = Path.DirectorySeparatorChar;

		[STAThread]
		static void Main(string[] args)
		{
			// Anything other than exactly two arguments, or a method that is not a number, prints
			// usage and exits without opening the image.
			if (args.Length != 2 || !int.TryParse(args[1], out int method))
			{
				Console.WriteLine("Usage: bartipan.exe image_name method_num");
				Console.WriteLine("Supported methods: 0 (brute-force) 1 (optim1) 2 (optim2)");
				return;
			}

			Bitmap newMap = new Bitmap(args[0]);
			// One coefficient per pixel, laid out row by row: index v * Width + u.
			double[] result = new double[newMap.Width * newMap.Height];


			IDCTMethod executor;
			switch (method)
			{
				case 0:
					executor = new BruteForce();
					break;

				case 1:
					executor = new Optim1();
					break;

				case 2:
					executor = new Optim2();
					break;

				// An unknown method number falls back to brute force, yet the number typed is
				// still used in the output name and report line.
				default:
					executor = new BruteForce();
					break;
			}

			// The program name is basically the current executable's name (without the extension .exe)
			String programName = Environment.GetCommandLineArgs()[0];
			// Names the output after the running executable, so a path with no separator still
			// gives index 0, but a name with no dot makes the length negative and Substring
			// throws.
			int nameStart = programName.LastIndexOf(dirSplitter) + 1;
			int extensionStart = programName.LastIndexOf('.');
			programName = programName.Substring(nameStart, extensionStart - nameStart);

			// record ticks
			long startTicks = Environment.TickCount;

			// Preprocessing
			executor.Preproc(newMap.Width, newMap.Height, newMap);

			// Executing
			executor.Exec(newMap, ref result);

			// dumping output to a output file, followed by ticks of time spent in this part
			int ind = args[0].LastIndexOf(dirSplitter);
			int ddot = args[0].LastIndexOf('.');
			// With no extension (no dot after the last separator) the whole name after the last
			// separator is used as the stem.
			if (ddot <= ind)
				ddot = args[0].Length;
			string outFile = args[0].Substring(ind + 1, ddot - ind - 1) + "_" + method + "_" + programName + ".bin";
			BinaryWriter bw = new BinaryWriter(new FileStream(outFile, FileMode.Create, FileAccess.Write));
			for (int x = 0; x < result.Length; x++)
				bw.Write(result[x]);
			bw.Close();

			// The elapsed time covers preprocessing, the transform and the file write, not the
			// image load.
			long elapsedTicks = Environment.TickCount - startTicks;

			// The report line is semicolon separated: program, image stem, method, elapsed
			// milliseconds.
			Console.Write(programName + ".exe");
			Console.Write(";");
			Console.Write(args[0].Substring(ind + 1, ddot - ind - 1));
			Console.Write(";");
			Console.Write(method);
			Console.Write(";");
			Console.WriteLine(elapsedTicks);
		}
	}
}

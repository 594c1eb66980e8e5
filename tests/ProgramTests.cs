using System;
using System.Diagnostics;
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

		[Fact]
		public void WrongArgumentCountPrintsUsageAndWritesNothing()
		{
			string folder = NewFolder();
			string output = Run(folder, "only_one");
			Assert.Equal("Usage: bartipan.exe image_name method_num\nSupported methods: 0 (brute-force) 1 (optim1) 2 (optim2)\n", output.Replace("\r", ""));
			Assert.Empty(Directory.GetFiles(folder));
			Directory.Delete(folder, true);
		}
	}
}

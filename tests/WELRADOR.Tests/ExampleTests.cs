/*
 * Runs the example program under mono on a folder and checks its standard output. A two-slice
 * series must print the patient name and a Z size of 2, and an empty folder must print the
 * no-series message.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class ExampleTests : TempFolder
	{

		private static string Run(string folder)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WELRADOR.Example.exe");
			// Quoting keeps paths with spaces as one argument. Output is read to the end before
			// WaitForExit, so a full pipe cannot stall the child.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + folder + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		[Fact]
		public void PrintsTheSeriesOfAFolder()
		{
			DicomFile.Series(dir, 2, 512, 512, i => -5 * i);
			string output = Run(dir);
			Assert.Contains("Patient Name:\tDoe^Jane", output);
			Assert.Contains("Z Size:\t2", output);

			Assert.Contains("No DICOM series in", Run(Directory.CreateDirectory(Path.Combine(dir, "empty")).FullName));
		}
	}
}

using System;
using System.IO;
using DORLELIO.CT.WELRADOR.DICOM;

namespace DORLELIO.CT.WELRADOR.Example
{
	/// <summary>
	/// Lists and orders a folder of one CT series, loads it and prints what it holds.
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("usage: WELRADOR.Example.exe <folder of one CT series>");
				return 1;
			}
			string[] files = SimpleLoad.GetList(args[0]);
			if (files == null)
			{
				Console.WriteLine("No DICOM series in " + args[0]);
				return 1;
			}
			DICOMObject series = new DICOMObject(files, true);
			using (StreamWriter w = new StreamWriter(Console.OpenStandardOutput()))
				series.Info(w, true);
			return 0;
		}
	}
}

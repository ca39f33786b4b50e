using System;
using System.IO;

namespace DORLELIO.CT.WELRADOR.Tests
{
	/// <summary>
	/// A fresh folder for each test, deleted afterwards; with enter, also the working directory
	/// while the test runs (the collections run one after another, see xunit.runner.json).
	/// </summary>
	public abstract class TempFolder : IDisposable
	{
		protected readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "welrador-" + Guid.NewGuid().ToString("N"))).FullName;
		private readonly string cwd = Directory.GetCurrentDirectory();

		protected TempFolder(bool enter = false)
		{
			if (enter)
				Directory.SetCurrentDirectory(dir);
		}

		public void Dispose()
		{
			Directory.SetCurrentDirectory(cwd);
			Directory.Delete(dir, true);
		}
	}
}

/*
 * Checks the loaders that turn DICOM files into volumes and file lists. Load and LoadUpsideDown
 * fill a [z, y, x] ushort array, OrderFiles and OrderFiles2 sort slices, and SimpleLoad and
 * ReadDicomFolder scan a folder. ReadDIRFILE walks from a directory file to series and images, and
 * ReadTissue expands run-coded labels. Folder dialogs are answered by a timer through Answer, so
 * no user is needed. The constructor enters the temporary folder, which relative paths such as
 * System/ImageTypes.txt resolve against.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DORLELIO.CT.WELRADOR.DataDefinition;
using DORLELIO.CT.WELRADOR.Definition;
using DORLELIO.CT.WELRADOR.Dialogs;
using DORLELIO.CT.WELRADOR.DICOM;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class LoaderTests : TempFolder
	{
		public LoaderTests() : base(true) { }

		/// <summary>
		/// Expected voxel of the synthetic series with 6 columns: 1000 per slice, 6 per row, 1 per
		/// column.
		/// </summary>
		private static ushort Pixel(int z, int y, int x) { return (ushort)(1000 * z + y * 6 + x); }

		[Fact]
		public void LoadFlipsRowsAndLoadUpsideDownKeepsThem()
		{
			// Two 4x6 slices. Load puts source row 0 at y 3, the last of 4 rows, while
			// LoadUpsideDown keeps it at y 0.
			string[] files = DicomFile.Series(dir, 2, 4, 6, i => 5 * i);

			Load load = new Load(files);
			Assert.Equal(Pixel(1, 0, 5), load.Data[1, 3, 5]);
			Assert.Equal(new[] { 0.5, 0.75 }, new[] { load.Delx, load.Dely });
			Assert.Equal("Doe^Jane", load.PatientName);
			Assert.Equal(4, load.YSize);

			LoadUpsideDown upsideDown = new LoadUpsideDown(files);
			Assert.Equal(Pixel(1, 0, 5), upsideDown.Data[1, 0, 5]);
			Assert.Equal("PID042", upsideDown.PatientID);

			// With false only the header is read, so the sizes are set but the data stays zero.
			Load header = new Load(files, false);
			Assert.Equal(6, header.XSize);
			Assert.Equal(0, header.Data[0, 0, 1]);
			ushort[,,] data = new ushort[1, 2, 3];
			// Given an array, Load keeps that very array as Data and still reads the header from
			// the one file.
			Load withData = new Load(files[0], data);
			Assert.Same(data, withData.Data);
			Assert.Equal("Doe^Jane", withData.PatientName);

			// Every loader refuses a file in a compressed transfer syntax with an IOException
			// whose message says so.
			string compressed = Path.Combine(dir, "jpeg.dcm");
			DicomFile.Slice(4, 6, 1, 0, 0).Save(compressed, "1.2.840.10008.1.2.4.50");
			Assert.Contains("compressed", Assert.Throws<IOException>(() => new Load(new[] { compressed })).Message);
			Assert.Contains("compressed", Assert.Throws<IOException>(() => new LoadUpsideDown(new[] { compressed })).Message);
			Assert.Contains("compressed", Assert.Throws<IOException>(() => new ArchiveDICOM(new[] { compressed })).Message);
		}

		[Fact]
		public void OrderFilesByInstanceThenHeadFirst()
		{
			// For this series OrderFiles2 restores the written order and OrderFiles gives its
			// reverse.
			string[] files = DicomFile.Series(dir, 3, 2, 2, i => 5 * i);
			string[] shuffled = { files[1], files[2], files[0] };

			Assert.Equal(files, new OrderFiles2(shuffled).Files);
			Assert.Equal(files.Reverse(), new OrderFiles(shuffled).Files);

			// GetFiles on the new, empty folder gives an empty array, which the loop extends with
			// three paths.
			string[] feetFirst = Directory.CreateDirectory(Path.Combine(dir, "ff")).GetFiles().Select(f => f.FullName).ToArray();
			for (int i = 0; i < 3; i++)
			{
				feetFirst = feetFirst.Concat(new[] { Path.Combine(dir, "ff", i + ".dcm") }).ToArray();
				DicomFile.Slice(2, 2, i + 1, 10 - 5 * i, 0).Add(0x00185100, "CS", "FFS")
					.AddUndefinedLength(0x00081140, new DicomFile().Add(0x00081150, "UI", "1.2.840.10008.5.1.4.1.1.2").Item()).Save(feetFirst[i]);
			}
			// The feet-first slices' locations fall as their instance numbers rise, yet both
			// sorters give the same orders as before, following instance number.
			Assert.Equal(feetFirst.Reverse(), new OrderFiles(new[] { feetFirst[2], feetFirst[0], feetFirst[1] }).Files);
			Assert.Equal(feetFirst, new OrderFiles2(new[] { feetFirst[2], feetFirst[0], feetFirst[1] }).Files);
		}

		[Fact]
		public void SimpleLoadListsAFolderAndAsksForOne()
		{
			string[] files = DicomFile.Series(dir, 3, 2, 2, i => 5 * i);
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an image");

			// GetList skips notes.txt and lists the slices in reverse of written order.
			Assert.Equal(files.Reverse(), SimpleLoad.GetList(dir));

			Assert.Equal(files.Reverse(), AnswerDialog(dir, DialogResult.OK, SimpleLoad.GetList));
			// Cancelling the Directories dialog makes GetList return null.
			Assert.Null(AnswerDialog(dir, DialogResult.Cancel, SimpleLoad.GetList));
		}

		private static string[] AnswerDialog(string folder, DialogResult answer, Func<string[]> call)
		{
			return Answer<Directories, string[]>(d => d.Directory = folder, answer, call);
		}

		/// <summary>
		/// Runs call while a timer fills in and closes the TForm dialog that it opens.
		/// </summary>
		internal static T Answer<TForm, T>(Action<TForm> fill, DialogResult answer, Func<T> call) where TForm : Form
		{
			// A Windows Forms timer ticks on the UI thread, so it still runs while the dialog
			// opened by call is modal. It polls every 50 ms.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms)
				{
					TForm dialog = form as TForm;
					// Only a visible dialog is answered. The timer stops first, so fill runs once.
					// Setting DialogResult on a modal form closes it with that result.
					if (dialog != null && dialog.Visible)
					{
						timer.Stop();
						fill(dialog);
						dialog.DialogResult = answer;
						return;
					}
				}
			};
			timer.Start();
			// finally disposes the timer even if call throws or no dialog ever appeared.
			try { return call(); }
			finally { timer.Dispose(); }
		}

		[Fact]
		public void ReadDicomFolderGivesTheImagesHeadFirst()
		{
			// Beside the three slices the folder holds a text file, a copy cut to 400 bytes and a
			// compressed slice. Read must list only the three, in reverse of written order.
			string[] files = DicomFile.Series(dir, 3, 2, 2, i => 5 * i);
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an image");
			File.WriteAllBytes(Path.Combine(dir, "truncated.dcm"), File.ReadAllBytes(files[0]).Take(400).ToArray());
			DicomFile.Slice(2, 2, 4, 15, 0).Save(Path.Combine(dir, "jpeg.dcm"), "1.2.840.10008.1.2.4.50");

			ReadDicomFolder reader = new ReadDicomFolder();
			DicomFolderStructure folder = reader.Read(dir);

			Assert.Equal(files.Reverse(), folder.Images.Cast<ImageLevelStructure>().Select(i => i.Path));
			Assert.Equal("Doe^Jane", folder.PatientName);
			// Reading the folder leaves System/ImageTypes.txt under the working directory.
			Assert.True(File.Exists(Path.Combine("System", "ImageTypes.txt")));
			// The same reader reads a second folder and returns only that folder's two slices.
			string[] other = DicomFile.Series(Directory.CreateDirectory(Path.Combine(dir, "b")).FullName, 2, 2, 2, i => 5 * i);
			Assert.Equal(other.Reverse(), reader.Read(Path.Combine(dir, "b")).Images.Cast<ImageLevelStructure>().Select(i => i.Path));
		}

		[Fact]
		public void ReadDirfileSeriesAndImages()
		{
			Directory.CreateDirectory(Path.Combine(dir, "S10"));
			string dirfile = Path.Combine(dir, "DIRFILE"), seriesDirfile = Path.Combine(dir, "S10", "DIRFILE");
			// The SERIES record names the series DIRFILE by a backslash path. The expected path
			// shows the first component A is dropped and the rest joined under the folder.
			// NumberOfImages comes from the IS value 24.
			new DicomFile().Add(0x00041220, "SQ", new DicomFile().Add(0x00041430, "CS", "SERIES").Add(0x00041500, "CS", "A\\S10\\DIRFILE")
				.Add(0x0008103E, "LO", "Axial 5 mm").Add(0x00200011, "IS", "10").Add(0x00201209, "IS", "24").Item()).Save(dirfile);
			// The IMAGE record path carries a trailing space that the expected path shows trimmed.
			new DicomFile().Add(0x00041220, "SQ", new DicomFile().Add(0x00041430, "CS", "IMAGE").Add(0x00041500, "CS", "A\\S10\\IM1 ")
				.Add(0x00200013, "IS", "7 ").Add(0x00201041, "DS", "12.5").Item()).Save(seriesDirfile);

			SeriesLevelStructureCollection series = new ReadDIRFILE().ReadSeriesLevel(dirfile);
			Assert.Equal(Path.Combine(dir, "S10", "DIRFILE"), series[0].DirectoryFile);
			Assert.Equal(24, series[0].NumberOfImages);

			ImageLevelStructureCollection images = new ReadDIRFILE().ReadImageLevel(series[0].DirectoryFile);
			Assert.Equal(Path.Combine(dir, "S10", "IM1"), images[0].Path);
			Assert.Equal("12.5", images[0].SliceLocation);
		}

		[Fact]
		public void ReadTissueDecodesTheRuns()
		{
			string path = Path.Combine(dir, "tissue.dcm");
			// Sizes 6, 3, 2 give 6 rows (2 slices of 3 rows), and counts gives one run to row 1,
			// slice 0 y 1. The run word 3074 holds length 3 above bit 10 and start 2 below, so x 2
			// to 4 are set.
			ushort[] counts = { 0, 1, 0, 0, 0, 0 };
			ushort run = (3 << 10) | 2;
			new DicomFile().Add(0x00200010, "SH", "77").Add(0x07A10010, "LO", "ELSCINT1")
				.Add(0x07A11007, "US", DicomFile.Words(new ushort[] { 6, 3, 2 }))
				.Add(0x07A11009, "OW", DicomFile.Words(counts.Concat(new[] { run }).ToArray()))
				.Add(0x7FE00010, "OW", new byte[0]).Save(path);

			Tissue tissue = new ReadTissue().Read(path);
			Assert.Equal(new[] { 6, 3, 2 }, new[] { tissue.XSize, tissue.YSize, tissue.ZSize });
			Assert.Equal(new byte[] { 0, 0, 1, 1, 1, 0 }, Enumerable.Range(0, 6).Select(x => tissue.Volume[0, 1, x]));
			Assert.Equal(3, tissue.Volume.Cast<byte>().Count(b => b == 1));
			Assert.Equal("77", tissue.StudyID);

			// Reading at 12 x 6 x 4 doubles each axis. The run moves to row y 2 and sets x 4, 6
			// and 8, every other voxel.
			Tissue doubled = new ReadTissue().Read(path, 12, 6, 4);
			Assert.Equal(new[] { 4, 6, 8 }, Enumerable.Range(0, 12).Where(x => doubled.Volume[0, 2, x] == 1));
		}

		/// <summary>
		/// A copy of file cut off inside the first occurrence of text.
		/// </summary>
		private string CutInside(string file, string text)
		{
			byte[] bytes = File.ReadAllBytes(file);
			// The cut falls halfway into text. For example, "Doe^Jane" found at offset p gives a
			// file of p + 4 bytes.
			int at = System.Text.Encoding.ASCII.GetString(bytes).IndexOf(text) + text.Length / 2;
			string cut = Path.Combine(dir, "cut-" + Path.GetFileName(file));
			File.WriteAllBytes(cut, bytes.Take(at).ToArray());
			return cut;
		}

		[Fact]
		public void ReadersStopAtTheEndOfATruncatedFile()
		{
			string slice = Path.Combine(dir, "a.dcm"), dirfile = Path.Combine(dir, "DIRFILE"), tissue = Path.Combine(dir, "tissue.dcm");
			DicomFile.Slice(2, 2, 1, 0, 0).Save(slice);
			new DicomFile().Add(0x00041220, "SQ", new DicomFile().Add(0x00041430, "CS", "IMAGE").Add(0x00041500, "CS", "A\\S10\\IM1")
				.Add(0x00201041, "DS", "12.5").Item()).Save(dirfile);
			new DicomFile().Add(0x00200010, "SH", "7788").Add(0x7FE00010, "OW", new byte[0]).Save(tissue);

			// Each reader runs on a task with a 10 s limit, so a reader that loops at end of file
			// fails by time-out instead of hanging the run. Each must end with an IOException.
			foreach (Action read in new Action[] {
				() => new DICOMObject(new[] { CutInside(slice, "Doe^Jane") }, false),
				() => new ReadDIRFILE().ReadImageLevel(CutInside(dirfile, "12.5")),
				() => new ReadTissue().Read(CutInside(tissue, "7788")) })
			{
				System.Threading.Tasks.Task<Exception> run = System.Threading.Tasks.Task.Run(() => Record.Exception(read));
				Assert.True(run.Wait(10000));
				Assert.IsType<IOException>(run.Result);
			}
		}

		[Fact]
		public void DecimalsReadTheSameUnderACommaCulture()
		{
			string[] files = new string[3];
			for (int i = 0; i < 3; i++)
			{
				files[i] = Path.Combine(dir, i + ".dcm");
				DicomFile.Slice(2, 2, i + 1, 0.5 + 0.75 * i, 0).Add(0x00281053, "DS", "0.5").Save(files[i]);
			}
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE writes decimals with a comma, so any DS value parsed with the current culture
			// would misread 0.5. The culture is restored in finally so later tests are unaffected.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				string[] shuffled = { files[1], files[2], files[0] };
				Assert.Equal(files.Reverse(), new OrderFiles(shuffled).Files);
				Assert.Equal(files.Reverse(), new ReadDicomFolder().Read(dir).Images.Cast<ImageLevelStructure>().Select(i => i.Path));
				Assert.Equal(0.5f, new GetAcquisitionInfo(files[0]).ImagePosition[2]);
				Assert.Equal(0.75, new LoadUpsideDown(files).Dely);
				Assert.Equal(0.5, new DICOMObject(files, true, false).RescaleSlope);
				Assert.Equal(new[] { 0.5, 0.75 }, Dicom.Modules.GetPixelSpacing(DicomFile.Parse(files[0], false)));
				MetaData md = new MetaData();
				// Setting and reading SLICE_THICKNESS checks MetaData's own number conversion
				// under the same culture.
				md.Set(Dicom.DicomDictionary.SLICE_THICKNESS, 1.5);
				double thickness;
				md.Get(Dicom.DicomDictionary.SLICE_THICKNESS, out thickness);
				Assert.Equal(1.5, thickness);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void GetAcquisitionInfoReadsTheHeader()
		{
			string path = Path.Combine(dir, "a.dcm");
			// KVP 120, position HFS, spacing and acquisition date are values written by the Slice
			// helper. The series UID may carry NUL padding, hence TrimEnd.
			DicomFile.Slice(2, 2, 1, -7.5, 0).Add(0x0020000E, "UI", "1.2.3.9").Save(path);

			GetAcquisitionInfo info = new GetAcquisitionInfo(path);

			Assert.Equal("HFS", info.PatientPosition.Trim());
			Assert.Equal(120f, info.KVP);
			Assert.Equal("1.2.3.9", info.SeriesInstanceUID.TrimEnd('\0'));
			Assert.Equal(-7.5f, info.ImagePosition[2]);
			Assert.Equal(0.5, info.Delx);
			Assert.Equal(20260103, info.AcquisitionDate);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DORLELIO.CT.WELRADOR.Definition;
using DORLELIO.CT.WELRADOR.Dicom;
using DORLELIO.CT.WELRADOR.DICOM;
using DORLELIO.CT.WELRADOR.Forms;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class ArchiveTests : TempFolder
	{
		public ArchiveTests() : base(true) { }

		private string[] Series(string folder, string study, string series, int count)
		{
			string path = Directory.CreateDirectory(Path.Combine(dir, folder)).FullName;
			string[] files = new string[count];
			for (int i = 0; i < count; i++)
			{
				files[i] = Path.Combine(path, "im" + (count - i));
				DicomFile.Slice(2, 2, i + 1, -5 * i, 0).Add(0x00200010, "SH", study).Add(0x00200011, "IS", series).Save(files[i]);
			}
			return files;
		}

		[Fact]
		public void BuildArchiveDBIndexesEverySeries()
		{
			string[] a1 = Series("tree.node1/studyA/s1", "71", "11", 3);
			string[] a2 = Series("tree.node1/studyA/s2", "71", "12", 2);
			string[] b1 = Series("tree.node1/studyB/s1", "72", "11", 1);

			new BuildArchiveDB(Path.Combine(dir, "tree.node1"));

			string archive = Path.Combine("system", "db", "archive", "node1");
			Assert.Equal(a1, File.ReadAllLines(Path.Combine(archive, "71", "11-0.txt")));
			Assert.Equal(a2, File.ReadAllLines(Path.Combine(archive, "71", "12-0.txt")));
			Assert.Equal(b1, File.ReadAllLines(Path.Combine(archive, "72", "11-0.txt")));
			string[] node = File.ReadAllLines(Path.Combine("system", "db", "nodes", "node1"));
			Assert.Equal(new[] {
				"Patient=Doe^Jane=PID042=71=20260102",
				"series=11=system/db/archive/node1/71/11-0.txt=3",
				"series=12=system/db/archive/node1/71/12-0.txt=2",
				"Patient=Doe^Jane=PID042=72=20260102",
				"series=11=system/db/archive/node1/72/11-0.txt=1" }.OrderBy(l => l), node.OrderBy(l => l));
			Assert.Equal("series=11=system/db/archive/node1/72/11-0.txt=1", node[Array.FindIndex(node, l => l.EndsWith("=72=20260102")) + 1]);

			new BuildArchiveDB(Path.Combine(dir, "unmounted.node1"));
			Assert.Equal(b1, File.ReadAllLines(Path.Combine(archive, "72", "11-0.txt")));
		}

		[Fact]
		public void SingleDicomWritterWritesADerivedSeries()
		{
			string source = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "S120")).FullName, "im1");
			DicomFile slice = DicomFile.Slice(2, 2, 1, 0, 40).Add(0x0020000E, "UI", "1.2.840.10008.5.1.4.12345.5678").Add(0x00080090, "PN", "Who^Doc");
			slice.Save(source);
			slice.Save(source.Replace("im1", "im2"), DicomFile.Implicit);
			byte[] offsetTable = { 0xFE, 0xFF, 0x00, 0xE0, 0, 0, 0, 0 }, fragment = { 0xFE, 0xFF, 0x00, 0xE0, 4, 0, 0, 0, 1, 2, 3, 4 };
			slice.AddUndefinedLength(0x7FE00010, offsetTable.Concat(fragment).ToArray(), "OB").Save(source.Replace("im1", "im3"));

			SingleDicomWritter writer = new SingleDicomWritter();
			Assert.True(writer.CreateSeries(source));
			Assert.Equal("13", writer.SeriesNumber);
			Assert.Equal("1.2.840.10008.5.1.0.00000.0001", writer.SeriesInstanceUID);
			writer.PatientName = "Roe^Rick";
			writer.PatientID = "P999";
			writer.ReferingPhysician = "Roe^Anna";
			foreach (string name in new[] { "im1", "im2", "im3" })
			{
				writer.Write(Path.Combine(dir, "S120", name));
				MetaData copy = DicomFile.Parse(Path.Combine(dir, "S130", name), true);
				MetaData original = DicomFile.Parse(Path.Combine(dir, "S120", name), true);
				GetAcquisitionInfo info = new GetAcquisitionInfo(Path.Combine(dir, "S130", name));
				Assert.Equal("Roe^Rick", Modules.GetPatientsName(copy));
				Assert.Equal("P999", info.PatientID);
				Assert.Contains("Roe^Anna", File.ReadAllText(Path.Combine(dir, "S130", name)));
				Assert.Equal(13, Modules.GetSeriesNumber(copy));
				Assert.Equal(writer.SeriesInstanceUID, info.SeriesInstanceUID);
				Assert.Equal(Modules.GetSopInstanceUid(original), Modules.GetSopInstanceUid(copy));
				byte[] pixels, originalPixels;
				copy.Get(DicomDictionary.PIXEL_DATA, out pixels);
				original.Get(DicomDictionary.PIXEL_DATA, out originalPixels);
				Assert.Equal(originalPixels, pixels);
			}

			DicomFile.Slice(2, 2, 1, 0, 40).Add(0x0020000E, "UI", "1.2.3.4").Save(source);
			SingleDicomWritter asked = new SingleDicomWritter();
			Assert.True(LoaderTests.Answer<SeriesInstanceUIDDialog, bool>(d => d.SeriesInstanceUID = "1.2.3.99", DialogResult.OK, () => asked.CreateSeries(source)));
			Assert.Equal("1.2.3.99", asked.SeriesInstanceUID);
			Assert.True(Directory.Exists(Path.Combine(dir, "S140")));
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using DORLELIO.CT.WELRADOR.Dicom;
using DORLELIO.CT.WELRADOR.DICOM;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class DicomObjectTests : TempFolder
	{

		// slice z's pixel (x, y) as the file holds it
		private static ushort Pixel(int z, int y, int x, int columns) { return (ushort)(1000 * z + y * columns + x); }

		[Fact]
		public void LoadsASeriesIntoAVolume()
		{
			string[] files = DicomFile.Series(dir, 3, 512, 512, i => -5 * i);

			DICOMObject ct = new DICOMObject(files, true, false);

			Assert.Equal(new[] { 3, 512, 512 }, new[] { ct.Data.GetLength(0), ct.Data.GetLength(1), ct.Data.GetLength(2) });
			foreach (int z in new[] { 0, 2 })
				foreach (int y in new[] { 0, 7, 511 })
					Assert.Equal(Pixel(z, y, 300, 512), ct.Data[z, 511 - y, 300]);
			Assert.Equal(new[] { 0.0, -5, -10 }, ct.SliceLocation);
			Assert.Equal(new[] { 0.0, -5, -10 }, ct.ImageZPosition);
			Assert.Equal(new[] { 101501.0, 101502, 101503 }, ct.ImageTime);
			Assert.Equal(new[] { -1024.0, -1024, -1024 }, ct.RescaleInterceptSlicewise);
			Assert.Equal(5, ct.Increment);
			Assert.Equal(3, ct.LegacyData.Length);
			Assert.Equal("Doe^Jane", ct.PatientName);
			Assert.Equal("PID042", ct.PatientID);
			Assert.Equal("77", ct.StudyID);
			Assert.Equal("Head study", ct.StudyDescription);
			Assert.Equal("Axial 5 mm", ct.SeriesDescription);
			Assert.Equal("20260102", ct.StudyDate);
			Assert.Equal(120f, ct.KVP);
			Assert.Equal(20260103, ct.AcquisitionDate);
			Assert.Equal(101500, ct.AcquisitionTime);
			Assert.Equal(0.5, ct.Delx);
			Assert.Equal(0.75, ct.Dely);

			StringWriter text = new StringWriter();
			using (System.IO.StreamWriter w = new System.IO.StreamWriter(new MemoryStream()))
			{
				ct.Info(w, true);
				w.Flush();
				text.Write(Encoding.ASCII.GetString(((MemoryStream)w.BaseStream).ToArray()));
			}
			Assert.Contains("Patient Name:\tDoe^Jane", text.ToString());
			Assert.Contains("Rows:\t512", text.ToString());
			Assert.Contains("Z Size:\t3", text.ToString());
		}

		[Fact]
		public void LoadsSlicewiseAndHeadersOnly()
		{
			string[] files = DicomFile.Series(dir, 2, 4, 6, i => 2 * i);

			DICOMObject slices = new DICOMObject(files, true, false, true);
			Assert.Null(slices.Data);
			Assert.Equal(Pixel(1, 2, 5, 6), slices.SliceData[1][3 - 2, 5]);

			DICOMObject headers = new DICOMObject(files, false);
			Assert.Null(headers.Data);
			Assert.Equal(new[] { 0.0, 2 }, headers.SliceLocation);
			Assert.Equal("Doe^Jane", headers.PatientName);
			Assert.Equal(6, headers.XSize);
		}

		[Fact]
		public void OtherStarts()
		{
			string[] files = DicomFile.Series(dir, 2, 4, 6, i => 3 * i);
			DicomFile.Slice(4, 6, 1, 0, 0).Add(0x00281053, "DS", "0.5").Save(files[0]);
			Volume volume = new Volume();
			foreach (string f in files)
				volume.Add(new DicomImageReader().Read(f));

			DICOMObject fromVolume = new DICOMObject(volume);
			Assert.Equal(files.Reverse(), fromVolume.Files);
			Assert.Equal(Pixel(0, 2, 5, 6), fromVolume.Data[1, 2, 5]);
			Assert.Equal(3, fromVolume.Increment);
			Assert.Equal("Doe^Jane", fromVolume.PatientName);
			Assert.Equal(20260103, fromVolume.AcquisitionDate);
			Assert.Equal(new[] { 1.0, 0.5 }, fromVolume.RescaleSlopeSlicewise);
			Assert.Equal(0.5, fromVolume.RescaleSlope);

			string ics = Path.Combine(dir, "v.ics"), ids = Path.Combine(dir, "v.ids");
			File.WriteAllLines(ics, new[] { "layout\tsizes\t16\t3\t2\t2", "parameter\tscale\t1\t0.5\t0.75\t2", "history\tpatient\tRoe" });
			File.WriteAllBytes(ids, Enumerable.Range(0, 12).SelectMany(i => new[] { (byte)1, (byte)i }).ToArray());
			DICOMObject interfile = new DICOMObject(ics, ids);
			Assert.Equal("Roe", interfile.PatientName);
			Assert.Equal(2, interfile.Delz);
			Assert.Equal(256 + 0, interfile.Data[1, 0, 0]);
			Assert.Equal(256 + 11, interfile.Data[0, 1, 2]);

			DICOMObject fromFloats = new DICOMObject(new float[2, 1, 1] { { { 7.6f } }, { { 9f } } }, 1, 1, 2.5);
			Assert.Equal(7, fromFloats.Data[0, 0, 0]);
			Assert.Equal(new[] { 2.5, 0 }, fromFloats.SliceLocation);
			DICOMObject fromWords = new DICOMObject(new ushort[2, 1, 1] { { { 7 } }, { { 9 } } }, 1, 1, 2.5);
			Assert.Equal(new[] { 0, 2.5 }, fromWords.ImageZPosition);

			ushort[,,] data = new ushort[1, 2, 2];
			DICOMObject withData = new DICOMObject(files[0], data);
			Assert.Same(data, withData.Data);
			Assert.Equal("Doe^Jane", withData.PatientName);
			Assert.Equal(2, withData.XSize);
		}

		[Fact]
		public void ArchiveDICOMListsOriginalsHeadFirst()
		{
			string[] files = DicomFile.Series(dir, 3, 4, 6, i => 5 * i);
			string derived = Path.Combine(dir, "derived.dcm");
			DicomFile.Slice(4, 6, 4, 20, 0).Add(0x00080008, "CS", "DERIVED\\SECONDARY\\OTHER").Save(derived);

			ArchiveDICOM byInfo = new ArchiveDICOM(new DirectoryInfo(dir).GetFiles());
			Assert.Equal(files.Reverse(), byInfo.Files);
			Assert.Equal(new[] { 10.0, 5, 0 }, byInfo.SliceLocation);
			Assert.Equal("20260102", byInfo.StudyDate);

			ArchiveDICOM byName = new ArchiveDICOM(new[] { files[1], derived, files[2], files[0] });
			Assert.Equal(files.Reverse(), byName.Files);
			Assert.Equal(new[] { 10.0, 5, 0 }, byName.SliceLocation);

			string untimed = Directory.CreateDirectory(Path.Combine(dir, "untimed")).FullName;
			for (int i = 0; i < 3; i++)
				DicomFile.Slice(2, 2, i + 1, 5 * i, 0).Remove(i < 2 ? 0x00080033u : 0).Save(Path.Combine(untimed, i + ".dcm"));
			Assert.Equal(new[] { 10.0, 5, 0 }, new ArchiveDICOM(new DirectoryInfo(untimed).GetFiles()).SliceLocation);
			Assert.Equal(new[] { 5.0, 0 }, new ArchiveDICOM(new[] { Path.Combine(untimed, "0.dcm"), Path.Combine(untimed, "1.dcm") }).SliceLocation);
		}

		[Fact]
		public void RegisterPairsSlicesByLocation()
		{
			string one = Directory.CreateDirectory(Path.Combine(dir, "one")).FullName;
			string two = Directory.CreateDirectory(Path.Combine(dir, "two")).FullName;
			string[] files1 = DicomFile.Series(one, 4, 2, 2, i => -5 * i);
			string[] files2 = DicomFile.Series(two, 4, 2, 2, i => -5 * i - 5);

			Register register = new Register(files1, files2);
			Assert.Equal(files1.Skip(1), register.FileSetOne);
			Assert.Equal(files2.Take(3), register.FileSetTwo);

			string[] files3 = DicomFile.Series(Directory.CreateDirectory(Path.Combine(dir, "three")).FullName, 2, 2, 2, i => -5 * i - 15);
			Register lastOne = new Register(files1, files3), lastTwo = new Register(files3, files1);
			Assert.Equal(new[] { files1[3], files3[0] }, lastOne.FileSetOne.Concat(lastOne.FileSetTwo));
			Assert.Equal(new[] { files3[0], files1[3] }, lastTwo.FileSetOne.Concat(lastTwo.FileSetTwo));
		}

		[Fact]
		public void LoadThumbnailsReadsTheIcons()
		{
			byte[] icon = Enumerable.Range(0, 64 * 64).Select(i => (byte)((i / 64) * 3 + i % 64)).ToArray();
			string file = Path.Combine(dir, "icon.dcm");
			byte[] item = new DicomFile().Add(0x00280010, 64).Add(0x00280011, 64).Add(0x7FE00010, "OB", icon).Item();
			DicomFile.Slice(2, 2, 1, 0, 0).Add(0x00880200, "SQ", item).Save(file);

			LoadThumbnails thumbnails = new LoadThumbnails(new[] { file, file });

			Assert.Equal(5 * 3 + 9, thumbnails.Data[5, 9, 1]);
			Assert.Equal(9 * 3 + 5, thumbnails.Data[9, 5, 0]);
			Assert.Equal(5 * 3 + 9, thumbnails.getCurrFrameValue[5, 9, 1]);
		}

		private static byte[] Records(params DicomFile[] records)
		{
			return records.SelectMany(r => r.Item()).ToArray();
		}

		private static DicomFile ImageRecord(string file, int number, double location)
		{
			return new DicomFile().Add(0x00041430, "CS", "IMAGE").Add(0x00041500, "CS", "S1\\IMAGES\\" + file)
				.Add(0x00080008, "CS", "ORIGINAL\\PRIMARY\\AXIAL").Add(0x00080033, "TM", "1015" + number + "0")
				.Add(0x00200013, "IS", number.ToString()).Add(0x00201041, "DS", location.ToString());
		}

		[Fact]
		public void ReadsADirfileAndADicomdir()
		{
			string[] files = DicomFile.Series(dir, 3, 2, 2, i => 5 * i);
			string inner = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName, Path.GetFileName(files[1]));
			File.Move(files[1], inner);
			files[1] = inner;
			string dirfile = Path.Combine(dir, "DIRFILE");
			new DicomFile().Add(0x00041220, "SQ", Records(
				ImageRecord(Path.GetFileName(files[2]), 3, 10), ImageRecord("scout", 7, 99).Add(0x00080008, "CS", "ORIGINAL\\PRIMARY\\LOCALIZER").Add(0x00041500, "CS", "scout"),
				ImageRecord(Path.GetFileName(files[0]), 1, 0), ImageRecord("sub\\" + Path.GetFileName(files[1]), 2, 5)))
				.Save(dirfile);

			getImageInformation info = new getImageInformation(dirfile);
			Assert.Equal(3, info.Length);
			Assert.Equal(files.Reverse(), info.Files);
			Assert.Equal(new[] { "10", "5", "0" }, info.SliceLocationsString.Select(s => s.Trim()));
			Assert.Equal(new[] { "101530", "101520", "101510" }, info.ImageTimeString);
			Assert.Equal(3, info.ImageTypesString.Length);

			Directory.CreateDirectory(Path.Combine(dir, "S1"));
			File.Copy(dirfile, Path.Combine(dir, "S1", "DIRFILE"));
			string dicomdir = Path.Combine(dir, "DICOMDIR");
			new DicomFile().Add(0x00041220, "SQ", Records(
				new DicomFile().Add(0x00041430, "CS", "STUDY").Add(0x00041500, "CS", "S1\\DIRFILE").Add(0x00080020, "DA", "20260102")
					.Add(0x00081030, "LO", "Head study").Add(0x00200010, "SH", "77").Add(0x00201206, "IS", "1").Add(0x00201208, "IS", "3"),
				new DicomFile().Add(0x00041430, "CS", "PATIENT").Add(0x00100010, "PN", "Doe^Jane").Add(0x00100020, "LO", "PID042"),
				new DicomFile().Add(0x00041500, "CS", "..\\OUTSIDE")))
				.Save(dicomdir);

			ReadDICOMDIR index = new ReadDICOMDIR(dicomdir);
			Assert.Equal(new[] { Path.Combine(dir, "S1", "DIRFILE") }, index.AllPaths);
			Assert.Equal(new[] { "Doe^Jane" }, index.AllPatients);
			Assert.Equal(new[] { "20260102" }, index.StudyDate);
			Assert.Equal(new[] { "3 " }, index.NumberOfImages);
		}
	}
}

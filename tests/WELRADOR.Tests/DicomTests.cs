using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DORLELIO.CT.WELRADOR.Definition;
using DORLELIO.CT.WELRADOR.Dicom;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class DicomTests : TempFolder
	{
		private static ushort[] Pixels(Dicom.Image image, int count)
		{
			short[] values = new short[count];
			Marshal.Copy(image.Lock(), values, 0, count);
			image.Unlock();
			return Array.ConvertAll(values, v => (ushort)v);
		}

		[Theory]
		[InlineData(DicomFile.Explicit)]
		[InlineData(DicomFile.Implicit)]
		public void ParseGivesTheFilesValues(string transferSyntax)
		{
			string path = Path.Combine(dir, "a.dcm");
			DicomFile.Slice(4, 6, 9, -12.5, 100).Add(0x00080005, "CS", "ISO_IR 100")
				.Add(0x00100010, "PN", new byte[] { (byte)'D', 0xF6, (byte)'e', (byte)'^', (byte)'J', (byte)'o' }).Save(path, transferSyntax);

			MetaData ds = DicomFile.Parse(path, false);

			Assert.Equal("D\u00F6e^Jo", Modules.GetPatientsName(ds));
			Assert.Equal(4, Modules.GetRows(ds));
			Assert.Equal(6, Modules.GetColumns(ds));
			Assert.Equal(new[] { 0.5, 0.75 }, Modules.GetPixelSpacing(ds));
			Assert.Equal(-12.5, Modules.GetSliceLocation(ds));
			Assert.Equal(new[] { -125, -125, -12.5 }, Modules.GetImagePositionPatient(ds));
			Assert.Equal(-1024, Modules.GetRescaleIntercept(ds));
			Assert.Equal(3, Modules.GetSeriesNumber(ds));
			Assert.Equal("9", Modules.GetInstanceNumber(ds));
		}

		[Fact]
		public void ReadImageGivesPixelsPathAndMetaData()
		{
			string path = Path.Combine(dir, "a.dcm");
			DicomFile.Slice(4, 6, 1, 0, 100).Save(path);

			Dicom.Image image = new DicomImageReader().Read(path);

			Assert.Equal(path, image.Path);
			Assert.Equal(6, Modules.GetColumns(image.MetaData));
			Assert.Equal(Enumerable.Range(100, 24).Select(v => (ushort)v), Pixels(image, 24));
			image.Dispose();
		}

		[Theory]
		[InlineData(DicomFile.Explicit)]
		[InlineData(DicomFile.Implicit)]
		public void SavedDataSetParsesToTheSameValues(string transferSyntax)
		{
			string path = Path.Combine(dir, "a.dcm"), copy = Path.Combine(dir, "b.dcm");
			DicomFile.Slice(4, 6, 9, -12.5, 100).Save(path, transferSyntax);

			new DICOMWriter().SaveMetaDataAs(copy, DicomFile.Parse(path, true));
			MetaData ds = DicomFile.Parse(copy, false);

			Assert.Equal("Doe^Jane", Modules.GetPatientsName(ds));
			Assert.Equal(-12.5, Modules.GetSliceLocation(ds));
			Assert.Equal(new[] { 0.5, 0.75 }, Modules.GetPixelSpacing(ds));
			Assert.Equal(6, Modules.GetColumns(ds));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public unsafe void ImageWrittenToBufferReadsBackToTheSamePixels(bool compress)
		{
			string path = Path.Combine(dir, "a.dcm"), copy = Path.Combine(dir, "b.dcm");
			DicomFile slice = DicomFile.Slice(64, 64, 1, 0, 0);
			slice.Add(0x00290010, "LO", "ELSCINT1").Add(0x00291010, "LO", "private value");
			slice.Save(path);
			Dicom.Image image = new DicomImageReader().Read(path);
			ushort[] pixels = Pixels(image, 64 * 64);
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = (ushort)(1000 + (i % 64 < 32 ? 0 : 300) + i / 64);

			byte[] buffer = new byte[64 * 64 * 2 + 4096];
			int written;
			fixed (ushort* p = pixels)
			fixed (byte* b = buffer)
				new DICOMWriter().SaveImageToBuffer(image.MetaData, (IntPtr)p, compress, false, (IntPtr)b, buffer.Length, out written);

			Assert.Equal(0, written % 512);
			Assert.Equal(compress, written < 64 * 64 * 2);
			File.WriteAllBytes(copy, buffer.Take(written).ToArray());
			Dicom.Image back = new DicomImageReader().Read(copy);
			Assert.Equal(pixels, Pixels(back, 64 * 64));
			string text;
			Assert.True(back.MetaData.Get(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, out text) == compress);
		}

		[Fact]
		public unsafe void RleAndRgbCodecsRoundTrip()
		{
			ushort[] words = new ushort[1000];
			for (int i = 0; i < words.Length; i++)
				words[i] = (ushort)(i < 500 ? 40 : 40000 + i % 7);
			ushort[] decoded = new ushort[words.Length];
			byte[] encoded = new byte[words.Length * 2];
			long length;
			fixed (ushort* w = words) fixed (ushort* d = decoded) fixed (byte* e = encoded)
			{
				length = new RLE().Encode((IntPtr)w, words.Length * 2, (IntPtr)e);
				new RLE().Decode((IntPtr)e, length, (IntPtr)d, words.Length * 2);
			}
			Assert.True(length < words.Length);
			Assert.Equal(words, decoded);

			byte[] rgb = new byte[300], rgbOut = new byte[300], rgbCoded = new byte[300];
			for (int i = 0; i < rgb.Length; i++)
				rgb[i] = (byte)(i % 3 == 0 ? 200 : i < 150 ? 10 : 20);
			fixed (byte* s = rgb) fixed (byte* o = rgbOut) fixed (byte* c = rgbCoded)
			{
				int coded = new RGBCodec().Encode((IntPtr)s, rgb.Length, (IntPtr)c, rgb.Length, false, 100);
				new RGBCodec().Decode((IntPtr)c, coded, (IntPtr)o, rgb.Length, false, 100);
			}
			Assert.Equal(rgb, rgbOut);
		}

		[Fact]
		public void UidTransferSyntaxAndTextEncoding()
		{
			Assert.StartsWith("1.3.46.670589.33.7.", Uid.Generate(7).ToString());
			Assert.Equal("1.2.3", new Uid(" 1.2.3\0").ToString());
			Assert.Throws<Uid.InvalidCharException>(() => new Uid("1.2.a"));
			Assert.Throws<Uid.OverflowException>(() => new Uid(new string('1', 65)));

			Assert.Same(TransferSyntax.WellKnownTSNs.ImplicitVrLittleEndian, TransferSyntax.WellKnownTSNs.Get(" 1.2.840.10008.1.2 "));
			Assert.True(TransferSyntax.WellKnownTSNs.Get("1.2.840.10008.1.2.5").Compressed);
			Assert.Null(TransferSyntax.WellKnownTSNs.Get("9.9"));

			DicomTextEncoding encoding = new DicomTextEncoding();
			encoding.DicomCharacterSet = "iso_ir 100 ";
			Assert.Equal("é", encoding.Encoding.GetString(new byte[] { 0xE9 }));
			encoding.DicomCharacterSet = "ISO_IR 999";
			Assert.Equal(System.Text.Encoding.ASCII, encoding.Encoding);
		}
	}
}

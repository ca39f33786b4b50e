/*
 * Exercises the DICOM layer end to end. Synthetic files built with DicomFile are saved, then read
 * back through DicomFile.Parse, DICOMParser, DicomImageReader or the stream reader and writer, and
 * the values and pixels are compared with what was written. Several theories run once for the UID
 * in DicomFile.Explicit and once for DicomFile.Implicit, so both encodings must meet the same
 * expectations. The codec test feeds pinned arrays straight through RLE and RGBCodec. The last
 * test covers UIDs, the tokenizer, transfer syntax lookup and character set decoding.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DORLELIO.CT.WELRADOR.Definition;
using DORLELIO.CT.WELRADOR.Dicom;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	/// <summary>
	/// Each test gets its own dir from TempFolder, deleted on Dispose, so every test can reuse the
	/// name a.dcm without clashing.
	/// </summary>
	public class DicomTests : TempFolder
	{
		/// <summary>
		/// Marshal.Copy has no ushort overload, hence the short buffer and the cast back. For
		/// example, a stored 0x8000 read as -32768 becomes 32768 again. Lock and Unlock bracket the
		/// copy.
		/// </summary>
		private static ushort[] Pixels(Dicom.Image image, int count)
		{
			short[] values = new short[count];
			Marshal.Copy(image.Lock(), values, 0, count);
			image.Unlock();
			return Array.ConvertAll(values, v => (ushort)v);
		}

		/// <summary>
		/// Runs the same reads once per transfer syntax held in DicomFile.Explicit and
		/// DicomFile.Implicit.
		/// </summary>
		[Theory]
		[InlineData(DicomFile.Explicit)]
		[InlineData(DicomFile.Implicit)]
		public void ParseGivesTheFilesValues(string transferSyntax)
		{
			string path = Path.Combine(dir, "a.dcm");
			// The name is given as raw bytes so the non-ASCII byte 0xF6 reaches the file
			// unchanged. With Specific Character Set ISO_IR 100 the parse must decode it as ö, as
			// the first assert expects.
			DicomFile.Slice(4, 6, 9, -12.5, 100).Add(0x00080005, "CS", "ISO_IR 100")
				.Add(0x00100010, "PN", new byte[] { (byte)'D', 0xF6, (byte)'e', (byte)'^', (byte)'J', (byte)'o' }).Save(path, transferSyntax);

			MetaData ds = DicomFile.Parse(path, false);

			Assert.Equal("D\u00F6e^Jo", Modules.GetPatientsName(ds));
			Assert.Equal(4, Modules.GetRows(ds));
			Assert.Equal(6, Modules.GetColumns(ds));
			// Spacing, position, rescale intercept and series number are not passed to Slice, so
			// these asserts pin the values it writes by default.
			Assert.Equal(new[] { 0.5, 0.75 }, Modules.GetPixelSpacing(ds));
			Assert.Equal(-12.5, Modules.GetSliceLocation(ds));
			Assert.Equal(new[] { -125, -125, -12.5 }, Modules.GetImagePositionPatient(ds));
			Assert.Equal(-1024, Modules.GetRescaleIntercept(ds));
			Assert.Equal(3, Modules.GetSeriesNumber(ds));
			// The instance number comes back as the string "9", not as an int.
			Assert.Equal("9", Modules.GetInstanceNumber(ds));
		}

		[Fact]
		public void ParseReadsSequencesDateTimesAndImplicitElements()
		{
			string path = Path.Combine(dir, "a.dcm");
			// A null VR makes the helper write Rows with no VR, in the implicit form. The assert
			// on items[1] shows the parser still reads the two bytes as 64.
			byte[] implicitRows = new DicomFile().Add(0x00280010, null, BitConverter.GetBytes((ushort)64)).Item();
			// The first item nests an undefined-length sequence ahead of an IS element, so the
			// reader must find the end of the inner sequence to reach the 7 that follows it.
			byte[] nested = new DicomFile().AddUndefinedLength(0x00081199, new DicomFile().Add(0x00081150, "UI", "1.2.3").Item())
				.Add(0x00081160, "IS", "7").Item();
			// Concatenating the two item byte arrays gives the outer undefined-length sequence
			// exactly two items. The DT with .25 seconds must come back as 250 ms, and the one
			// with a +0100 offset and no fraction as 0 ms. The private element with no VR and raw
			// ASCII bytes must not stop the parse.
			DicomFile.Slice(2, 2, 1, 0, 0).AddUndefinedLength(0x00081140, nested.Concat(implicitRows).ToArray())
				.Add(0x0008002A, "DT", "20260102101500.25").Add(0x0008002B, "DT", "20260102101500+0100")
				.Add(0x00091001, null, System.Text.Encoding.ASCII.GetBytes("ABCDEF")).Save(path);

			MetaData ds = DicomFile.Parse(path, false);
			// GetUnsafe returns the sequence as a MetaData array with one entry per item.
			MetaData[] items = (MetaData[])ds.GetUnsafe(0x00081140);
			Assert.Equal(2, items.Length);
			// The IS text "7" is stored as a boxed int, so it equals the int literal 7.
			Assert.Equal(7, items[0].GetUnsafe(0x00081160));
			Assert.Equal(64, Modules.GetRows(items[1]));
			Assert.Equal(250, ((DateTime)ds.GetUnsafe(0x0008002A)).Millisecond);
			Assert.Equal(0, ((DateTime)ds.GetUnsafe(0x0008002B)).Millisecond);
			Assert.Equal("Doe^Jane", Modules.GetPatientsName(ds));

			// These two parses show elements tagged below DataSetStartTag are left out. Patient
			// name 0x00100010 is at or above 0x00100000 and is kept. Rows 0x00280010 is below
			// 0x7FF00000, so Get returns null.
			DICOMParser parser = new DICOMParser { DataSetStartTag = 0x00100000 };
			using (FileStream s = File.OpenRead(path))
				parser.ParseStream(s, false, false, true);
			Assert.Equal("Doe^Jane", Modules.GetPatientsName(parser.DataSet));
			parser.DataSetStartTag = 0x7FF00000;
			using (FileStream s = File.OpenRead(path))
				parser.ParseStream(s, false, false, true);
			Assert.Null(parser.DataSet.Get(DicomDictionary.ROWS));

			// An unknown transfer syntax UID in the saved file makes Parse throw an
			// ApplicationException whose message names the transfer syntax.
			DicomFile.Slice(2, 2, 1, 0, 0).Save(path, "1.2.3.4");
			Assert.Contains("transfer syntax", Assert.Throws<ApplicationException>(() => DicomFile.Parse(path, false)).Message);
		}

		[Fact]
		public void ReadImageGivesPixelsPathAndMetaData()
		{
			string path = Path.Combine(dir, "a.dcm");
			DicomFile.Slice(4, 6, 1, 0, 100).Save(path);

			Dicom.Image image = new DicomImageReader().Read(path);

			// The reader keeps the source path and the parsed metadata together with the pixels.
			Assert.Equal(path, image.Path);
			Assert.Equal(6, Modules.GetColumns(image.MetaData));
			// Slice's last argument is the first pixel value, so the 4x6 image holds 100 through
			// 123 in order.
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

			// The source is parsed with true, the written copy with false. The test only requires
			// the copy to give the same values as the source.
			new DICOMWriter().SaveMetaDataAs(copy, DicomFile.Parse(path, true));
			MetaData ds = DicomFile.Parse(copy, false);

			Assert.Equal("Doe^Jane", Modules.GetPatientsName(ds));
			Assert.Equal(-12.5, Modules.GetSliceLocation(ds));
			Assert.Equal(new[] { 0.5, 0.75 }, Modules.GetPixelSpacing(ds));
			Assert.Equal(6, Modules.GetColumns(ds));
		}

		[Theory]
		[InlineData(DicomFile.Explicit)]
		[InlineData(DicomFile.Implicit)]
		public void WrittenSequenceLengthsMatchTheirItems(string transferSyntax)
		{
			// Writer and reader below share this one TransferSyntax object, so both use the same
			// encoding.
			TransferSyntax tsn = TransferSyntax.WellKnownTSNs.Get(transferSyntax);
			MetaData ds = new MetaData(), first = new MetaData(), second = new MetaData();
			first.Set(DicomDictionary.ROWS, 64);
			second.Set(DicomDictionary.COLUMNS, 32);
			ds.Set(DicomDictionary.ICON_IMAGE_SEQUENCE, new[] { first, second });
			ds.Set(DicomDictionary.PATIENTS_NAME, "Doe^Jane");
			MemoryStream stream = new MemoryStream();
			// With EmitExpliciteSequenceLength the sequence and its items are written with fixed
			// lengths. The patient name after the sequence reads back only if those lengths match
			// the bytes of the two items.
			new Dicom.StreamWriter(stream, tsn) { EmitExpliciteSequenceLength = true }.Write(ds, 0);

			stream.Position = 0;
			MetaData back = new Dicom.StreamReader(stream, tsn) { LoadThumbnail = true }.Deserialize(0, uint.MaxValue);
			MetaData[] items;
			Assert.True(back.Get(DicomDictionary.ICON_IMAGE_SEQUENCE, out items));
			Assert.Equal(new[] { 64, 32 }, new[] { Modules.GetRows(items[0]), Modules.GetColumns(items[1]) });
			Assert.Equal("Doe^Jane", Modules.GetPatientsName(back));

			MemoryStream vr = new MemoryStream();
			// Writing a VR on its own emits just its two ASCII letters.
			new Dicom.StreamWriter(vr, tsn).Write(VR.US);
			Assert.Equal("US", System.Text.Encoding.ASCII.GetString(vr.ToArray()));
		}

		[Theory]
		[InlineData(false, false)]
		[InlineData(true, false)]
		[InlineData(true, true)]
		public unsafe void ImageWrittenToBufferReadsBackToTheSamePixels(bool compress, bool noise)
		{
			string path = Path.Combine(dir, "a.dcm"), copy = Path.Combine(dir, "b.dcm");
			DicomFile slice = DicomFile.Slice(64, 64, 1, 0, 0);
			slice.Add(0x00290010, "LO", "ELSCINT1").Add(0x00291010, "LO", "private value");
			slice.Save(path);
			Dicom.Image image = new DicomImageReader().Read(path);
			ushort[] pixels = Pixels(image, 64 * 64);
			// Noise is a multiply-and-modulo scramble. The other pattern is smooth: a base of
			// 1000, a step of 300 from column 32 on, plus the row index. For example, i = 100 (row
			// 1, column 36) gives 1000 + 300 + 1 = 1301.
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = noise ? (ushort)(i * 40503 % 65521) : (ushort)(1000 + (i % 64 < 32 ? 0 : 300) + i / 64);

			// The buffer allows 4 bytes per pixel plus 4096, well over the raw 8192 bytes of pixel
			// data.
			byte[] buffer = new byte[64 * 64 * 4 + 4096];
			int written;
			// Pinning keeps both arrays in place while the writer reads through p and writes
			// through b.
			fixed (ushort* p = pixels)
			fixed (byte* b = buffer)
				new DICOMWriter().SaveImageToBuffer(image.MetaData, (IntPtr)p, compress, false, (IntPtr)b, buffer.Length, out written);

			// The written length is a multiple of 512. It falls below the raw 64*64*2 bytes only
			// when compression is on and the pattern is smooth.
			Assert.Equal(0, written % 512);
			Assert.Equal(compress && !noise, written < 64 * 64 * 2);
			File.WriteAllBytes(copy, buffer.Take(written).ToArray());
			Dicom.Image back = new DicomImageReader().Read(copy);
			Assert.Equal(pixels, Pixels(back, 64 * 64));
			string text;
			// The compression-type tag is present exactly when compressed output was kept, so
			// noise with compress on is stored uncompressed.
			Assert.True(back.MetaData.Get(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, out text) == (compress && !noise));
		}

		[Fact]
		public unsafe void RleAndRgbCodecsRoundTrip()
		{
			// The first 500 words repeat one value and the rest cycle through seven values, so RLE
			// must shrink the 2000 input bytes to fewer than 1000.
			ushort[] words = new ushort[1000];
			for (int i = 0; i < words.Length; i++)
				words[i] = (ushort)(i < 500 ? 40 : 40000 + i % 7);
			ushort[] decoded = new ushort[words.Length];
			byte[] encoded = new byte[words.Length * 2];
			long length;
			fixed (ushort* w = words) fixed (ushort* d = decoded) fixed (byte* e = encoded)
			{
				// Encode takes the byte count, 2000 here, and returns the encoded length that
				// Decode then needs.
				length = new RLE().Encode((IntPtr)w, words.Length * 2, (IntPtr)e);
				new RLE().Decode((IntPtr)e, length, (IntPtr)d, words.Length * 2);
			}
			Assert.True(length < words.Length);
			Assert.Equal(words, decoded);

			// 300 bytes as 100 triples: the first byte of each is 200, the other two are 10 in the
			// first half and 20 after. Decoding must restore every byte.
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
			// A generated UID is the fixed root shown followed by the argument 7.
			Assert.StartsWith("1.3.46.670589.33.7.", Uid.Generate(7).ToString());
			// Leading spaces and a trailing NUL are stripped. A letter raises
			// InvalidCharException, and 65 digits, one past the DICOM limit of 64, raise
			// OverflowException.
			Assert.Equal("1.2.3", new Uid(" 1.2.3\0").ToString());
			Assert.Throws<Uid.InvalidCharException>(() => new Uid("1.2.a"));
			Assert.Throws<Uid.OverflowException>(() => new Uid(new string('1', 65)));
			// Runs of spaces separate tokens, so " a  b " gives two.
			DICOM.SupportClass.Tokenizer tokens = new DICOM.SupportClass.Tokenizer(" a  b ");
			Assert.Equal(2, tokens.Count);
			Assert.Equal("a", tokens.NextToken());

			// Get trims the UID and returns the shared well-known instance itself. An unknown UID
			// gives null.
			Assert.Same(TransferSyntax.WellKnownTSNs.ImplicitVrLittleEndian, TransferSyntax.WellKnownTSNs.Get(" 1.2.840.10008.1.2 "));
			Assert.True(TransferSyntax.WellKnownTSNs.Get("1.2.840.10008.1.2.5").Compressed);
			Assert.Null(TransferSyntax.WellKnownTSNs.Get("9.9"));

			// The character set name matches regardless of case and trailing space, so 0xE9
			// decodes to é. An unknown name falls back to ASCII.
			DicomTextEncoding encoding = new DicomTextEncoding();
			encoding.DicomCharacterSet = "iso_ir 100 ";
			Assert.Equal("é", encoding.Encoding.GetString(new byte[] { 0xE9 }));
			encoding.DicomCharacterSet = "ISO_IR 999";
			Assert.Equal(System.Text.Encoding.ASCII, encoding.Encoding);
		}
	}
}

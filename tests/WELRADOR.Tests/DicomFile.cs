using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DORLELIO.CT.WELRADOR.Tests
{
	/// <summary>
	/// Writes small Part-10 files for the tests: explicit meta header, then the data set in
	/// explicit or implicit VR little endian.
	/// </summary>
	public class DicomFile
	{
		public const string Explicit = "1.2.840.10008.1.2.1", Implicit = "1.2.840.10008.1.2";
		private readonly SortedDictionary<uint, KeyValuePair<string, byte[]>> elements = new SortedDictionary<uint, KeyValuePair<string, byte[]>>();
		private readonly HashSet<uint> undefinedLength = new HashSet<uint>();

		public DicomFile Add(uint tag, string vr, byte[] value)
		{
			elements[tag] = new KeyValuePair<string, byte[]>(vr, value);
			return this;
		}

		public DicomFile Add(uint tag, string vr, string value)
		{
			if (value.Length % 2 == 1)
				value += vr == "UI" ? "\0" : " ";
			return Add(tag, vr, Encoding.ASCII.GetBytes(value));
		}

		public DicomFile Remove(uint tag)
		{
			elements.Remove(tag);
			return this;
		}

		public DicomFile Add(uint tag, ushort value)
		{
			return Add(tag, "US", BitConverter.GetBytes(value));
		}

		/// <summary>
		/// A sequence of undefined length: the items, then a sequence delimiter.
		/// </summary>
		public DicomFile AddUndefinedLength(uint tag, byte[] items, string vr = "SQ")
		{
			undefinedLength.Add(tag);
			return Add(tag, vr, items.Concat(new byte[] { 0xFE, 0xFF, 0xDD, 0xE0, 0, 0, 0, 0 }).ToArray());
		}

		public static byte[] Words(ushort[] values)
		{
			byte[] bytes = new byte[values.Length * 2];
			Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
			return bytes;
		}

		/// <summary>
		/// A 16-bit CT slice whose pixel (x, y) is seed + y * columns + x.
		/// </summary>
		public static DicomFile Slice(int rows, int columns, int instance, double location, int seed)
		{
			ushort[] pixels = new ushort[rows * columns];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = (ushort)(seed + i);
			return new DicomFile()
				.Add(0x00080008, "CS", "ORIGINAL\\PRIMARY\\AXIAL")
				.Add(0x00080018, "UI", "1.2.3.4.5." + instance)
				.Add(0x00080020, "DA", "20260102")
				.Add(0x00080022, "DA", "20260103")
				.Add(0x00080032, "TM", "101500")
				.Add(0x00080033, "TM", (101500 + instance).ToString())
				.Add(0x00080060, "CS", "CT")
				.Add(0x00081030, "LO", "Head study")
				.Add(0x0008103E, "LO", "Axial 5 mm")
				.Add(0x00100010, "PN", "Doe^Jane")
				.Add(0x00100020, "LO", "PID042")
				.Add(0x00104000, "UT", new string('c', 300))
				.Add(0x00180060, "DS", "120")
				.Add(0x00185100, "CS", "HFS")
				.Add(0x00200010, "SH", "77")
				.Add(0x00200011, "IS", "3")
				.Add(0x00200013, "IS", instance.ToString())
				.Add(0x00200032, "DS", "-125\\-125\\" + location)
				.Add(0x00201041, "DS", location.ToString())
				.Add(0x00280002, 1)
				.Add(0x00280004, "CS", "MONOCHROME2")
				.Add(0x00280010, (ushort)rows)
				.Add(0x00280011, (ushort)columns)
				.Add(0x00280030, "DS", "0.5\\0.75")
				.Add(0x00280100, 16)
				.Add(0x00280101, 12)
				.Add(0x00281052, "DS", "-1024")
				.Add(0x00281053, "DS", "1")
				.Add(0x00540081, (ushort)1)
				.Add(0x7FE00010, "OW", Words(pixels));
		}

		/// <summary>
		/// Slices 0..count-1 of size rows x columns in dir, named so that a plain name order is
		/// not the instance order; slice i has the given location and pixel seed 1000 i.
		/// </summary>
		public static string[] Series(string dir, int count, int rows, int columns, Func<int, double> location)
		{
			string[] files = new string[count];
			for (int i = 0; i < count; i++)
			{
				files[i] = Path.Combine(dir, (count - i) + "x" + i + ".dcm");
				Slice(rows, columns, i + 1, location(i), 1000 * i).Save(files[i]);
			}
			return files;
		}

		/// <summary>
		/// The elements as one sequence item (explicit VR little endian).
		/// </summary>
		public byte[] Item()
		{
			MemoryStream body = new MemoryStream();
			foreach (var e in elements)
				Write(body, e.Key, e.Value.Key, e.Value.Value, true, undefinedLength.Contains(e.Key));
			MemoryStream item = new MemoryStream();
			Write(item, 0xFFFEE000, null, body.ToArray(), false, false);
			return item.ToArray();
		}

		public static DORLELIO.CT.WELRADOR.Definition.MetaData Parse(string path, bool loadPixelData)
		{
			using (FileStream s = File.OpenRead(path))
			{
				Dicom.DICOMParser parser = new Dicom.DICOMParser();
				parser.ParseStream(s, loadPixelData, false, true);
				return parser.DataSet;
			}
		}

		public void Save(string path, string transferSyntax = Explicit)
		{
			MemoryStream meta = new MemoryStream();
			Write(meta, 0x00020010, "UI", Encoding.ASCII.GetBytes(transferSyntax + (transferSyntax.Length % 2 == 1 ? "\0" : "")), true, false);
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write(new byte[128]);
				w.Write(Encoding.ASCII.GetBytes("DICM"));
				Write(w.BaseStream, 0x00020000, "UL", BitConverter.GetBytes((uint)meta.Length), true, false);
				meta.WriteTo(w.BaseStream);
				foreach (var e in elements)
					Write(w.BaseStream, e.Key, e.Value.Key, e.Value.Value, transferSyntax != Implicit, undefinedLength.Contains(e.Key));
			}
		}

		private static void Write(Stream s, uint tag, string vr, byte[] value, bool explicitVr, bool undefined)
		{
			BinaryWriter w = new BinaryWriter(s);
			uint length = undefined ? 0xFFFFFFFF : (uint)value.Length;
			w.Write((ushort)(tag >> 16));
			w.Write((ushort)tag);
			if (!explicitVr || vr == null)	// a null VR writes an implicit-VR element
				w.Write(length);
			else
			{
				w.Write(Encoding.ASCII.GetBytes(vr));
				if (vr == "OB" || vr == "OW" || vr == "SQ" || vr == "UN" || vr == "UT")
				{
					w.Write((ushort)0);
					w.Write(length);
				}
				else
					w.Write((ushort)value.Length);
			}
			w.Write(value);
			w.Flush();
		}
	}
}

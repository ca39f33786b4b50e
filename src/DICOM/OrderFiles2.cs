/*
 * Orders DICOM file paths by their instance number (0020,0013) alone. The constructor opens each
 * path into the shared stream f. getAll walks its tags until that number is stored in sliceNumber
 * at index fileNumber, or until pixel data or the end of the file is reached. The paths are then
 * ordered by those numbers into Files. No slice location or patient position is read during
 * construction, and nothing is reversed. The read helpers share f, location and elementLength,
 * with location kept equal to the stream offset so that skipped values can be passed by seeking.
 */
using DORLELIO.CT.WELRADOR.Utility;
using System;
using System.IO;
using DORLELIO.CT.WELRADOR.Dialogs;

namespace DORLELIO.CT.WELRADOR.DICOM
{
    
	public class OrderFiles2
	{
		/// <summary>
		/// Null when the constructor got a null array.
		/// </summary>
		public string[] Files
		{
			get
			{
				return files;
			}
		}

		private const int ID_OFFSET = 128;
		private const int IMPLICIT_VR = 11565;
		private const string DICM = "DICM";
		private string[] files;
		private string[] sourceFiles;
		private int[] sliceNumber;
		private int fileNumber;
		private string orientation;
		private double tablePosition1;
		private double tablePosition2;
		private BufferedStream f;
		private bool littleEndian = true;
		/// <summary>
		/// Raised by every read helper; skipped values are passed by seeking to it.
		/// </summary>
		private int location;
		private int elementLength;
		private int vr;
		private byte[] vrLetters = new byte[2];
		private bool moretags = true;
		/// <summary>
		/// Once set by any file, it stays set for later files read by the same instance.
		/// </summary>
		private bool oddLocations;
		private static char[] buf8 = new char[8];
		private char[] buf10;
        private static readonly char[] hexDigits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
		
		public OrderFiles2(string[] files)
		{
			// Only null returns early; there is no check that the first path exists, so a missing
			// file throws from FileStream.
			if (files == null)
			{
				return;
			}
            sourceFiles = files;
			sliceNumber = new int[files.Length];

			WorkingProgressBar progressBar = new WorkingProgressBar();
			progressBar.Activate();

			progressBar.Steps = files.Length;
			progressBar.Show();
			progressBar.Refresh();
			foreach (string file in files)
			{
				// A failure closes the stream and the progress bar and rethrows, so no instance is
				// returned.
				try { f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read)); getAll(file); }
				catch { if (f != null) f.Close(); progressBar.Close(); throw; }
				f.Close();
				progressBar.Increment();
				fileNumber = (fileNumber + 1);
			}

            // sliceNumber and sourceFiles share indexes, so the index built from the numbers
            // applies to the paths.
            int[] sortIndex = Utility.Array.GetSortIndex(sliceNumber);
            this.files = Utility.Array.Sort(sourceFiles, sortIndex);
            
			progressBar.Increment();
			progressBar.Close();
		}

		private string GetString(int length)
		{
			if (length < 0 || length > f.Length - f.Position)
				throw new System.IO.IOException("unexpected EOF");
			byte[] buf = new byte[length];
			int pos = 0;
			int len;
			while (pos < length)
			{
				// Read may return fewer bytes than asked, so it repeats until the buffer is full.
				len = f.Read(buf, pos, length - pos);
				if (len <= 0)
					throw new System.IO.IOException("unexpected EOF");
				pos += len;
			}
			location += length;
			char[] chars= new char[length];
			for (int i = 0; i < length; i++)
				chars[i]= (char) buf[i];
			return new String(chars);
		}
		
		/// <summary>  Reads an unsigned byte.  </summary>
		private int GetByte()
		{
			int i = f.ReadByte();
			if (i == - 1)
				throw new System.IO.IOException("unexpected EOF");
			location++;
			return i;
		}
		
		/// <summary>  Reads two unsigned bytes.  </summary>
		private int GetShort()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			if (littleEndian)
				return ((b1 << 8) + b0);
			else
				return ((b0 << 8) + b1);
		}
		
		/// <summary>  Reads four unsigned bytes.  </summary>
		private int GetInt()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			if (littleEndian)
				return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
			else
				return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
		}
		
		/// <summary>  Reads unsigned shorts and returns their upper bytes.  </summary>
		private sbyte[] GetLut(int length)
		{
			if ((length & 1) != 0)
			{
				GetString(length);
				return null;
			}
			length /= 2;
			sbyte[] lut = new sbyte[length];
			for (int i = 0; i < length; i++)
				lut[i] = (sbyte)(SupportClass.URShift(GetShort(), 8));
			return lut;
		}
		
		/// <summary>  Reads an element length  </summary>
		private int GetLength()
		{
			// The first two bytes, with the first as the high byte, form vr and are matched
			// against VRTYPE; the next two are a 16-bit length or reserved bytes.
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			
			// Explicit VR
			vr = ((b0 << 8) + b1);
			switch (vr)
			{
				
				case (int)VRTYPE.QQ:
				case (int)VRTYPE.AE:
				case (int)VRTYPE.AS:
				case (int)VRTYPE.AT:
				case (int)VRTYPE.CS:
				case (int)VRTYPE.DA:
				case (int)VRTYPE.DS:
				case (int)VRTYPE.DT:
				case (int)VRTYPE.FD:
				case (int)VRTYPE.FL:
				case (int)VRTYPE.IS:
				case (int)VRTYPE.LO:
				case (int)VRTYPE.LT:
				case (int)VRTYPE.PN:
				case (int)VRTYPE.SH:
				case (int)VRTYPE.SL:
				case (int)VRTYPE.SS:
				case (int)VRTYPE.ST:
				case (int)VRTYPE.TM:
				case (int)VRTYPE.UI:
				case (int)VRTYPE.UL:
				case (int)VRTYPE.US:
					
					// Short-form VRs: little-endian bytes 0x0A, 0x00 give 10.
					if (littleEndian)
						return ((b3 << 8) + b2);
					else
						return ((b2 << 8) + b3);
				
				case (int)VRTYPE.OB:
				case (int)VRTYPE.OW:
				case (int)VRTYPE.UN:
				case (int)VRTYPE.UT:
					if (b2 == 0 || b3 == 0)
					{
						return GetInt();
					}
					else
					{
						vr = IMPLICIT_VR;
						if (littleEndian)
							return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
						else
							return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
					}
				
				// Only the four length bytes after the VR are skipped, so the walk continues
				// inside the sequence at its first item.
				case (int)VRTYPE.SQ:
					return 4;
				
				default: 
					// Unrecognised letters are read as an implicit-VR 32-bit length: little-endian
					// 0x0A, 0, 0, 0 gives 10.
					vr = IMPLICIT_VR;
					if (littleEndian)
						return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
					else
						return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
				
			}
		}
		
		/// <summary>  Get next tag  </summary>
		private int GetNextTag()
		{
			// Checked before reading, so a file that ends right after an element ends the walk
			// instead of throwing.
			if (f.Length == f.Position)
			{
				// at End of File?
				moretags = false;
				return 0;
			}
			
			int groupWord = GetShort();
			int elementWord = GetShort();
			int tag = (groupWord << 16) | elementWord;
			if (groupWord == 0xfffe)
			{
				GetByte();
				GetByte();
				GetByte();
				GetByte();
				// upper two bytes of delemination tag are always 0; a sequence delimiter
				// (fffe,e0dd) ends only its sequence, and the walk goes on after it
				elementLength = 0;
				return tag;
			}
			
			elementLength = GetLength();

			// Lengths of 13 turn into 10 unless an odd tag offset was seen earlier.
			if (elementLength == 13 && !oddLocations)
				elementLength = 10;
			if (elementLength == - 1)
				elementLength = 0;
			// Any other negative value comes from a raw length of 0x80000000 or more.
			if (elementLength < 0)
				throw new System.IO.IOException("invalid element length");
			return tag;
		}

		private double stringToDouble(string s)
		{
			double d = 0.0;
			try
			{
				// Invariant culture keeps "12.5" parsing the same under any locale; bad text gives
				// 0.0.
				d = Double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (System.FormatException)
			{
				d = 0.0;
			}
			return d;
		}

		private string i2hex(int i)
		{
			for (int pos = 7; pos >= 0; pos--)
			{
				buf8[pos] = hexDigits[i & 0xf];
				i = SupportClass.URShift(i, 4);
			}
			return new String(buf8);
		}

		/// <summary>
		/// Writes group, comma, element and a space: 0x00185100 gives "0018,5100 " plus a null
		/// char, as the eleventh place is never written.
		/// </summary>
		private string Tag2hex(int tag)
		{
			if (buf10 == null)
			{
				buf10 = new char[11];
				buf10[4] = ',';
				buf10[9] = ' ';
			}
			int pos = 8;
			while (pos >= 0)
			{
				buf10[pos] = hexDigits[tag & 0xf];
				tag = SupportClass.URShift(tag, 4);
				pos--;
				if (pos == 4)
					pos--;  // skip comma
			}
			return new String(buf10);
		}

		private void getAll(string file)
		{
			location = 0;
			long offset = ID_OFFSET;
			moretags = true;
			// Seek returns the new position, so only the distance actually moved is subtracted.
			while (offset > 0)
			{
				long start = f.Position;
				offset -= f.Seek(offset, SeekOrigin.Current) - start;
			}
			location += ID_OFFSET;
			// Files shorter than 132 bytes throw here; without the marker, the walk restarts at
			// offset 0 with no preamble.
			if (!GetString(4).Equals(DICM))
			{
				f.Close();
				f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				location = 0;
			}
			
			while (moretags)
			{
				int tag = GetNextTag();
				Tag2hex(tag);
				if ((location & 1) != 0)
					oddLocations = true;
				switch (tag)
				{
					
					case 0x00200013: // (0020,0013) InstanceNr
						
						string s = GetString(elementLength);
						// "12" gives 12, "3.7" truncates to 3, and unparseable text gives 0.
						sliceNumber[fileNumber] = (int) stringToDouble(s);
						moretags = false; // end of all info needed
						break;
					
					
					case 0x7FE00010: // start of raw data
						
						moretags = false;
						break;
					
					
					default: 
						
						// A header ending at 140 with length 10 moves the next read to 150.
						location += elementLength;
						f.Position = location;
						break;
					
				}
			}
		}
		
		private int GetPosition(int pos)
		{
			if (sliceNumber == null)
				return - 1;
			for (int i = 0; i < sliceNumber.Length; i++)
			{
				if (pos < sliceNumber[i])
					return i;
			}
			return - 1;
		}
		
		/// <summary>
		/// Keeps sliceNumber and files paired: for {1, 3, 5}, pos 4 is passed to Insert with index
		/// 2, while pos 5 is appended.
		/// </summary>
		private void PlacePosition(int pos)
		{
			int loc = GetPosition(pos);
			string file = sourceFiles[fileNumber];
			
			if (loc == -1)
			{
				sliceNumber = Utility.Array.AppendToArray(sliceNumber, pos);
				files = Utility.Array.AppendToArray(files, file);
			}
			else
			{
				sliceNumber = Utility.Array.Insert(sliceNumber, loc, pos);
				files = Utility.Array.Insert(files, loc, file);
			}
		}
		
		/// <summary>
		/// first chooses which table position gets the slice location; orientation keeps the
		/// patient position from the latest call that found the tag.
		/// </summary>
		private void getOrderInfo(string file, bool first)
		{
			location = 0;
			long offset = ID_OFFSET;
			moretags = true;
			while (offset > 0)
			{
				long start = f.Position;
				offset -= f.Seek(offset, SeekOrigin.Current) - start;
			}
			location += ID_OFFSET;
			if (!GetString(4).Equals(DICM))
			{
				f.Close();
				f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				location = 0;
			}
			
			// Unlike getAll, this walk continues past the wanted tags until pixel data or the end
			// of the file, on past any sequence delimiter.
			while (moretags)
			{
				int tag = GetNextTag();
				Tag2hex(tag);
				if ((location & 1) != 0)
					oddLocations = true;
				switch (tag)
				{
					
					case 0x00201041:  // (0020,1041) Slice Location
						string pos = GetString(elementLength);
						double position = stringToDouble(pos);
						if (first)
						{
							tablePosition1 = position;
						}
						else
						{
							tablePosition2 = position;
						}
						
						break;
					

					case 0x00185100: // (0018,5100) Patient Position
						// Trim removes padding so values compare without trailing spaces.
						orientation = GetString(elementLength).Trim();
						break;

					
					case 0x7FE00010: // start of raw data
						moretags = false;
						break;
					
					
					default: 
						
						location += elementLength;
						f.Position = location;
						break;
					
				}
			}
		}
		
		public void Help()
		{
		}
		
		public void About()
		{
			Console.WriteLine("Author: Alex Sample");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Sample Imaging Corp - WELRADOR");
		}

	}
}

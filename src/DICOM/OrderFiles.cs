/*
 * Puts DICOM file paths into slice order. The constructor opens each file into the shared stream
 * f, and getAll walks its tags until the instance number (0020,0013) lands in sliceNumber at index
 * fileNumber, or until it meets pixel data or the end of the file. After the paths are ordered by
 * those numbers, getOrderInfo reads slice location and patient position from the first and last
 * path, and the list is reversed when those values call for it. The readers share f, location and
 * elementLength. location must track the stream offset, because skipped values are passed by
 * seeking to it.
 */
using DORLELIO.CT.WELRADOR.Utility;
using System;
using System.IO;
using DORLELIO.CT.WELRADOR.Dialogs;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	public class OrderFiles
	{

		/// <summary>
		/// Length of the preamble that comes before the DICM marker of a DICOM Part 10 file.
		/// </summary>
		private const int ID_OFFSET = 128;
		private const int IMPLICIT_VR = 11565;
		private const string DICM = "DICM";
		private string[] files;
		private string[] sourceFiles;
		/// <summary>
		/// Parallel to sourceFiles by index; a file without tag (0020,0013) leaves its entry at 0.
		/// </summary>
		private int[] sliceNumber;
		private int fileNumber;
		private string orientation;
		/// <summary>
		/// Both stay 0.0 if neither file has tag (0020,1041), which makes the reversal test false.
		/// </summary>
		private double tablePosition1;
		private double tablePosition2;

		public string[] Files
		{
			get
			{
				return files;
			}
		}
		private BufferedStream f;
		private bool littleEndian = true;
		private int location;
		private int elementLength;
		private int vr;
		private byte[] vrLetters = new byte[2];
		private bool moretags = true;
		/// <summary>
		/// Never reset, so it carries over to later files read by the same instance.
		/// </summary>
		private bool oddLocations;
		private static char[] buf8 = new char[8];
		private char[] buf10;
        private static readonly char[] hexDigits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

		public OrderFiles(string[] files)
		{
			if (files == null || files.Length == 0)
			{
				return;
			}
			sourceFiles = files;
			sliceNumber = new int[files.Length];
			
			WorkingProgressBar progressBar = new WorkingProgressBar();
			progressBar.Activate();
			
			// One step per file plus one per getOrderInfo pass: 10 paths give 12 steps.
			progressBar.Steps = files.Length+2;
			progressBar.Show();
			progressBar.Refresh();
			
			// Only the first path is checked; if it is missing, nothing is read and Files stays
			// null.
			FileInfo fi = new FileInfo(files[0]);
			if (fi.Exists)
			{
				foreach (string file in files)
				{
					try { f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read)); getAll(file); }
					catch { if (f != null) f.Close(); progressBar.Close(); throw; }
					f.Close();
					progressBar.Increment();
					fileNumber = (fileNumber + 1);
				}

                int[] sortIndex = Utility.Array.GetSortIndex(sliceNumber);
                this.files = Utility.Array.Sort(sourceFiles, sortIndex);
                
				// The last pass runs second, so its patient position wins when both files carry
				// the tag; a single path is read twice.
				f = new BufferedStream(new FileStream(this.files[0], FileMode.Open, FileAccess.Read));
				try { getOrderInfo(this.files[0], true); }
				catch { f.Close(); progressBar.Close(); throw; }
				f.Close();
				progressBar.Increment();
				f = new BufferedStream(new FileStream(this.files[this.files.Length-1], FileMode.Open, FileAccess.Read));
				try { getOrderInfo(this.files[this.files.Length-1], false); }
				catch { f.Close(); progressBar.Close(); throw; }
				f.Close();
				progressBar.Increment();

				// Example: HFS with locations -50.0 then 100.0 reverses the array, as does FFS
				// with 100.0 then -50.0; other orientations or equal locations keep the order.
				if ((orientation == "FFS" && tablePosition1 > tablePosition2)
					|| (orientation == "HFS" && tablePosition1 < tablePosition2))
				{
					System.Array.Reverse(this.files);
				}
			}
			progressBar.Close();
		}

		private string GetString(int length)
		{
			// Fails before allocating on a negative length or one past the end of the stream;
			// length 0 gives an empty string.
			if (length < 0 || length > f.Length - f.Position)
				throw new System.IO.IOException("unexpected EOF");
			byte[] buf = new byte[length];
			int pos = 0;
			int len;
			while (pos < length)
			{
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
			// An odd length is still consumed to keep location in step, and gives null; otherwise
			// a short of 0x1234 yields 0x12.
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
					
					if (littleEndian)
						return ((b3 << 8) + b2);
					else
						return ((b2 << 8) + b3);
				case (int)VRTYPE.OB:
				case (int)VRTYPE.OW:
				case (int)VRTYPE.UN:
				case (int)VRTYPE.UT:
					// With a zero among the reserved bytes, a 32-bit length follows; otherwise the
					// four bytes already read are taken as an implicit-VR length.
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
				
				// Returning 4 makes the walk skip only the length bytes that follow, so the next
				// tag read is the first item inside the sequence.
				case (int)VRTYPE.SQ:
					return 4;
				
				default: 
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
				// Item and delimiter tags carry no VR; their length is discarded, so item contents
				// are walked tag by tag.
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

			// A length of 13 becomes 10 while no odd tag offset has been seen.
			if (elementLength == 13 && !oddLocations)
				elementLength = 10;
			// An all-ones length comes out of the shifts as -1 and becomes 0, so the contents
			// after it are walked; lengths of 0x80000000 or more throw.
			if (elementLength == - 1)
				elementLength = 0;
			if (elementLength < 0)
				throw new System.IO.IOException("invalid element length");
			return tag;
		}

		private double stringToDouble(string s)
		{
			double d = 0.0;
			try
			{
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
			// Seek returns the new position, so the distance actually moved is subtracted until
			// 128 bytes are passed.
			while (offset > 0)
			{
				long start = f.Position;
				offset -= f.Seek(offset, SeekOrigin.Current) - start;
			}
			// GetString then adds 4, so the first tag is read at 132; a file shorter than 132
			// bytes throws there.
			location += ID_OFFSET;
			// Without the marker, the file is reread from offset 0 as bare tags.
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
					
					// "3.7" truncates to 3; unparseable text gives 0, the same as a missing tag.
					case 0x00200013: // (0020,0013) InstanceNr
						
						string s = GetString(elementLength);
						sliceNumber[fileNumber] = (int) stringToDouble(s);
						moretags = false; // end of all info needed
						break;
					
					
					case 0x7FE00010: // start of raw data
						
						moretags = false;
						break;
					
					
					default: 
						
						// A header ending at 140 with length 10 puts the next read at 150.
						location += elementLength;
						f.Position = location;
						break;
					
				}
			}
		}
		
		/// <summary>
		/// Index of the first entry above pos, else -1: for {1, 3, 5}, 4 gives 2 and 5 gives -1.
		/// </summary>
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
			
			// The walk does not stop at the wanted tags. It runs to pixel data or the end of the
			// file, on past any sequence delimiter.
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
						// Trim drops padding so that "HFS " matches the constructor's test.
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

		/// <summary>
		/// Writes three fixed lines to the console.
		/// </summary>
		public void About()
		{
			Console.WriteLine("Author: Alex Sample");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Sample Imaging Corp - WELRADOR");
		}
	}
}

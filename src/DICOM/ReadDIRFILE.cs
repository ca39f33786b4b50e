using System;
using System.IO;
using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// Reads a DICOM directory index file and collects its series or image records. Parse state
	/// lives in fields, so calls must not overlap, and oddLocations carries over between files.
	/// </summary>
	public class ReadDIRFILE
	{
		private static readonly char[] hexDigits = 
			{'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F'};
		private static char[] buf8 = new char[8];

		private const int ID_OFFSET = 128;
		private const int IMPLICIT_VR = 0x2D2D;		// hyphens: '--'
		private const string DICM = "DICM";

		private bool littleEndian = true;
		private byte[] vrLetters = new byte[2];
		
		private bool moretags = true;

		//Variant modifications
		private Definition.SeriesLevelStructureCollection _seriesList;
		private Definition.ImageLevelStructureCollection _imageList;
		private string iDirectory;
		private BufferedStream f;
		private int location;	
		private int elementLength;		
		private int vr;					
		private bool oddLocations;
		private char[] buf10;

		
		public ReadDIRFILE()
		{
		}

		public SeriesLevelStructureCollection ReadSeriesLevel (string file)
		{
			moretags = true;
			_seriesList = new SeriesLevelStructureCollection();
			FileInfo fileInfo = new FileInfo (file);
			iDirectory = fileInfo.DirectoryName;
			f = new BufferedStream(new FileStream (file, FileMode.Open, FileAccess.Read));
			try { ReadSeriesLevelInternal (file); }
			finally { f.Close(); }
			return _seriesList;
		}
		public ImageLevelStructureCollection ReadImageLevel (string file)
		{
			moretags = true;
			_imageList = new ImageLevelStructureCollection();
			FileInfo fileInfo = new FileInfo (file);
			iDirectory = fileInfo.DirectoryName;
			f = new BufferedStream(new FileStream (file, FileMode.Open, FileAccess.Read));
			try { ReadImageLevelInternal (file); }
			finally { f.Close(); }
			return _imageList;
		}

		// Reads string of specified length, adssuming the current char in 'buffer'
		// is the first char of the string...
		string GetString(int length)
		{
			// Read may return fewer bytes than asked, hence the loop. Each byte maps to the char
			// of the same code with no text decoding, and a length of 0 yields an empty string.
			byte[] bytearray = new byte[length];
			int pos = 0;
			int readn;
			while(pos < length) {
				readn = f.Read(bytearray, pos, length-pos);
				if (readn <= 0)
					throw new IOException("unexpected EOF");
				pos += readn;
			}
			location += length;
			char[] charArray = new char[length];
			for (int i = 0; i < length; i++)
			{
				charArray[i] = (char)bytearray[i];
			}
			return new String(charArray);
		}

		int GetByte()
		{
			int b = f.ReadByte();
			if (b==-1)
				throw new IOException("unexpected EOF");
			location++;
			return b;
		}

		int GetShort()
		{
			int b0 = GetByte();
			int b1 = GetByte();

			if (littleEndian)
				return (b1<<8) + b0;
			else
				return (b0<<8) + b1;
		}

		/// <summary>
		/// A top byte of 0x80 or more gives a negative result, so a length of FF FF FF FF comes
		/// back as -1.
		/// </summary>
		int GetInt()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();

			if(littleEndian) 
				return (b3<<24) + (b2<<16) + (b1<<8) + b0;
			else
				return (b0<<24) + (b1<<16) + (b2<<8) + b3;
		}

		/// <summary>
		/// Odd lengths are consumed and give null. Otherwise each 16-bit value keeps its high byte,
		/// so 0x1234 gives 0x12.
		/// </summary>
		sbyte[] GetLut(int length)
		{
			if ((length&1) != 0) // odd
			{
				GetString(length);
				return null;
			}

			length /= 2;
			sbyte[] lut = new sbyte[length];

			for (int i=0; i < length; i++)
			{
				lut[i] = (sbyte)SupportClass.URShift(GetShort(), 8);
			}
			return lut;
		}

		// Rturns the next elements value length
		// (Assumes next chars in buffer to be value length)
		// Note: Implicit VR little endian files do not contain
		// enough information (basic offset), so we fake it 
		int GetLength()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			// We cannot know whether the VR is implicit or explicit
			// without the data dictionary...

			vr = ((b0 << 8) + b1);


			// The first two bytes are combined high byte first whatever the byte order, so for
			// explicit VR they form the two VR letters as one number to match against VRTYPE.
			// Anything not listed is treated as implicit VR.
			switch (vr)
			{
				case (int)VRTYPE.SQ:
					return 12;

				// Value length may follow in a 4 byte field
				case (int)VRTYPE.OB:
				case (int)VRTYPE.OW:
				case (int)VRTYPE.UN:
				case (int)VRTYPE.UT:
				{
					// Explicit long form has two reserved bytes and then a 4-byte length. If
					// either b2 or b3 is zero, the next four bytes are read as the length.
					// Otherwise the four bytes already read are taken as an implicit 32-bit
					// length.
					if (b2 == 0 || b3 == 0)
						return GetInt();
					vr = IMPLICIT_VR;
					if (littleEndian)
						return (b3<<24) + (b2<<16) + (b1<<8) + b0;
					else
						return (b0<<24) + (b1<<16) + (b2<<8) + b3;
				}
				// VR is explicit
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
				{
					// In the short explicit form the length is the 16-bit value in b2 and b3. For
					// example, b2 = 0x0A and b3 = 0x00 give 10 in little endian.
					if (littleEndian) 
						return (b3<<8) + b2;
					else
						return (b2<<8) + b3;
				}

				default:			// Else, account for IMPLICIT VR
				// VR not specified -> Fake it as an implicit VR
				{
					// vr is set to '--' so later code can tell the length came from an implicit
					// 32-bit field.
					vr = IMPLICIT_VR;
					if (littleEndian)
						return (b3<<24) + (b2<<16) + (b1<<8) + b0;
					else
						return (b0<<24) + (b1<<16) + (b2<<8) + b3;
				}
			}
		}
		
		int GetNextTag()
		{
			//If no more tags
			if(f.Length <= f.Position) {
				moretags = false;
				return 0;
			}
			
			
			//Store next tag
			int group = GetShort();
			int element = GetShort();
			int tag = (group<<16) | element;

			// Read element value length
			// (or item delimitation, depending of context)
			const int ITEM_DELIMITATION = 0xFFFE;
			// Item and delimiter tags of group FFFE carry no VR, so their four length bytes are
			// skipped and elementLength is 0. The next call then reads the item contents as
			// ordinary elements. Only E0DD ends the scan.
			if (group == ITEM_DELIMITATION)
			{
				GetByte(); GetByte(); GetByte(); GetByte();
				elementLength = 0;
				if (element == 0xE0DD)
					moretags = false;	// stop scanning on sequence delimitation tag
				return tag;	
			}
			elementLength = GetLength();

			//! (0000,0000) VR UL &&  ItemLength 4	is item group length
			//! (0000,0002) VR UI &&  ItemLength 26	is media stored SOP CLASS UID
			//! (0000,0003) VR UI &&  ItemLength 60	is media stored instance UID

			if (elementLength == 13 && !oddLocations)
				elementLength = 10;		//Interestingly, all Siemens private tags have length 13 (0xD)
			// An undefined length of -1 becomes 0, so the default case does not move and the
			// contents are parsed inline.
			if (elementLength == -1)
				elementLength = 0;		//End of sequence/item 'Siemens pixel data?'

			return tag;
		}		
		
		double stringToDouble(string s)
		{
			double ret;
			try
			{
				ret = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (FormatException )
			{
				ret = 0.0;
			}
			return ret;
		}

		string i2hex(int i)
		{
			for (int ii = 7; ii >= 0; ii--)
			{
				buf8[ii] = hexDigits[i&0xf];
				i = SupportClass.URShift(i, 4);
			}
			return new String(buf8);
		}

		// Converts the current tag to a string representation,
		// and stores chars in buf10
		// buf10 must be length 11: 0000,0000 + term. char '\0'
		string Tag2hex(int tag)
		{
			if (buf10 == null)
			{
				buf10 = new char[11];
				// place delimiter chars
				buf10[4] = ',';
				buf10[9] = ' ';
			}

			// Digits are filled from the right, skipping the comma. For example, 0x00041430 gives
			// "0004,1430" followed by a space and a '\0' char.
			int i = 8;
			while (i >= 0)
			{
				buf10[i] = hexDigits[tag&0xf];
				tag = SupportClass.URShift(tag, 4);
				i--;
				if (i == 4)
					i--; // pass by ','
			}
			return  new String(buf10);
		}


		void ReadSeriesLevelInternal (string file)
		{		
		
			
			//Jump ahead 128 bytes to skip the pseudo header section of the dicom file
			location = 0;

			{
				// Seeks are slow so we ensure that TIFF bytes are actually skipped,
				// in cases where the header is longer (such as when RTV header is present)
				long n = ID_OFFSET;
				long offset;

				// Seek returns the new position, so the loop advances 128 bytes in total even if
				// one seek moves less.
				while (n>0)
				{
					offset = f.Position;
					offset = f.Seek(n, SeekOrigin.Current) - offset;
					n -= offset;
				}
			}
			
			location += ID_OFFSET;
			
			// If DICM sequence isn't there - rewind back 128
			if (!GetString(4).Equals(DICM))
			{
				// Reopening puts the stream and location back at offset 0. Because f is replaced,
				// the caller's finally closes the new stream.
				f.Close();
				f = new BufferedStream(new FileStream (file, FileMode.Open, FileAccess.Read));
				location = 0;
			}

			SeriesLevelStructure seriesLevelStructure = null;
			
			while (moretags)
			{
				int tag = GetNextTag();				

				// Tag 0 from the end-of-file check is not a real element and must not reach the
				// switch.
				if (!moretags)
				{
					return;
				}
				String tagName = Tag2hex(tag);

				//Remember that an odd location was encountered
				if ((location & 0x1) != 0 )
					oddLocations = true;



				switch(tag)
				{
					// A new structure is started only for a SERIES record, and later series fields
					// fill the latest one. A series field before any SERIES record meets a null
					// reference.
					case 0x00041430:        //Directory Record Type
					{
						string str = GetString(elementLength);
						if (str.ToUpper() == "SERIES")
						{
							seriesLevelStructure = _seriesList.Add(new SeriesLevelStructure());
						}
						break;
					}
					case 0x00201209:        //Number of series related instances = number of images
						// Convert.ToInt32 accepts surrounding spaces but throws on a non-numeric
						// or empty value.
						seriesLevelStructure.NumberOfImages = Convert.ToInt32(GetString(elementLength));
						break;
					case 0x0008103E:        //Series description
						seriesLevelStructure.Description = GetString(elementLength);
						break;
					case 0x00200011:        //Series ID
						seriesLevelStructure.ID = GetString(elementLength);
						break;

					case 0x00041500:        //Also a file path corresponding to series
						string temp = GetString(elementLength);
                        Console.WriteLine("00041400: " + temp);
						string[] fileComponents = temp.Split('\\');
						// the first component names the folder of this index file
						int first = Math.Min(1, fileComponents.Length - 1);
						// Parts are split on backslash and the first is dropped. For example,
						// "A\B\C" becomes "B/C" under iDirectory on a slash-separated system. A
						// single part is kept as it is.
						temp = Path.Combine(iDirectory, String.Join(Path.DirectorySeparatorChar.ToString(), fileComponents, first, fileComponents.Length - first).Trim());
						seriesLevelStructure.DirectoryFile = RequireInDirectory(temp);
						break;

					
					default:
						// location holds the absolute file offset, so unhandled values are skipped
						// by setting Position rather than by reading them.
						location += elementLength;
						f.Position = location;
						break;
				}
			}

		}

		void ReadImageLevelInternal (string file)
		{
			//Jump ahead 128 bytes to skip the pseudo header section of the dicom file
			location = 0;
			{
				// Seeks are slow so we ensure that TIFF bytes are actually skipped,
				// in cases where the header is longer (such as when RTV header is present)
				long n = ID_OFFSET;
				long offset;

				while (n>0)
				{
					offset = f.Position;
					offset = f.Seek(n, SeekOrigin.Current) - offset;
					n -= offset;
				}
			}
			
			location += ID_OFFSET;
			
			// If DICM sequence isn't there - rewind back 128
			if (!GetString(4).Equals(DICM))
			{
				f.Close();
				f = new BufferedStream(new FileStream (file, FileMode.Open, FileAccess.Read));
				location = 0;
			}

            ImageLevelStructure imageLevelStructure = null;		// temp handle

			while (moretags)
			{
				int tag = GetNextTag();				

				String tagName = Tag2hex(tag);

				//Remember that an odd location was encountered
				if ((location & 0x1) != 0 )
					oddLocations = true;

				switch(tag)
				{
					case 0x00041430:        //Directory Record Type
					{
						// The value is trimmed and upper-cased, so a padded or lower-case "image"
						// still starts a record.
						string recordType = GetString(elementLength).Trim();
						if (recordType.ToUpper() == "IMAGE")
						{
							imageLevelStructure = _imageList.Add(new ImageLevelStructure());
						}
						break;
					}

					case 0x00080008:        //Image type
						imageLevelStructure.ImageType = GetString(elementLength);
						break;
					case 0x00080023:        //Image date
						imageLevelStructure.ImageDate = GetString(elementLength);
						break;
					case 0x00080033:        //Image time
						imageLevelStructure.ImageTime = GetString(elementLength);
						break;
					case 0x00200013:        //Image number
						imageLevelStructure.ImageNumber = GetString(elementLength);
						break;
					case 0x00201041:        //Slice location
						imageLevelStructure.SliceLocation = GetString(elementLength);
						break;
					case 0x00041500:        //Referenced file ID
					{
						string path = GetString(elementLength);
						string[] strArray = path.Split('\\');
						// the first two components name the series folder, which holds this file
						int first = Math.Min(2, strArray.Length - 1);
						// The first two parts are dropped, so "A\B\C\D" resolves to "C/D" under
						// iDirectory. With two parts only the last is kept, and a single part
						// stays.
						path = Path.Combine(iDirectory, String.Join(Path.DirectorySeparatorChar.ToString(), strArray, first, strArray.Length - first).Trim());
						imageLevelStructure.Path = RequireInDirectory(path);
						break;
					}	

					default:
						location += elementLength;
						f.Position = location;
						break;
				}
			}
			
		}

		// Ensures a referenced file lies inside the directory of the index file
		private string RequireInDirectory(string path)
		{
			string baseDir = Path.GetFullPath(iDirectory);
			// The trailing separator stops a sibling such as "dir2" from passing as inside "dir".
			// The check ignores case, and the path is returned as given, not normalised.
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir += Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(path);
			if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
				throw new IOException("Referenced file lies outside the directory of the index file");
			return path;
		}

		public void Help()
		{
		}
		
		public void About()
		{
			Console.WriteLine("Author: Alex Example");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Zentevik Medical Systems - WELRADOR");
		}

	}

}

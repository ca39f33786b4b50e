/*
 * Reads a stack of uncompressed DICOM slice files, one file per slice, into a 16-bit volume and
 * keeps a few header values from them. Each file is opened as a BufferedStream in f. The optional
 * 128-byte preamble and 'DICM' marker are passed over, and a tag walk driven by GetNextTag and
 * GetLength then either reads a known element into a field or seeks past it using the byte counter
 * location. LoadAll walks every file and copies each file's pixels into its own frame of Data,
 * while LoadEmpty walks only the first file's header and leaves Data all zero. The stream,
 * location, elementLength and vr are shared parse state, so the read helpers must be called in
 * file order.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DORLELIO.CT.WELRADOR.Dialogs;
using DORLELIO.CT.WELRADOR.Definition;


namespace DORLELIO.CT.WELRADOR.DICOM
{
	public class LoadUpsideDown
	{
		/// <summary>
		/// This and AcquisitionTime come from stringToDouble truncated to int, so text "93000.25"
		/// gives 93000 and non-numeric text gives 0; only getAll sets them, so after LoadEmpty both
		/// stay 0.
		/// </summary>
		public int AcquisitionDate
		{
			get { return iAcquisitionDate; }
		}

		public int AcquisitionTime
		{
			get { return iAcquisitionTime; }
		}

		public string SeriesInstanceUID
		{
			get { return iSeriesInstanceUID; }
		}

		/// <summary>
		/// Indexed [frame, y, x] with every slice fixed at 512 by 512; only the top-left YSize by
		/// XSize block of a frame is filled and the rest stays 0.
		/// </summary>
		public ushort[,,] Data
		{
			get { return iData; }
		}

		public string[] Files
		{
			get { return iFiles; }
		}

		/// <summary>
		/// XSize and YSize come from the COLUMNS and ROWS elements of the last file walked; ZSize
		/// is the number of files given, not a header value.
		/// </summary>
		public int XSize
		{
			get { return iXsize; }
		}

		public int YSize
		{
			get { return iYsize; }
		}

		public int ZSize
		{
			get { return iZsize; }
		}

		/// <summary>
		/// Delx and Dely stay 0 if no PIXEL_SPACING element is seen and fall back to 1.0 only when
		/// one is seen but unusable; Delz comes from SLICE_SPACING alone and stays 0 without it.
		/// </summary>
		public double Delx
		{
			get { return iDelx; }
		}

		public double Dely
		{
			get { return iDely; }
		}

		public double Delz
		{
			get { return iDelz; }
		}

		public string PatientName
		{
			get { return iPatientName; }
		}

		public string PatientID
		{
			get { return iPatientID; }
		}

		/// <summary>
		/// Byte count of the preamble passed over before the 'DICM' marker is checked.
		/// </summary>
		private const int ID_OFFSET = 128;
		private const int IMPLICIT_VR = 0x2D2D;
		private const string DICM = "DICM";
		
		private string[] iFiles;
		private ushort[,,] iData;

		private double iDelx;
		private double iDely;
		private double iDelz;

		private int iXsize;
		private int iYsize;
		private int iZsize;

		private string iStudyID;
		private string iSeriesID;
		private string iSopID;
		
		private string iPatientName;
		private string iPatientID;

		private string iModality;
		private double iSliceThickness;
		private string iPatientPosition;
		
		private int iCurrentFrame;
		
		private string iSeriesInstanceUID;

		private int iAcquisitionDate;
		private int iAcquisitionTime;
		
		/// <summary>
		/// Chooses the byte order for GetShort, GetInt and GetLength; it starts true and nothing in
		/// this class assigns it again, so multi-byte values are read little-endian.
		/// </summary>
		private bool littleEndian = true;
		private byte[] vrLetters = new byte[2];
		
		/// <summary>
		/// Stream of the file being walked; location must stay equal to its position because the
		/// default tag case seeks to location.
		/// </summary>
		private BufferedStream f; 
		private int location;
		private int elementLength;
		private int vr;
		private bool debugMode;
		/// <summary>
		/// Set once a tag header ends at an odd byte count; nothing clears it, so it carries over
		/// to later files and turns off the 13-to-10 length rule in GetNextTag.
		/// </summary>
		private bool oddLocations;
  
		/// <summary>
		/// Does nothing, so every property keeps its default: null arrays and strings, zero sizes
		/// and spacings.
		/// </summary>
		public LoadUpsideDown(string dirFile)
		{
		}
		
		public LoadUpsideDown(string[] files, bool loadAll)
		{
			if (loadAll)
				LoadAll(files);
			else
				LoadEmpty(files);
		}

		public LoadUpsideDown(string[] files)
		{
			LoadAll(files);
		}

		/// <summary>
		/// The volume is sized for all files but only the first file's header is parsed; an empty
		/// array throws IndexOutOfRangeException at files[0].
		/// </summary>
		private void LoadEmpty(string[] files)
		{
			iCurrentFrame = 0;

			iZsize = files.Length; 
			iFiles = files;
			iData = new ushort[iZsize,512,512];

			String file = files[0];
			f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
			getAllEmpty(file);
			f.Close();
		}

		private void LoadAll(string[] files)
		{
			iFiles = files;

			iCurrentFrame = 0;
			iZsize = files.Length;

			iData = new ushort[iZsize,512,512];
		
			// One progress step per file; the bar is closed on normal exit and also when any file
			// fails, before the exception is passed on.
			WorkingProgressBar WPB = new WorkingProgressBar();
			WPB.Activate();
			WPB.TopLevel = true;
			WPB.Steps = iZsize;
			WPB.Show();

			foreach (string file in files)
			{
				f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				try { getAll(file); }
				catch { f.Close(); WPB.Close(); throw; }
				f.Close();

				WPB.Increment();
				// Advances the frame index that getAll writes pixels into, so files land in Data
				// in array order.
				iCurrentFrame++;
			}
			WPB.Close();
		}


		
		#region from ReadDICOM

		private string GetString(int length)
		{
			// Checking against the bytes left in the stream makes a negative length, or one past
			// the end, fail before any buffer is allocated.
			if (length < 0 || length > f.Length - f.Position)
				throw new IOException("unexpected EOF");
			byte[] buf = new byte[length];
			int pos = 0;
			while (pos < length)
			{
				int count = f.Read(buf, pos, length - pos);
				if (count <= 0)
					throw new IOException("unexpected EOF");
				pos += count;
			}
			location += length;
			char[] chars = new char[length];
			// Each byte maps to the char with the same code, 0 to 255, with no text decoding.
			for (int i=0; i<length; i++)
				chars[i] = (char)buf[i];
			return new String(chars);
		}
	
		private int GetByte()
		{
			int b = f.ReadByte();
			if (b==-1)
				throw new IOException("unexpected EOF");
			location++;
			return b;
		}
	
		private int GetShort()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			// Little-endian bytes 0x00 then 0x02 give (0x02<<8)+0x00 = 512.
			if (littleEndian)
				return ((b1<<8) + b0);
			else
				return ((b0<<8) + b1);
		}
	
		private int GetInt()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			if (littleEndian)
				return ((b3<<24) + (b2<<16) + (b1<<8) + b0);
			else
				return ((b0<<24) + (b1<<16) + (b2<<8) + b3);
		}
	
		private sbyte[] GetLut(int length)
		{
			// An even byte count gives length/2 entries, each the SupportClass.URShift(value, 8)
			// result of one 16-bit value cast to sbyte, so 6 bytes give 3 entries.
			if ((length&1) != 0)  {  // odd
				GetString(length); // not a 16-bit LUT?
				return null;	
			}
			length /= 2;
			sbyte[] lut = new sbyte[length];
			for (int i=0; i<length; i++)
				lut[i] = (sbyte)SupportClass.URShift(GetShort(), 8);
			return lut;
		}
	
		/// <summary>
		/// Reads the four bytes after a tag; the first two, high byte first, form vr and choose the
		/// layout. For OB, OW, SQ, UN and UT a zero in either following byte means a further 4-byte
		/// length comes next. Otherwise, and for any unlisted vr, the four bytes are themselves the
		/// 32-bit length and vr becomes IMPLICIT_VR. The listed short types take a 16-bit length
		/// from the last two bytes, so little-endian 0x0A, 0x00 there give 10.
		/// </summary>
		private int GetLength()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			vr = (b0<<8) + b1;
			switch (vr)
			{
				case (int)VRTYPE.OB:
				case (int)VRTYPE.OW:
				case (int)VRTYPE.SQ:
				case (int)VRTYPE.UN:
				case (int)VRTYPE.UT:
					if (b2==0 || b3==0)
						return GetInt();
					
					vr = IMPLICIT_VR;				
					if (littleEndian)
						return (b3<<24) + (b2<<16) + (b1<<8) + b0;
					else
						return (b0<<24) + (b1<<16) + (b2<<8) + b3;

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
						return (b3<<8) + b2;
					else
						return (b2<<8) + b3;

				default:
					vr = IMPLICIT_VR;
					if (littleEndian)
						return (b3<<24) + (b2<<16) + (b1<<8) + b0;
					else
						return (b0<<24) + (b1<<16) + (b2<<8) + b3;
			}
		}

		/// <summary>
		/// Puts the group in the high half, so group 0x0028 with element 0x0010 gives 0x00280010.
		/// </summary>
		private int GetNextTag()
		{
			int groupWord = GetShort();
			int elementWord = GetShort();
			int tag= groupWord<<16 | elementWord;
			elementLength = GetLength();
			
			if (elementLength==13 && !oddLocations)  
				elementLength = 10; 
			
			// An all-ones 32-bit length sums to -1 in int arithmetic; mapping it to 0 keeps the
			// default case from seeking backwards.
			if (elementLength==-1)  
				elementLength = 0; 
			
			return (tag);
		}
		
		/// <summary>
		/// Text that is not a number gives 0.0; the decimal separator is a period, whatever the
		/// culture.
		/// </summary>
		private double stringToDouble(string s) {
			double n = 0.0;
			try {
				n = Double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
			} catch (FormatException) {
				n = 0.0;
			}
			return n;
		}
		
		private static char[] buf8 = new char[8];
		
		private static readonly char[] hexDigits = {
												  '0', '1', '2', '3', '4', '5', '6', '7',
												  '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};
		
		/// <summary>
		/// Fills the static buf8, shared by all instances, from the last digit back four bits at a
		/// time, so 255 gives "000000FF" and -1 gives "FFFFFFFF".
		/// </summary>
		private string i2hex(int i)
		{
			for (int pos=7; pos>=0; pos--) {
				buf8[pos] = hexDigits[i&0xf];
				i >>= 4;
			}
			return new String(buf8);
		}
	
		private char[] buf10;

		/// <summary>
		/// Writes group digits to slots 0-3 and element digits to 5-8 around the fixed comma and
		/// space, so 0x00280010 gives "0028,0010 " followed by the unset char 0 in slot 10.
		/// </summary>
		private string Tag2hex(int tag)
		{
			if (buf10 == null) {
				buf10 = new char[11];
				buf10[4]  = ',';
				buf10[9]  = ' ';
			}
			
			for (int pos=8; pos>=0; pos--) {
				// Jumps over the comma slot so that no digit overwrites it.
				if (pos == 4) pos--;
				buf10[pos] = hexDigits[tag & 15];
				tag >>= 4;
			}
			return new String(buf10);
		}

		/// <summary>
		/// Splits at the first backslash, the first part going to iDelx and the second to iDely, so
		/// "0.5\0.6" gives 0.5 and 0.6; a missing or leading backslash, or a part that is 0 or
		/// unparsable, sets both to 1.0.
		/// </summary>
		private void GetSpatialScale(String scale)
		{
			double delx = 0.0;
			double dely = 0.0;
			int index = scale.IndexOf('\\');
			if (index > 0) {
				delx = stringToDouble(scale.Substring(0, index));
				dely = stringToDouble(scale.Substring(index+1));
			}
			if (delx != 0.0000 && dely != 0.0000) {
				iDelx = delx;
				iDely = dely;
			} else {
				iDelx = 1.0;
				iDely = 1.0;
			}
		}
		
		/// <summary>
		/// Walks one file's elements into frame iCurrentFrame until a pixel element with nonzero
		/// length is handled; a file without one ends in an IOException from the read helpers at
		/// end of stream.
		/// </summary>
		private void getAll(string file)
		{
			int skipCount = ID_OFFSET;
			location = 0;
			// Seek may move less than asked, so this repeats until all 128 bytes are passed.
			while (skipCount>0) {
				long start = f.Position;
				long skipped = f.Seek(skipCount, SeekOrigin.Current) - start;
				skipCount -= (int)skipped;
			}
			location += ID_OFFSET;
			String s = GetString(4);
			// Without the marker the file is reopened and walked from byte 0 as a bare element
			// stream.
			if (!DICM.Equals(s)) {
				// not a DICOM file
				f.Close();
				f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				location = 0;	
			} else {
				if (debugMode) System.Console.Write("DICM found at offset "+ID_OFFSET+"\n");
			}
			bool decodingTags = true;

			while (decodingTags) {
				int tag = GetNextTag();
				String s1;
				int n;
				
				String tagStr = Tag2hex(tag);
				
				// Checked just after the tag header, so it is odd value lengths earlier in the
				// file that set the flag.
				if ((location&1) != 0) oddLocations = true;
									
				switch (tag) 
				{
					case (int)TAG.ACQUISITION_DATE:
						s1 = GetString(elementLength);
						iAcquisitionDate = (int)stringToDouble(s1);
						break;

					case (int)TAG.ACQUISITION_TIME:
						s1 = GetString(elementLength);
						iAcquisitionTime = (int)stringToDouble(s1);
						break;

					case (int)TAG.SERIES_INSTANCE_UID:
						iSeriesInstanceUID = GetString(elementLength);
						break;
						
					// n is the byte count of the rest of the meta group; the walk goes on into that
					// group, so the transfer syntax below is checked.
					case (int)TAG.GROUP_LENGTH:
						n = GetInt();
						if (debugMode)
							Console.WriteLine("No. Bytes in DICOM File Meta Information is " + n);
						break;

					case (int)TAG.TRANSFER_SYNTAX_UID:
						s1 = GetString(elementLength);
						
						// A UID containing either substring raises an IOException before any
						// pixels are read, and LoadAll then closes its progress bar and rethrows.
						if(s1.IndexOf("1.2.4")>-1 || s1.IndexOf("1.2.5")>-1)
						{
							f.Close();
							string errorMessage = "Cannot open compressed DICOM images.\n \n";
							errorMessage = errorMessage + "Transfer Syntax UID = " + s1;
							throw new IOException(errorMessage);
						}
						break;

					case (int)TAG.STUDY_ID:
						iStudyID = GetString(elementLength);
						break;

					case (int)TAG.SERIES_ID:
						iSeriesID = GetString(elementLength);
						break;
									
					case (int)TAG.SOP_INSTANCE_UID:
						iSopID = GetString(elementLength);
						break;

					case (int)TAG.IMAGE_NUMBER:
						s1 = GetString(elementLength);
						stringToDouble(s1);
						break;

					case (int)TAG.PATIENT_NAME:
						iPatientName = GetString(elementLength);
						break;

					case (int)TAG.PATIENT_ID:
						iPatientID = GetString(elementLength);
						break;

					case (int)TAG.MODALITY:
						iModality = GetString(elementLength);
						break;

					// ROWS and COLUMNS are read as two-byte values without using elementLength.
					case (int)TAG.ROWS:
						iYsize = GetShort();
						break;

					case (int)TAG.COLUMNS:
						iXsize = GetShort();
						break;
										
					case (int)TAG.PIXEL_SPACING:
						s1 = GetString(elementLength);
						GetSpatialScale(s1);
						break;

					case (int)TAG.SLICE_SPACING:
						s1 = GetString(elementLength);
						iDelz = stringToDouble(s1);
						break;

					case (int)TAG.NUMBER_OF_FRAMES:
						s1 = GetString(elementLength);
						break;

					case (int)TAG.SLICE_THICKNESS:
						s1 = GetString(elementLength);
						iSliceThickness = stringToDouble(s1);
						break;
					
					case (int)TAG.PATIENT_POSITION:
						iPatientPosition = GetString(elementLength);
						break;

					case (int)TAG.NUMBER_SLICES_IN_SERIES:
						GetShort();
						break;
					
					case (int)TAG.PIXEL_DATA:
						if (elementLength == 0)
							break;
						decodingTags = false;
						// Slices are allocated at 512 by 512, so a larger or negative size is
						// refused instead of being written past the array.
						if (iYsize < 0 || iXsize < 0 || iYsize > iData.GetLength(1) || iXsize > iData.GetLength(2))
						{
							f.Close();
							throw new IOException("Image size " + iXsize + "x" + iYsize + " exceeds the volume slice size.");
						}
						for (int y=0; y<iYsize; y++) {
							for (int x=0; x<iXsize; x++) {
								// Each pixel is two bytes read straight from f, low byte first
								// whatever littleEndian says; location is not advanced because the
								// walk ends here.
								int lo = f.ReadByte();
								int hi = f.ReadByte();
								iData[iCurrentFrame,y,x] = (ushort)((hi<<8) + lo);
							}
						}
						break;
					// This tag also ends the walk when its length is nonzero, but no pixels are
					// read, so the frame stays 0.
					case 0x7f880010:
						if (elementLength == 0)
							break;
						decodingTags = false;
						break;
					default:
						// Skips an unhandled value by moving location past it and seeking there,
						// which relies on every read helper keeping location in step with f.
						location+= elementLength;
        				f.Position = location;
						break;
				} //end switch
			} //end while
		}

		/// <summary>
		/// Runs the same walk as getAll over the header only; it has no acquisition date or time
		/// cases and stops at the first pixel element even when its length is 0, reading no pixels.
		/// </summary>
		private void getAllEmpty(string file)
		{
			int skipCount = ID_OFFSET;
			location = 0;
			while (skipCount>0) {
				long start = f.Position;
				long skipped = f.Seek(skipCount, SeekOrigin.Current) - start;
				skipCount -= (int)skipped;
			}
			location += ID_OFFSET;
			String s = GetString(4);
			if (!DICM.Equals(s)) {
				// not a DICOM file
				f.Close();
				f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				location = 0;	
			} else {
				if (debugMode) System.Console.Write("DICM found at offset "+ID_OFFSET+"\n");
			}
			bool decodingTags = true;

			while (decodingTags) {
				int tag = GetNextTag();
				String s1;
				int n;
				
				String tagStr = Tag2hex(tag);
				
				if ((location&1) != 0) oddLocations = true;

				switch (tag) 
				{
					case (int)TAG.SERIES_INSTANCE_UID:
						iSeriesInstanceUID = GetString(elementLength);
						break;
						
					case (int)TAG.GROUP_LENGTH:
						n = GetInt();
						if (debugMode)
							Console.WriteLine("No. Bytes in DICOM File Meta Information is " + n);
						break;

					case (int)TAG.TRANSFER_SYNTAX_UID:
						s1 = GetString(elementLength);
						
						if(s1.IndexOf("1.2.4")>-1 || s1.IndexOf("1.2.5")>-1)
						{
							f.Close();
							string errorMessage = "Cannot open compressed DICOM images.\n \n";
							errorMessage = errorMessage + "Transfer Syntax UID = " + s1;
							throw new IOException(errorMessage);
						}
						break;

					case (int)TAG.STUDY_ID:
						iStudyID = GetString(elementLength);
						break;
				
					case (int)TAG.SERIES_ID:
						iSeriesID = GetString(elementLength);
						break;
				
					case (int)TAG.SOP_INSTANCE_UID:
						iSopID = GetString(elementLength);
						break;
					
					case (int)TAG.IMAGE_NUMBER:
						s1 = GetString(elementLength);
						stringToDouble(s1);
						break;

					case (int)TAG.PATIENT_NAME:
						iPatientName = GetString(elementLength);
						break;

					case (int)TAG.PATIENT_ID:
						iPatientID = GetString(elementLength);
						break;

					case (int)TAG.MODALITY:
						iModality = GetString(elementLength);
						break;
									
					case (int)TAG.ROWS:
						iYsize = GetShort();
						break;

					case (int)TAG.COLUMNS:
						iXsize = GetShort();
						break;

					case (int)TAG.PIXEL_SPACING:
						s1 = GetString(elementLength);
						GetSpatialScale(s1);
						break;

					case (int)TAG.SLICE_SPACING:
						s1 = GetString(elementLength);
						iDelz = stringToDouble(s1);
						break;

					case (int)TAG.NUMBER_OF_FRAMES:
						s1 = GetString(elementLength);
						break;

					case (int)TAG.SLICE_THICKNESS:
						s1 = GetString(elementLength);
						iSliceThickness = stringToDouble(s1);
						break;
					
					case (int)TAG.PATIENT_POSITION:
						iPatientPosition = GetString(elementLength);
						break;

					case (int)TAG.NUMBER_SLICES_IN_SERIES:
						GetShort();
						break;
					
					case (int)TAG.PIXEL_DATA:
						decodingTags = false;
						break;
					case 0x7f880010:
						decodingTags = false;
						break;
					default:

						location+= elementLength;
        				f.Position = location;
						break;
				} //end switch
			} //end while
		}
		#endregion
		
		#region Help
		public void Help()
		{
		}
		#endregion
		
		#region About
		/// <summary>
		/// Writes three fixed attribution lines to the console and reads no state.
		/// </summary>
		public void About()
		{
			Console.WriteLine("Author: Jane Sample");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Contoso Imaging - WELRADOR");

		}
		#endregion
	}
}

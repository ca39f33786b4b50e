/*
 * Reads a DICOM file header once, in the constructor, and keeps a set of acquisition values (pixel
 * and slice spacing, position, orientation, times, KVP, table height, patient fields) for the
 * read-only properties. The constructor opens a buffered stream and hands it to getAll, which
 * skips the 128-byte preamble, checks for the DICM marker and then walks the elements. GetNextTag
 * reads each tag and, through GetLength, its value length; known tags read their value with
 * GetString or GetShort, and other tags are skipped. The field location counts consumed bytes and
 * must stay equal to the stream position, because both the end test and each skip rely on it.
 */
using System;
using System.IO;
namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// This file (as written) is based off the premise of the Digital Imaging and Communications in Medicine (DICOM) 
	/// standard.  It reads the acquisition information from the header of a DICOM file.
	/// </summary>
	public class GetAcquisitionInfo
	{
	
		#region Constants
		/// <summary>
		/// Length of the preamble that comes before the DICM marker.
		/// </summary>
		private const int ID_OFFSET = 128;
		/// <summary>
		/// Stored in vr whenever an element header is read as implicit VR, in place of the two
		/// packed VR letters.
		/// </summary>
		private const int IMPLICIT_VR = 0x2D2D;
        private const string DICM = "DICM";
        #endregion

        #region Attributes
		/// <summary>
		/// Pixel spacing in x and y, set together by GetSpatialScale, and spacing between slices;
		/// each stays 0 until its tag is read.
		/// </summary>
		private double iDelx, iDely, iDelz;
		private int iXsize = 0, iYsize;
		private string iStudyID;
		private string iSeriesID;
		private string iSopID;
		private string iPatientName;
		private string iPatientID;
		private string iModality;
		private double iSliceThickness;
		private string iPatientPosition;
		private string iSeriesInstanceUID;
		private int iAcquisitionDate;
		private int iAcquisitionTime;
		private float _tableHeight;
		private float iKVP;
		private double iImageTime;
		/// <summary>
		/// Filled in place from the position and orientation tags; the properties return these same
		/// array objects, so callers share the stored values.
		/// </summary>
		private float[] iImagePostion = new float[3];
		private float[] iImageOrientation = new float[6];
		/// <summary>
		/// The stream being parsed; getAll may swap in a fresh stream when the DICM marker is
		/// missing, so the constructor closes whatever this field holds at the end.
		/// </summary>
		private BufferedStream f;
		/// <summary>
		/// location is the offset of the next unread byte, advanced by every read and used to
		/// reposition the stream when a value is skipped; elementLength is the value length from
		/// the last header.
		/// </summary>
		private int location = 0, elementLength;
		/// <summary>
		/// Selects byte order in GetShort, GetInt and GetLength; it is not reassigned here, so data
		/// is read little endian.
		/// </summary>
		private bool littleEndian = true;
		/// <summary>
		/// VR of the last header as its two letters packed into first*256+second, or IMPLICIT_VR.
		/// </summary>
		private int vr;
		private byte[] vrLetters = new byte[2];
		private bool debugMode = false;
		/// <summary>
		/// Turned on once a header ends at an odd offset; after that GetNextTag keeps a length of
		/// 0xD as read.
		/// </summary>
		private bool oddLocations = false;
		private char[] buf10;
        #endregion

        #region Accessors
        public string PatientPosition
		{
			get{ return iPatientPosition;}
		}

		public double ImageTime
		{
			get{ return iImageTime;}
		}

		public float TableHeight
		{
			get{ return _tableHeight;}
			
		}

		public float[] ImagePosition
		{ 
			get{ return iImagePostion;}
		}

		public float[] ImageOrientation
		{ 
			get{ return iImageOrientation;}
		}
			
		public float KVP
		{ 
			get{ return iKVP;}
		}

		public int AcquisitionDate
		{ 
			get{ return iAcquisitionDate;}
		}

		public int AcquisitionTime
		{ 
			get{ return iAcquisitionTime;}
		}

		public string SeriesInstanceUID
		{ 
			get{ return iSeriesInstanceUID;}
		}

		public double Delx
		{ 
			get{ return iDelx;}
		}

		public double Dely
		{ 
			get{ return iDely;}
		}

		public double Delz
		{ 
			get{ return iDelz;}
		}

		public string PatientName
		{ 
			get{ return iPatientName;}
		}

		public string PatientID
		{ 
			get{ return iPatientID;}
		}
	#endregion

		/// <summary>
		/// Parses the whole file before returning; the finally block closes the stream even when
		/// parsing throws, for example on a compressed transfer syntax or a truncated file.
		/// </summary>
		public GetAcquisitionInfo(string file)
		{
			this.f = new BufferedStream(new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read));
			try { getAll(file); }
			finally { f.Close(); }
		}

		/// <summary>
		/// Reads exactly length bytes, looping because Read may return fewer than asked, and turns
		/// each byte into the char with the same numeric value, so no text encoding is applied; a
		/// negative length or one past the end throws before anything is read.
		/// </summary>
		private string GetString(int length)
		{
			if (length < 0 || length > f.Length - f.Position)
				throw new IOException("unexpected EOF");
			byte[] buf = new byte[length];
			int pos = 0;
			int len;
			while (pos < length)
			{
				len = f.Read(buf, pos, length - pos);
				if (len <= 0)
					throw new IOException("unexpected EOF");
				pos += len;
			}
			this.location += length;
			char[] chars = new char[length];
			for (int i=0; i<length; i++)
				chars[i] = (char)buf[i];
			return new string(chars);
		}
		
		/// <summary>
		/// All multi-byte reads go through here, so location moves by one per byte consumed; end of
		/// stream throws instead of returning -1.
		/// </summary>
		private int GetByte()
		{
			int b = f.ReadByte();
			if (b == -1)
				throw new IOException("unexpected EOF");
			this.location += 1;
			return b;
		}
		
		/// <summary>
		/// Bytes 0x34 then 0x12 give 0x1234 little endian and 0x3412 big endian; the result is
		/// always 0 to 65535.
		/// </summary>
		private int GetShort()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			if (littleEndian)
				return ((b1 << 8) + b0);
			else
				return ((b0 << 8) + b1);
		}

		/// <summary>
		/// Four-byte version of GetShort; bytes 0xFF,0xFF,0xFF,0xFF give -1 because the shifted sum
		/// wraps in int arithmetic.
		/// </summary>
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

		/// <summary>
		/// Reads 16-bit entries and keeps the high byte of each, so entry 0x12AB becomes 0x12; an
		/// odd byte length cannot hold whole entries, so those bytes are consumed and null is
		/// returned.
		/// </summary>
		private sbyte[] GetLut(int length)
		{
			if ((length & 1) != 0)
			{
				GetString(length); // ignore LUT descriptor
				return null;
			}
			length /= 2;
			sbyte[] lut = new sbyte[length];
			for (int i=0; i<length; i++)
				lut[i] = (sbyte)((GetShort() >> 8) & 0x00ff);
			return lut;
		}


		/// <summary>
		/// Reads the four bytes after the tag and decides how they encode the length. The first two
		/// are taken as VR letters; for the short-length VRs the last two bytes are the length. For
		/// the VRs listed as 32-bit, a zero in the reserved bytes means a separate 4-byte length
		/// follows. Anything else is read as implicit VR, where all four bytes form the length.
		/// </summary>
		private int GetLength()
		{
			// Explict VR
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			vr = (b0 << 8) + b1;
			switch (vr)
            {
				// The following have a 16-bit length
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
					break;
				// The following can have a 32-bit length
				case (int)VRTYPE.OB:
				case (int)VRTYPE.OW:
				case (int)VRTYPE.SQ:
				case (int)VRTYPE.UN:
				case (int)VRTYPE.UT:
					// In explicit VR these two bytes are reserved zeros; when both are nonzero the
					// header cannot be explicit VR, so the four bytes already read are taken as
					// one implicit-VR length.
					if (b2==0 || b3==0)
						return GetInt();
					this.vr = IMPLICIT_VR;
					if (littleEndian)
						return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
					else
						return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
				default:
					// Implicit VR
					this.vr = IMPLICIT_VR;
					if (littleEndian)
						return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
					else
						return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
			}

			// Reached only for the short-length VRs: bytes 0x0A,0x00 here give 10 in little
			// endian.
			if (littleEndian)
				return ((b3<<8) + b2);
			else
				return ((b2<<8) + b3);
		}

		/// <summary>
		/// Packs group and element as group&lt;&lt;16|element, so (0028,0010) becomes 0x00280010 to
		/// match the cases in getAll, and leaves the following value's length in elementLength.
		/// </summary>
		private int GetNextTag()
		{
			int groupWord = GetShort();
			int elementWord = GetShort();
            int tag = groupWord << 16 | elementWord;

            elementLength = GetLength();

			if (elementLength == 0xD && !oddLocations)	// appears to be a common error
				elementLength = 10;
			
			// An all-0xFF undefined length arrives as -1; using 0 makes the caller's skip stay at
			// the value start, so the value's contents are parsed as elements.
			if (elementLength == -1)
				elementLength = 0;
			return tag;
		}

		/// <summary>
		/// The invariant culture fixes the period as decimal point; space padding is accepted by
		/// the default number style, and a FormatException yields 0, so an unparsable value looks
		/// the same as a real zero.
		/// </summary>
		private double stringToDouble(string s) 
		{
			double d = 0;
			try
			{
				d = Double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (FormatException )
			{
				d = 0.0;
			}
			return d;
        }

        private static readonly char[] hexDigits ={
		 '0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F'};
        /// <summary>
        /// Static, so one buffer serves all instances.
        /// </summary>
        private static char[] buf8 = new char[8];
        /// <summary>
        /// Fills eight digits from the lowest nibble backwards using an unsigned shift, so
        /// negatives work too: 255 gives 000000FF and -1 gives FFFFFFFF.
        /// </summary>
        private string i2hex(int i)
        {
            for (int j = 7; j >= 0; j--)
            {
                buf8[j] = hexDigits[i & 0xf];
                i = (int)((uint)i >> 4);
            }
            return new string(buf8);
        }

        /// <summary>
        /// Formats 0x00280010 as 0028,0010 followed by a space; the buffer is built once per
        /// instance with the comma and space fixed, and only the digit slots are rewritten.
        /// </summary>
        private string Tag2hex(int tag)
		{
			if (buf10 == null)
            {
                buf10 = new char[11];
                buf10[4] = ',';
                buf10[9] = ' ';
            }
            for (int i = 8; i >= 0; )
            {
                buf10[i] = hexDigits[tag & 0xf];
                tag = (int)((uint)tag >> 4);
                i--;
                if (i == 4) i--;   // insert comma
            }
            return new string(buf10);
        }

		/// <summary>
		/// Splits at the first backslash, so "0.5\0.7" gives Delx 0.5 and Dely 0.7; with no
		/// backslash, a leading one, or either part parsing to 0, both spacings fall back to 1.0.
		/// </summary>
		private void GetSpatialScale(string scale)
		{
			double ys = 0.0;
			double xs = 0.0;
			int j = scale.IndexOf("\\");
			if (j>0)
			{
				xs = stringToDouble(scale.Substring(0, j));
				ys = stringToDouble(scale.Substring(j+1));
			}
			if (xs!=0.0 && ys!=0.0)
			{
				this.iDelx = xs;
				this.iDely = ys;
			}
			else 
			{
				this.iDelx = 1.0;
				this.iDely = 1.0;
			}
        }

        // Allows a DICOM file to be opened
		// No modifications made to the file
        private void getAll(string file)
		{
			location = 0;
			// Skip the 128 byte preamble, then check for the DICM marker - if the check fails then open the file again
			long n = ID_OFFSET;
		// Seek returns the new position, so each pass subtracts the old one and loops until 128
		// bytes in total have been passed.
		while(n>0)
			{
				var s= f.Position;
				s = f.Seek(n, System.IO.SeekOrigin.Current)-s;
				n-=s;
			}
			// Seek bypasses GetByte, so location is advanced here to stay in step.
			location += ID_OFFSET;
			// Without the marker the file is reopened and parsed from byte 0 as bare elements.
			if (!GetString(4).Equals(DICM))
            {
				f.Close();
				f = new BufferedStream(new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read));
				this.location = 0;
            }
			else
            {
				if (debugMode)
					Console.Write("DICM found at offset " + ID_OFFSET + "\n");
			}
			bool fileOpen = true;	
			while (fileOpen)
			{

				// The end test compares location, not the stream position, so every read and skip
				// must keep the two equal.
				if (this.location == f.Length)
                {
					fileOpen = false;
					return;
                }
				int tag = GetNextTag();
				Tag2hex(tag);
				// Checked after the header is read, so oddLocations can only affect later
				// elements.
				if ((this.location & 1) != 0)
					this.oddLocations = true;
				switch (tag)
                {
					// The 4-byte value counts the rest of group 0002; adding it to location and
					// seeking jumps over that group, so the transfer syntax case is met only in
					// files without this element.
					case (0x0002 << 16) | 0x0000:
						int grouplength = GetInt();
						if (debugMode) Console.WriteLine("No. Bytes in DICOM File Meta Information is " + grouplength);
						location += grouplength;
						f.Position = location;
						break;
					// A transfer syntax UID containing either substring is refused as compressed,
					// and the stream is closed before throwing.
					case (0x0002 << 16) | 0x0010:
						string transferSyntaxUID = GetString(elementLength);
						if (transferSyntaxUID.IndexOf("1.2.4") > -1 || transferSyntaxUID.IndexOf("1.2.5") > -1)
                        {
							f.Close();
							string msg = "Cannot open compressed DICOM images.\n \n";
							msg += "Transfer Syntax UID = " + transferSyntaxUID;
							throw new System.IO.IOException(msg);
						}
						break;
					case (0x0020 << 16) | 0x0010:
						this.iStudyID = GetString(elementLength);
						break;

					case (0x0020 << 16) | 0x0011:
						this.iSeriesID = GetString(elementLength);
						break;

						
					case (0x0008 << 16) | 0x0018:
						this.iSopID = GetString(elementLength);
						break;

						
					// Read only to move past the value.
					case (0x0028 << 16) | 0x0008:	/* number of frames */
						GetString(elementLength);
						break;

					case (0x0008 << 16) | 0x0033:	/* content time */
						string imageTime = GetString(elementLength);
						this.iImageTime = stringToDouble(imageTime);
						break;

						
					case (0x0008 << 16) | 0x0032:	/* acquisition time */
						string acquisitionTime = GetString(elementLength);
						// Truncates toward zero: "101530.25" becomes 101530.
						this.iAcquisitionTime = (int)(stringToDouble(acquisitionTime));
						break;

					case (0x0010 << 16) | 0x0010:	/* patient's name */
						this.iPatientName = GetString(elementLength);
						break;
					case (0x0010 << 16) | 0x0020:	/* patient ID */
						this.iPatientID = GetString(elementLength);
						break;

					case (0x0008 << 16) | 0x0060:	/* modality */
						this.iModality = GetString(elementLength);
						break;


					// Read as a 2-byte value, which moves location by exactly 2 regardless of
					// elementLength.
					case (0x0028 << 16) | 0x0010: 		/* image height */
						iYsize = GetShort();
						break;
					case (0x0028 << 16) | 0x0011: 		/* image width */
						iXsize = GetShort();
						break;

					
					case (0x0028 << 16) | 0x0030: 		/* pixel spacing */
						string scale = GetString(elementLength);
						GetSpatialScale(scale);
						break;

						
						
					case (0x0018 << 16) | 0x0050: 		/* slice thickness */
						string sliceThickness = GetString(elementLength);
						this.iSliceThickness = stringToDouble(sliceThickness);
						break;

						
					case (0x0018 << 16) | 0x0088: 		/* spacing between slices */
						string sliceSpacing = GetString(elementLength);
						this.iDelz = stringToDouble(sliceSpacing);
						break;

					case (0x0018 << 16) | 0x5100: 		/* patient position */
						this.iPatientPosition = GetString(elementLength);
						break;
						
					case (0x0020 << 16) | 0x000E:
						this.iSeriesInstanceUID = GetString(elementLength);
						break;
							
					case (0x0020 << 16) | 0x0013:	/* image number */
						string imageNumber = GetString(elementLength);
						// Parsed but not stored; the read keeps location in step.
						stringToDouble(imageNumber);
						break;
						
					// An empty value leaves the array at zeros; otherwise the value needs at least
					// three backslash-separated parts, each parsed with the invariant culture.
					case (0x0020 << 16) | 0x0032:
						string pos = GetString(elementLength);
						if (pos == "")
							break;
						string[] values1 = pos.Split("\\".ToCharArray());
						for (int i= 0; i < 3; i++)
							this.iImagePostion[i] = (float)(Convert.ToDouble(values1[i], System.Globalization.CultureInfo.InvariantCulture));
						break;

					// Same handling as the position, with six parts.
					case (0x0020 << 16) | 0x0037: // Image Orientation
						string angles = GetString(elementLength);
						if (angles == "")
							break;
						string[] values2 = angles.Split("\\".ToCharArray());
						for (int i = 0; i < 6; i++)
							this.iImageOrientation[i] = (float)(Convert.ToDouble(values2[i], System.Globalization.CultureInfo.InvariantCulture));
						break;

					case (0x0018 << 16) | 0x0060: // KVP
						string kvp = GetString(elementLength);
						this.iKVP = (float) stringToDouble(kvp);
						break;
						
					case (0x0008 << 16) | 0x0022:
						string acquisitionDate = GetString(elementLength);
						// Truncated to an int the same way as the acquisition time.
						this.iAcquisitionDate = (int)(stringToDouble(acquisitionDate));				
						break;

					// Consumed as a 2-byte value rather than skipped by length.
					case (0x0054 << 16) | 0x0081:	/* number of slices */
						GetShort();
						break;

					case (0x0018 << 16) | 0x1130:	/* table height */
						string table_Height = GetString(elementLength);
						this._tableHeight = (float) System.Convert.ToDouble(table_Height, System.Globalization.CultureInfo.InvariantCulture);
						break;

					// Either tag ends the loop before its value is read, so the pixel bytes are
					// not touched.
					case (0x7F88 << 16) | 0x0010:
						fileOpen = false;
						break;

					case (0x7FE0 << 16) | 0x0010:
						fileOpen = false;
						break;

					// Other tags are skipped by moving location past the value and seeking there;
					// a length of 0 leaves the stream at the value start.
					default:
						this.location += this.elementLength;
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
			Console.WriteLine("Author: Sam Example");
		 	Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Example Imaging Systems - WELRADOR");
		}
	}
}

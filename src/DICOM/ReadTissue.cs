using System;
using System.Collections;
using System.IO;
using DORLELIO.CT.WELRADOR.DataDefinition;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// Reads a segmentation file in DICOM framing into a Tissue. Sizes come from 07A1,1007 and
	/// run-length lines from 07A1,1009, and ByteIndex is written into every on voxel.
	/// </summary>
	public class ReadTissue
	{
		protected static readonly char[] hexDigits = 
			{'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F'};
		protected static char[] buf8 = new char[8];

		protected const int ID_OFFSET = 128;
		protected const int IMPLICIT_VR = 0x2D2D;		// hyphens: '--'
		protected const string DICM = "DICM";
	
		protected string _currentFile = "";
		
		/// <summary>
		/// This is the value written into each on voxel; it stays 1 unless set before reading.
		/// </summary>
		private byte _byteIndex = 1;

		protected bool littleEndian = true;
		protected byte[] vrLetters = new byte[2];
		
		//Variant modifications
		protected BufferedStream f;
		protected int location;	
		protected int elementLength;		
		protected int vr;					// the VR for tag
		protected bool debugMode;
		protected static Hashtable dictionary;
		protected bool dicmFound;
		protected bool oddLocations;
		protected char[] buf10;

		//Variant additions
		private bool _forceSize = false;
		private int _xSizeForced = -1;
		private int _ySizeForced = -1;
		private int _zSizeForced = -1;

		// Read the Tissue file
		public Tissue Read(string path)
		{
			_forceSize = false;
			Tissue tissue = new Tissue();
			
			f = new BufferedStream (new FileStream (path, FileMode.Open, FileAccess.Read));
			try { getAll(path,tissue); }
			finally { f.Close(); }
			
			return tissue;
		}
		
		// Force a size when reading
		public Tissue Read(string path, int xSize, int ySize, int zSize)
		{
			// The forced sizes stay stored after this call, but the other Read clears the flag so
			// they are ignored there.
			_forceSize = true;
			_xSizeForced = xSize;
			_ySizeForced = ySize;
			_zSizeForced = zSize;
			
			Tissue tissue = new Tissue();

			f = new BufferedStream(new FileStream (path, FileMode.Open, FileAccess.Read));
			try { getAll(path, tissue); }
			finally { f.Close(); }
			
			return tissue;
		}

        public byte ByteIndex
        {
            get
            {
                return _byteIndex;
            }
            set
            {
                _byteIndex = value;
            }
        }
		// Reads string of specified length, adssuming the current char in 'buffer'
		// is the first char of the string...
		protected virtual string GetString(int length)
		{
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

		protected virtual int GetByte()
		{
			int b = f.ReadByte();
			if (b==-1)
				throw new IOException("unexpected EOF");
            location++;
			return b;
		}

		// The overhead of having different byteorders is insignificant:
		// This method for instance (GetShort()) is just a couple of clock
		// ticks ungrudging slower (<1%) when using a native byteorder...
		protected virtual int GetShort()
		{
			try
			{
				int b0 = GetByte();
				int b1 = GetByte();

				if (littleEndian)
					return (b1<<8) + b0;
				else
					return (b0<<8) + b1;
			}
			catch (Exception eShort)
			{
				// Any failure, including end of file, is logged with the file name and rethrown as
				// an IOException carrying only the message.
				Console.WriteLine(eShort.Message);
				Console.WriteLine("Exception: File name = " + _currentFile);
				throw new IOException(eShort.Message);
			
			}
		}

		protected virtual int GetInt()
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

		protected virtual sbyte[] GetLut(int length)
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
		protected virtual int GetLength()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			// We cannot know whether the VR is implicit or explicit
			// without the data dictionary...

			vr = ((b0 << 8) + b1);


			switch (vr)
			{
				// Value length may follow in a 4 byte field
			case (int)VRTYPE.OB:
			case (int)VRTYPE.OW:
			// SQ takes the long form here, so a sequence header with a 4-byte length after zero
			// reserved bytes is read in full.
			case (int)VRTYPE.SQ:
			case (int)VRTYPE.UN:
			case (int)VRTYPE.UT:
			{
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
				if (littleEndian) 
					return (b3<<8) + b2;
				else
					return (b2<<8) + b3;
			}

			default:			// Else, account for IMPLICIT VR
				// VR not specified -> Fake it as an implicit VR
			{
				vr = IMPLICIT_VR;
				if (littleEndian)
					return (b3<<24) + (b2<<16) + (b1<<8) + b0;
				else
					return (b0<<24) + (b1<<16) + (b2<<8) + b3;
			}
			}
		}
		
		protected virtual int GetNextTag()
		{
			//Store next tag
			int tag = GetShort();
			// Group and element are masked to 16 bits and joined, so 0008 and 103E give
			// 0x0008103E. There is no end-of-file test, so running past the last element ends in
			// the IOException from GetByte.
			tag = ((tag & 0xFFFF)<<16) | (GetShort()&0xFFFF);

			// Read element value length
			// (or item delimitation, depending of context)
			elementLength = GetLength();

            //! (0000,0000) VR UL &&  ItemLength 4	is item group length
            //! (0000,0002) VR UI &&  ItemLength 26	is media stored SOP CLASS UID
            //! (0000,0003) VR UI &&  ItemLength 60	is media stored instance UID

			if (elementLength == 13 && !oddLocations)
				elementLength = 10;		//Interestingly, all Siemens private tags have length 13 (0xD)
			if (elementLength == -1)
				elementLength = 0;		//End of sequence/item 'Siemens pixel data?'

			return tag;
		}		
		
		protected virtual double stringToDouble(string s)
		{
			double ret;
			try
			{
				ret = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (FormatException )
			{
				Console.WriteLine("Format Exception: string = " + s + "\nFile name = " + _currentFile);
				ret = 1.0;
			}
			return ret;
		}

		protected virtual string i2hex(int i)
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
		protected virtual string Tag2hex(int tag)
		{
			if (buf10 == null)
			{
				buf10 = new char[11];
				// place delimiter chars
				buf10[4] = ',';
				buf10[9] = ' ';
			}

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
		
		// Read all the tags in a DICOM file and builds the Tissue structure
		protected virtual void getAll(string file, Tissue tissue)
		{		
			//Set a value used to report which file an error occurs in
			_currentFile = file;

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
			else if (debugMode)
				Console.Write("DICM found at offset " + ID_OFFSET + "\n");

            bool moretags = true;
			while (moretags)
			{
				int tag = GetNextTag();				

				String tagName = Tag2hex(tag);

				//Remember that an odd location was encountered
				if ((location & 0x1) != 0 )
				{
					// Once set, this stays set for the instance and stops GetNextTag from turning
					// a length of 13 into 10. When dicmFound is set, an odd offset ends reading at
					// once.
					oddLocations = true;
					if (dicmFound)
						return;
				}

				switch(tag)
				{
                    case (int)TAG.SERIES_DESCRIPTION:
                        tissue.SeriesDescription = GetString(elementLength);
                        break;
					case (int)TAG.STUDY_ID:
						tissue.StudyID = GetString(elementLength);
						break;
                    case (int)TAG.SERIES_ID:
                        tissue.SeriesID = GetString(elementLength);
                        break;

					// Three 16-bit sizes are read directly, ignoring elementLength. This element
					// must come before 07A1,1009, which uses the sizes.
					case 0x07A11007:        //Proprietary Tag 
						tissue.XSize = GetShort();
						tissue.YSize = GetShort();
						tissue.ZSize = GetShort();
						Console.WriteLine("Dimensions of segmented object: " + tissue.XSize + " " +tissue.YSize + " " + tissue.ZSize);
						break;
					// The value starts with ZSize * YSize 16-bit word counts in z-then-y order,
					// followed by the run words of every nonzero line in the same order. With
					// YSize 2, ZSize 1 and counts 0 and 3, this gives one Line(y 1, z 0, count 3)
					// and 3 words after the counts.
					case 0x07A11009:        //Proprietary Tag
						//Store all valid lines -> Valid lines are lines with at least one on voxel
						ArrayList dataPointList = new ArrayList();				
						for (int z = 0; z < tissue.ZSize; z++)
						{
							for (int y = 0; y < tissue.YSize; y++)
							{
								int dataPoint = GetShort();
								if (dataPoint != 0)
								{
									dataPointList.Add(new Line (y, z, dataPoint));
								}
							}
						}
						
						//If forcing size (user wants to re-size the sub-voxel data)
						if (_forceSize)
						{
							double xSizef = tissue.XSize;
							double ySizef = tissue.YSize;
							double zSizef = tissue.ZSize;
							// This is the ratio of forced to stored size, for example 128 / 256 =
							// 0.5. A stored size of 0 gives infinity or NaN.
							double xScale = _xSizeForced / xSizef;
							double yScale = _ySizeForced / ySizef;
							double zScale = _zSizeForced / zSizef;
		
							Console.WriteLine("Translation : (" + xScale + ", " + yScale + ", " + zScale + ")");
							//Change size to size specified
							//but keep the data pointers
							tissue.XSize = _xSizeForced;
							tissue.YSize = _ySizeForced;
							tissue.ZSize = _zSizeForced;

							//Create a tissue volume with proper sizes
							tissue.CreateVolume();

							//Only sub-pixel data is returned if line isn't empty (see above)
							foreach (Line point in dataPointList)
							{
								//Init rest of the line
								bool challenge = false;
								int dataIndex = 0;
								
								//Store a zindex in subpixel term //tissue.ZSize - 1 because array indexing starts at 0
								int zIndex = (int)System.Math.Round(point.Z * zScale, 0);
								int yIndex = (int)System.Math.Round(point.Y * yScale, 0);
								if (zIndex == tissue.ZSize)
									zIndex = tissue.ZSize - 1;
								if (yIndex >= tissue.YSize)
									yIndex = tissue.YSize - 1;
							
								//One run-length tag is 2 Bytes or 16 bits.  Bit Values are:
								//Bit 0-9 Run Length count.  Number of consecutive voxels in either off or on state.
								//Bit 10-14 Segmentation Number.  Addresses the segment number of the RTV file ranging between 1-31.
								//Bit 15 - Challenge Flag.  This identifies the next set of consecutive voxels as either (0) off or (1) on.

								for (int j = 0; j < point.Count; j++)
								{ 
									int b = GetShort(); 
									// For example, 0x8C05 gives span 5, segmentNumber 3 and flag
									// 1.
									int span = b & 0x3FF;				// voxels in seg. region
									int segmentNumber = (b & 0x7C00) >> 10;
                                    int flag = (b & 0x8000) >> 15;
						
									// span is used as an absolute x position. When the previous
									// word's flag was 1, x from dataIndex up to span - 1 is
									// filled.
									if (challenge == true)
									{
										// fill a segment of voxels
										for (int i = dataIndex; i < span; i++) 
										{
											int xIndex = (int)System.Math.Round(i * xScale, 0);
											if (xIndex >= tissue.XSize)
												xIndex = tissue.XSize - 1;
											tissue.Volume[zIndex, yIndex, xIndex] = _byteIndex;
										}
									}
									{
										// This block has no condition and runs for every word,
										// filling segmentNumber voxels from x = span onward.
										for (int i = 0; i < segmentNumber; i++)
										{
                                            int xIndex = (int)System.Math.Round((span + i) * xScale, 0);
											if (xIndex >= tissue.XSize)
												xIndex = tissue.XSize - 1;
											tissue.Volume[zIndex, yIndex, xIndex] = _byteIndex;
										}
									}
									// For example, 0x8C05 fills x 5 to 7 and sets dataIndex to 8.
									// If the next word is 0x000C, x 8 to 11 are filled because the
									// previous flag was 1.
									dataIndex = span + segmentNumber;
									if (flag == 1)
										challenge = true;
									else
										challenge = false;
								}
    						}					
								
							// Ending the case here keeps the unscaled build below from running
							// over the same words.
							break;	
						}
						
						// Indexes here are not clamped, so the run words must stay inside the
						// stored sizes.
						tissue.CreateVolume();
			
						//Only sub-pixel data is returned if line isn't empty (see above)
						foreach (Line point in dataPointList)
						{
							//Init rest of the line
							bool challenge = false;
							int dataIndex = 0;
							
							//One run-length tag is 2 Bytes or 16 bits.  Bit Values are:
							//Bit 0-9 Run Length count.  Number of consecutive voxels in either off or on state.
							//Bit 10-14 Segmentation Number.  Addresses the segment number of the RTV file ranging between 1-31.
							//Bit 15 - Challenge Flag.  This identifies the next set of consecutive voxels as either (0) off or (1) on.

							for (int j = 0; j < point.Count; j++)
							{ 
								int b = GetShort(); 
								int span = b & 0x3FF;				// voxels in seg. region
								int segmentNumber = (b & 0x7C00) >> 10;
                                int flag = (b & 0x8000) >> 15;
						
								if (challenge == true)
								{
									// fill a segment of voxels
									for (int i = dataIndex; i < span; i++) 
										tissue.Volume[point.Z, point.Y, i] = _byteIndex;
								}
								{
									for (int i = 0; i < segmentNumber; i++)
										tissue.Volume[point.Z, point.Y, span + i] = _byteIndex;
								}
								dataIndex = span + segmentNumber;
								if (flag == 1)
									challenge = true;
								else
									challenge = false;
							}
						}					
							
						break;	

					// Pixel data ends the scan after its value is skipped.
					case (int)TAG.PIXEL_DATA:
						moretags = false;
						location += elementLength;
						f.Position = location;
						break;
					// A zero-length value continues the scan with no skip needed, since the stream
					// already stands at the next element.
					case 0x7F880010:			// Private tag -> stop reading when it holds a value
						if (elementLength != 0)
						{
							moretags = false;
						}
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
			Console.WriteLine("Author: Alex Example");
			Console.WriteLine("Date: 5.24.2006");
			Console.WriteLine("Owner: Zentevik Medical Systems - WELRADOR");
		}

        /// <summary>
        /// One nonempty row of the volume: its y and z, and how many run-length words it holds.
        /// </summary>
        private struct Line
        {
            public int Y;
            public int Z;
            public int Count;

            public Line(int y, int z, int count)
            {
                Y = y;
                Z = z;
                Count = count;
            }
        }
	}

}

/*
 * Copies one DICOM file, element by element, into a new series folder, replacing chosen text and
 * number fields on the way. CreateSeries must run first: it picks and creates an unused folder
 * next to the source's parent folder and derives a new series instance UID from the source's one.
 * Write then opens the source and destination streams and calls getAll, which reads each element
 * header through GetNextTag and GetLength. For each element, getAll either copies it unchanged
 * (HandleDefault), writes a new value (ChangeField), or, at the pixel element, copies the rest of
 * the file and stops. The raw header bytes, the running position and the element length live in
 * shared fields, so each header must be handled before the next one is read.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// Wrapper class to write a new dicom file from a given one.  May be split up to be more modular in the future
	/// </summary>
	public class SingleDicomWritter
	{
		/// <summary>
		/// Size of the preamble skipped before the "DICM" marker is checked; with the 4-byte marker
		/// it makes the 132 bytes copied verbatim.
		/// </summary>
		private const int ID_OFFSET = 128;
		/// <summary>
		/// Stored in vr when the bytes after the tag do not match a recognised value
		/// representation, so ChangeField rewrites all four of those bytes as the length.
		/// </summary>
		private const int IMPLICIT_VR = 0x2D2D;
		private const string DICM = "DICM";
		private BufferedStream f;
		private FileStream w;
		/// <summary>
		/// Counts bytes consumed through GetByte and GetString only; bytes copied directly by
		/// HandleDefault or the 132-byte header copy do not advance it.
		/// </summary>
		private int location;
		private int elementLength;
		private int vr;        // the value representation, see below
		/// <summary>
		/// Once set, GetNextTag stops changing a length of 13 into 10.
		/// </summary>
		private bool oddLocations;  // one or more tags are at odd locations
		private char[] buf10;   // space for the hex strings of the tags

		private string source;
		private string destination;

		/// <summary>
		/// Raw four bytes after the tag, echoed to the output; ChangeField overwrites the length
		/// bytes among them.
		/// </summary>
		private byte vrB0;
		private byte vrB1;
		private byte vrB2;
		private byte vrB3;

		/// <summary>
		/// Raw group and element bytes of the current tag, written back unchanged ahead of every
		/// element.
		/// </summary>
		private byte gwB0;
		private byte gwB1;
		private byte ewB0;
		private byte ewB1;

		/// <summary>
		/// True when the header carried a separate 4-byte length after the value representation;
		/// exB0 to exB3 hold those bytes.
		/// </summary>
		private bool extra;

		private byte exB0;
		private byte exB1;
		private byte exB2;
		private byte exB3;

		private string _imageNumber;
		public string ImageNumber
		{
			get{return _imageNumber;}
			set{_imageNumber = value;}
		}

		private string imageType;
		public string ImageType
		{
			get{return imageType;}
			set{imageType = value;}
		}

		private string patientName;
		public string PatientName
		{
			get{return patientName;}
			set{patientName = value;}
		}

		private string patientID;
		public string PatientID
		{
			get{return patientID;}
			set{patientID = value;}
		}

		private string referingPhysician;
		public string ReferingPhysician
		{
			get{return referingPhysician;}
			set{referingPhysician = value;}
		}

		private string studyID;

		private string imageTime;
		private DICOMObject dicom;
		private string seriesID;

		private string destinationFolder;
		private string seriesInstanceUID;
		private int currentFrame;

		public string SeriesInstanceUID
		{
			get{return seriesInstanceUID;}
			set{seriesInstanceUID = value;}
		}

		public string SeriesNumber
		{
			get{return seriesID;}
			set{seriesID = value;}
		}

		public double ImageTime
		{
			get
			{
				if(imageTime == null)
					return 0.0;
				else
					return Convert.ToDouble(imageTime, System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
				// A value of -1 clears the field, so getAll copies the original time element
				// unchanged.
				if(value == -1.0)
				{
					imageTime = null;
					return;
				}
				// Pads the fraction to six digits, for example 123045.5 gives "123045.500000" and
				// 123045 gives "123045.000000".
				string time = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				string [] parts = time.Split('.');
				if (parts.Length < 2)
					time += "." + ZeroString(6);
				else
					time += ZeroString(6 - parts[1].Length);
				imageTime = time;
			}
		}

		private bool littleEndian = true;
		private byte[] vrLetters = new byte[2];

		private static char[] buf8 = new char[8];      // space for the hex strings of i
		private static readonly char[]
			hexDigits = {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};

		/// <summary>
		/// A value of -1 makes ChangeField(int) pass null, so the original rows or columns element
		/// is kept.
		/// </summary>
		int rows = -1;
		int columns = -1;

		/// <summary>
		/// Write sets this to false, so the pixel branch copies the remaining source bytes instead
		/// of writing frames from dicom.
		/// </summary>
		private bool newData = true;

		/// <summary>
		/// Constructor
		/// </summary>
		public SingleDicomWritter()
		{

		}

		/// <summary>
		/// Creates a series Instance UID and series number for invidual output
		/// </summary>
		public bool CreateSeries(string singleOriginalDicomFilePath)
		{
			// The path is split on either separator. Everything above the file's parent folder becomes
			// the root for the new series folder.
			string uid = singleOriginalDicomFilePath;
			// Example: "C:\data\S20\IM1" splits into four parts, the root becomes "C:\data\" and
			// the parent folder name is "S20".
			string [] uidParts = uid.Split('\\', '/');
			int numParts = uidParts.Length;

			string destinationRoot = uidParts[0] + Path.DirectorySeparatorChar;
			for(int i = 1; i < numParts - 2; i++)
				destinationRoot += uidParts[i] + Path.DirectorySeparatorChar;

			// Drops the first and last characters of the parent folder name, so "S20" gives "2". A
			// name of one character throws and a name of two characters gives "", and both fall
			// back to 1000. Any other non-numeric text makes Convert.ToInt32 throw.
			string tmp = uidParts[numParts-2];
			try
			{
				tmp = tmp.Substring(1,tmp.Length-2);
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Source + ": " + e.Message);
				tmp =  "1000";
			}
			if(tmp == null)
				tmp = "1000";
			if(tmp == "")
				tmp = "1000";

			int seriesNumber = Convert.ToInt32(tmp);

			string folderName;

			string appendName = destinationRoot;
			int exists = 1;

			// Folder names are "S" + number + "0". If the folder exists, the number is raised
			// until a free one is found, and exists counts the extra occupied folders after the
			// first one.
			DirectoryInfo di = new DirectoryInfo(Path.Combine(appendName, "S" + seriesNumber.ToString() + "0"));
			if(di.Exists)
			{
				while(true)
				{
					seriesNumber++;
					di = new DirectoryInfo(Path.Combine(appendName, "S" + seriesNumber.ToString() + "0"));
					if(!di.Exists)
						break;
					exists++;
				}
			}

			di.Create();
			destinationFolder = Path.Combine(appendName, "S" + seriesNumber.ToString() + "0") + Path.DirectorySeparatorChar;
			seriesID = seriesNumber.ToString();

			// The source UID is taken from GetAcquisitionInfo for the same file.
			GetAcquisitionInfo gai = new GetAcquisitionInfo(singleOriginalDicomFilePath);
			string seriesInstanceUID = gai.SeriesInstanceUID;

			Console.WriteLine("Series Instance UID: " + seriesInstanceUID);


			if(seriesInstanceUID != null)
			{
				string [] suidParts = seriesInstanceUID.Split('.');

				// A UID with fewer than nine dot-separated parts is edited in a dialog; if the
				// dialog is cancelled, destinationRoot is stored as the UID.
				if(suidParts.Length < 9)
				{
					DORLELIO.CT.WELRADOR.Forms.SeriesInstanceUIDDialog sid = new DORLELIO.CT.WELRADOR.Forms.SeriesInstanceUIDDialog();
					sid.SeriesInstanceUID = seriesInstanceUID;
					if(sid.ShowDialog()==DialogResult.OK)
						folderName = sid.SeriesInstanceUID;
					else
						folderName = destinationRoot;
				}
				else
				{
			
					// Keeps the first six parts, zeroes parts 7 and 8 and puts the padded exists
					// count last; parts after the ninth are dropped. Example:
					// "1.2.3.4.5.6.789.12.3" becomes "1.2.3.4.5.6.000.0.01".
					folderName = suidParts[0] + ".";
					for(int i = 1; i < 6; i++)
						folderName += suidParts[i]+ ".";

					folderName += ZeroString(suidParts[6].Length) + ".";
					
					if(suidParts[8].Length < 2)
					{
						folderName +=  ZeroString(suidParts[7].Length-1) + ".";
						String tmpex = exists.ToString();
						if (tmpex.Length == 1)
								tmpex = "0" + tmpex;
						folderName += tmpex;
					}
					else
					{
						folderName += ZeroString(suidParts[7].Length) + ".";
						string tmpex =  exists.ToString();
						// Left-pads the count to the width of the original last part, so "345"
						// with exists 1 gives "001"; a wider count gets no padding.
						tmpex = ZeroString( suidParts[8].Length- tmpex.Length) + exists;
						folderName += tmpex;
					}
				}

				// "this." is needed because a local variable has the same name; getAll writes this
				// value into the series instance UID element.
				this.seriesInstanceUID = folderName;
			}
			else
			{
				MessageBox.Show("Series Instance UID is null. This causes an error on MxView.");
				// The new folder has already been created when false is returned.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Helper method to output a zero string a certain length
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		private string ZeroString(int n)
		{
			if (n <= 0) return "";
			string tmp = "0";

			for(int i = 1; i <n; i++)
				tmp += "0";

			return tmp;
		}

		/// <summary>
		/// Writes a copy of the given dicom file with the changed fields into the series folder
		/// </summary>
		/// <param name="orginalFile"></param>
		public void  Write(string orginalFile)
		{
			newData = false;

			source = orginalFile;
			string [] parts = source.Split('\\', '/');
			// destinationFolder ends with a separator when CreateSeries has run. If it is null,
			// the concatenation yields the bare file name, which is relative to the current
			// directory.
			destination = destinationFolder + parts[parts.Length-1];

			f = new BufferedStream(new FileStream(source, FileMode.Open, FileAccess.Read));
			w = new FileStream(destination, FileMode.Create);

			getAll();

			f.Close();
			w.Close();
		}

		/// <summary>
		/// Gets a string from the stream of the given length
		/// </summary>
		/// <param name="length"></param>
		/// <returns></returns>
		private string GetString(int length)
		{
			// Reads exactly length bytes, looping over short reads. Each byte maps to one char,
			// and location is advanced.
			if (length < 0 || length > f.Length - f.Position)
				throw new IOException("invalid element length: " + length);
			byte[] buf = new byte[length];
			int pos = 0;
			while(pos < length)
			{
				int n = f.Read(buf, pos, length - pos);
				if (n <= 0)
					throw new IOException("unexpected EOF");
				pos += n;
			}
			location += length;
			char[] arr = new char[length];
			for (int i = 0; i < length; i++)
				arr[i] = (char)buf[i];
			return new string(arr);
		}

		private int GetByte()
		{
			int b = f.ReadByte();
			if (b == -1)
				throw new IOException("unexpected EOF");
			location++;
			return b;
		}

		private int GetShort()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			if (littleEndian)
            {
                return (( b1 << 8) + b0);
            }
            else
            {
                return (( b0 << 8) + b1);
            }
		}

		private int GetInt()
		{
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			if (littleEndian)
			{
				return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
			}
			else
			{
				return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
			}
		}

		/// <summary>
		/// An odd length is consumed and gives null. Otherwise each 16-bit entry keeps only its
		/// high byte.
		/// </summary>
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
				lut[i] = (sbyte)SupportClass.URShift(GetShort(), 8);
			return lut;
		}

		/// <summary>
		/// vr packs the first byte high, so its value depends on byte order in the file and not on
		/// littleEndian.
		/// </summary>
		private int GetLength()
		{
			int b0 = GetByte();      // Get the first two bytes of the DICOM Tag VR
			int b1 = GetByte();

			/**
			 *  Rearrangement of parameters to dump later, incase they are wound
			 *  out of the original logical fashion in which MxViewer packaged them
			 * **/
			int b2 = GetByte();
			int b3 = GetByte();

			vrB0 = (byte)b0;
			vrB1 = (byte)b1;
			vrB2 = (byte)b2;
			vrB3 = (byte)b3;

			vr = (b0 << 8) + b1;
			extra = false;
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
					{
						// Short explicit form: the length is the 16-bit value in bytes 2 and 3.
						if (littleEndian)
						{
							return ((b3 << 8) + b2);
						}
						else
						{
							return (b2 << 8) + b3;
						}
					}

                 case (int)VRTYPE.OB:
                 case (int)VRTYPE.OW:
                 case (int)VRTYPE.SQ:
                 case (int)VRTYPE.UN:
				case (int)VRTYPE.UT:
					{
						// With either reserved byte zero, four more bytes are read as a 32-bit
						// length and kept in exB0 to exB3 for echoing. Otherwise the four bytes
						// already read are taken as an implicit 32-bit length.
						if (b2 == 0 || b3 == 0)
						{
							extra = true;
							b0 = GetByte();
							b1 = GetByte();
							b2 = GetByte();
							b3 = GetByte();
							exB0 = (byte)b0;
							exB1 = (byte)b1;
							exB2 = (byte)b2;
							exB3 = (byte)b3;

							if (littleEndian)
							{
								return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
							}
							else
							{
								return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
							}
						}
						else
						{
							vr = IMPLICIT_VR;
							if (littleEndian)
							{
								return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
							}
							else
							{
								return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
							}
						}
					}
			}

			// Unrecognised bytes are treated as an implicit-VR header whose four bytes form the
			// length.
			vr = IMPLICIT_VR;
			if (littleEndian)
			{
                    return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
			}
			else
			{
                    return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
			}
		}

		private int GetGroupWord()
		{
			int b0 = GetByte();
			int b1 = GetByte();

			gwB0 = (byte)b0;
			gwB1 = (byte)b1;

			if (littleEndian)
            {
				return (((b1 << 8) + b0));
            }
            else
            { 
				return (( b0 << 8) + b1);
            }
		}

		private int GetElementWord()
		{
			int b0 = GetByte();
			int b1 = GetByte();

			ewB0 = (byte)b0;
			ewB1 = (byte)b1;

			if (littleEndian)
			{
				return ((b1 << 8) + b0);
			}
			else
			{
				return ((b0 << 8) + b1);
			}
		}

		private int GetNextTag()
		{
			int groupWord = GetGroupWord();
			int elementWord = GetElementWord();
			// Example: group 0x0028 and element 0x0010 give tag 0x00280010.
			int tag = (groupWord << 16) | elementWord;
            
			elementLength = GetLength();
			if (elementLength == 13 && !oddLocations)
				elementLength = 10;
			// A 32-bit length of all 0xFF bytes comes back as -1 and is treated as zero, so
			// HandleDefault copies no value bytes for it.
			if (elementLength == -1)
				elementLength = 0;

			return tag;
		}

		/// <summary>
		/// Safe method to convert string to double
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private double stringToDouble(string s)
		{
			// Only FormatException is caught; other failures such as null input still throw.
			double dVal = 0.0;
			try
			{
				dVal = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				dVal = 0.0;
			}
			return dVal;
		}

		/// <summary>
		/// Converts the integer to a string
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		private string i2hex(int i)
		{
			// Writes eight hex digits, most significant first, into the static buf8, which all
			// instances share.
			for (int j = 7; j >= 0; j--)
			{
				buf8[j] = hexDigits[i & 15];
				i = SupportClass.URShift(i, 4);
			}
			return new string(buf8);
		}

		private string Tag2hex(int tag)
		{
			// Index 10 of the buffer is never filled, so the result is 11 chars ending in '\0',
			// for example "0010,0010 " followed by '\0'.
			if (buf10 == null)
			{
				buf10 = new char[11];
				buf10[4] = ',';
				buf10[9] = ' ';
			}
			for (int i = 8; i >= 0;)
			{
				buf10[i] = hexDigits[tag & 15];
				tag = SupportClass.URShift(tag, 4);
				if (--i == 4)
					i--;
			}
			return new string(buf10);
		}

		/// <summary>
		/// Gets all of the tags for the file
		/// </summary>
		private void getAll()
		{
			// For a DIRFILE source the destination file has already been created and stays empty.
			if(source.EndsWith("DIRFILE"))
				return;
			location = 0;
			// Seeks past the preamble, repeating until the whole offset has been skipped.
			long remain = ID_OFFSET;
			while (remain > 0)
			{
				long n = f.Position;
				n = f.Seek(remain, SeekOrigin.Current) - n;
				remain -= n;
			}
			location += ID_OFFSET;

			int i, l;

				 // Without the marker the source is reopened and parsed from byte 0. With it, the
				 // source is reopened and the first 132 bytes are copied as they are; location
				 // keeps its value of 132.
				 if(!GetString(4).Equals(DICM))
					{
						f.Close();
						f = new BufferedStream(new FileStream(source, FileMode.Open, FileAccess.Read));
					 location = 0;
					}
				 else
					{
						f.Close();
						f = new BufferedStream(new FileStream(source, FileMode.Open, FileAccess.Read));

						for(i = 0; i < 132; i++)
						{
							l = f.ReadByte();
							w.WriteByte((byte)l);
						}
					}


			bool status = true;
			while (status)
			{
				int tag = GetNextTag();
				string tagS = Tag2hex(tag);

				// Parity is checked after the header is read, so the 13-to-10 change can still
				// apply to the element where odd positions first appear.
				if ((location & 1) != 0)
					oddLocations = true;

				int high, low, z;

				int t;
				switch(tag)
				{
					case (int)TAG.IMAGE_TYPE:

							// Each substituted field falls back to an unchanged copy when its
							// value is null.
							ChangeField(imageType);
						
						break;


					case (int)TAG.IMAGE_TIME:
					{
						ChangeField(imageTime);
						break;
					}
					case (int)TAG.PATIENT_NAME:
					{
						ChangeField(patientName);
						break;
					}

					case (int)TAG.PATIENT_ID:
					{
						ChangeField(patientID);
						break;
					}

					case (int)TAG.REFERRING_PHYSICIAN_NAME:
					{
						ChangeField(referingPhysician);
						break;
					}

					case (int)TAG.IMAGE_NUMBER:
					{
						ChangeField(_imageNumber);
						break;
					}

					case (int)TAG.SERIES_INSTANCE_UID:
					{
						ChangeField(seriesInstanceUID);
						break;
					}
			
				
					case (int)TAG.STUDY_ID:
					{
						ChangeField(studyID);
						break;
					}

					case (int)TAG.SERIES_ID:
					{
						ChangeField(seriesID);
						break;
					}

					case (int)TAG.ROWS:
					{
						ChangeField(rows);
						break;
					}

					case (int)TAG.COLUMNS:
					{
						ChangeField(columns);
						break;
					}

					case 0x7F880010:
					case (int)TAG.PIXEL_DATA:
					{
						// An empty pixel element writes nothing and the loop goes on; one of
						// undefined length (all four length bytes 0xFF) holds encapsulated fragments.
						if(elementLength == 0 && (extra ? exB3 : vrB3) != 0xFF)
							break;
						
						w.WriteByte(gwB0);w.WriteByte(gwB1);w.WriteByte(ewB0);w.WriteByte(ewB1);
						w.WriteByte(vrB0);w.WriteByte(vrB1);w.WriteByte(vrB2);w.WriteByte(vrB3);

						if(extra)
						{
							w.WriteByte(exB0);w.WriteByte(exB1);w.WriteByte(exB2);w.WriteByte(exB3);
						}

						// With newData false, every remaining source byte is copied and parsing
						// ends. Otherwise the frame is written bottom row first, low byte first.
						if(!newData)
						{
							while((t = f.ReadByte()) != -1)
								w.WriteByte((byte)(t));
						}
						else
						{
							for (i = dicom.YSize - 1; i >= 0; i--)
							{
								for (z = 0; z < dicom.XSize; z++)
								{
									ushort d = dicom.Data[currentFrame, i, z];

									high = d;
									low = high;

									low <<= 8;
									low >>= 8;

									high >>= 8;

									// The byte cast keeps only the low 8 bits, so 0x1234 is
									// written as 0x34 then 0x12.
									w.WriteByte((byte)low);
									w.WriteByte((byte)high);
								}
							}

							currentFrame ++;
						}

						// Elements after the pixel element are copied only by the verbatim branch
						// above.
						status = false;

						break;
					}
					default:
					{
						// At end of file the header just read is not written.
						if(f.Position == f.Length)
							status = false;
						else
							status = HandleDefault();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Handler for a tag which wasn't changed.
		/// </summary>
		/// <returns></returns>
		private bool HandleDefault()
		{
			// Echoes the stored header and then copies elementLength value bytes straight from the
			// stream. It returns false at EOF, which ends the getAll loop.
			w.WriteByte(gwB0);w.WriteByte(gwB1);w.WriteByte(ewB0);w.WriteByte(ewB1);
			w.WriteByte(vrB0);w.WriteByte(vrB1);w.WriteByte(vrB2);w.WriteByte(vrB3);

			if(extra)
			{
				w.WriteByte(exB0);w.WriteByte(exB1);w.WriteByte(exB2);w.WriteByte(exB3);
			}

			for (int i = 0; i < elementLength; i++)
			{
                int b;

				if ((b = f.ReadByte()) == -1)
				{
					Console.WriteLine("error: EOF found in default");
                    return false;
				}
				w.WriteByte((byte)b);
			}

			return true;
		}

		/// <summary>
		/// Changes the current response field to the value of the string s
		/// </summary>
		/// <param name="s"></param>
		private void ChangeField(int s)
		{
			if(s== -1)
			{
				ChangeField((string)null);
				return;
			}

			// Written as decimal text, so 512 becomes "512", which is padded to "512 ".
			ChangeField(s + "");
		}

		/// <summary>
		/// Changes the current response field to the value of the string s
		/// </summary>
		/// <param name="s"></param>
		private void ChangeField(string s)
		{
			if(s == null)
			{
				HandleDefault();
				return;
			}

			if (s.Length % 2 == 1) // Even Length
				s += " ";

			int low = s.Length;

			// Splits the length into two bytes for the header; for example 300 gives low 0x2C and
			// high 0x01 once cast to byte.
			int high = low;

			low <<= 8;
			low >>= 8;

			high >>= 8;

			// The new length goes into the two bytes after the VR, low byte first; without a VR
			// the four bytes are the length itself.
			if (vr == IMPLICIT_VR)
			{
				vrB0 = (byte)low;
				vrB1 = (byte)high;
				vrB2 = 0;
				vrB3 = 0;
			}
			else
			{
				vrB2 = (byte)low;
				vrB3 = (byte)high;
			}

			w.WriteByte(gwB0);w.WriteByte(gwB1);w.WriteByte(ewB0);w.WriteByte(ewB1);
			w.WriteByte(vrB0);w.WriteByte(vrB1);w.WriteByte(vrB2);w.WriteByte(vrB3);

			if(extra)
			{
				w.WriteByte(exB0);w.WriteByte(exB1);w.WriteByte(exB2);w.WriteByte(exB3);
			}

			// Reads and discards the original value so the source stays aligned with the next
			// header.
			GetString(elementLength);

			char[] arr = s.ToCharArray();
			// Each char is written as its low byte only.
			for (int i = 0; i < s.Length; i++)
				w.WriteByte((byte)arr[i]);
		}

		public void Help()
		{

		}

		public void About()
		{
			Console.WriteLine("Author: Alex Sample");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Example Imaging Systems");
		}

	}
}

/*
 * Reads every file in one folder as a DICOM header. It fills a single DicomFolderStructure with
 * study, series and patient fields, plus one ImageLevelStructure per accepted image. Read resets
 * per-call state, opens each file into f and hands it to ReadInternal, which walks tags with the
 * low-level readers below while location tracks the byte offset. A file that throws is dropped
 * along with its image entry. A later file carrying the same study-level tag overwrites the
 * earlier value. SortImages then orders the collected images by image number and flips them to
 * match the patient position.
 */
using System;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	public class ReadDicomFolder
	{
		private DicomFolderStructure _folder;
		private string iDirectory;
		/// <summary>
		/// Holds entries while files are parsed; they reach _folder.Images only through SortImages.
		/// </summary>
		private ImageLevelStructureCollection _images = new ImageLevelStructureCollection();
        /// <summary>
        /// Accepted prefixes for image types containing DERIVED; any other image type is kept
        /// without a check.
        /// </summary>
        private ArrayList _imageTypes = new ArrayList();
		private BufferedStream f;
		/// <summary>
		/// Byte offset into the current file, advanced by every reader and used to seek past
		/// skipped values.
		/// </summary>
		private int location;
		private int elementLength;
		private int vr; // value representation for a data element
		private bool oddLocations; // element values stored at odd locations
		private char[] buf10; // for building tag strings
		private bool moretags = true;

		public ReadDicomFolder ()
		{
			LoadImageTypes();
		}

        /// <summary>
        /// Reads accepted types from System/ImageTypes.txt under the working directory, skipping
        /// lines that begin with #. When the file is absent, it uses three defaults and writes them
        /// out with header lines so they can be edited. Entries are appended, so calling this again
        /// after construction adds duplicates.
        /// </summary>
        public void LoadImageTypes()
        {
            DirectoryInfo di = new DirectoryInfo("System/");
            if (!di.Exists)
            {
                di.Create();
            }
            FileInfo fi = new FileInfo("System/ImageTypes.txt");
            if (fi.Exists)
            {
                TextReader tr = fi.OpenText();
                string line;
                while ((line = tr.ReadLine()) != null)
                {
                    if (!line.StartsWith("#"))
                    {
                        _imageTypes.Add(line);
                    }
                }
                tr.Close();
            }
            else // use the default
            {
                _imageTypes.Add("DERIVED\\SECONDARY\\AXIAL\\MPR");
                _imageTypes.Add("DERIVED\\PRIMARY");
                _imageTypes.Add("DERIVED\\SECONDARY\\AXIAL\\SLAB");

                // write out the default
                TextWriter tw = fi.CreateText();
                tw.WriteLine("# This file contains a list of acceptable image types.");
                tw.WriteLine("# Note: any original file will be automatically accepted");
                foreach (string type in _imageTypes)
                {
                    tw.WriteLine(type);
                }
                tw.Close();
            }
        }

		public DicomFolderStructure Read(string path)
		{
			return (Read(new DirectoryInfo(path)));
		}

        /// <summary>
        /// Returns null for a missing or empty folder without touching earlier results; otherwise
        /// state from an earlier call is reset first.
        /// </summary>
        public DicomFolderStructure Read(DirectoryInfo directory)
        {
            if (!directory.Exists)
            {
                return (null);
            }

            FileInfo[] targets = directory.GetFiles();
			if (targets.Length == 0)
			{
				return(null);
			}
			_folder = new DicomFolderStructure();
			_images.Clear();
			_patientPosition = "";
			iDirectory = directory.FullName;
            
			Console.WriteLine("Directory being read: " + directory.FullName);
			for (int i = 0; i < targets.Length; i++) 
			{
                string file = targets[i].FullName;
                // Names ending in DIRFILE and zero-length files are passed over.
                if (ValidFileName(file) && targets[i].Length > 0)
                {
                    f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
                    try
                    {
                        ReadInternal(file);
                    }
                    catch (Exception e)
                    {
                        // The path check keeps an earlier file's entry from being removed when
                        // this file's own entry was already dropped for its image type.
                        Console.WriteLine("Error reading: " + file + " : " + e);
                        // the file's image entry was added before the error
                        if (_images.Count > 0 && _images[_images.Count - 1].Path == file)
                            _images.RemoveAt(_images.Count - 1);
                        f.Close();
                        continue;
                    }
                    f.Close();
                }
			}
			SortImages();
			return(_folder);
		}

		private bool ValidFileName(string file)
		{
			if (file.EndsWith("DIRFILE"))
			{
				return(false);
			}
			return (true);
		}

		/// <summary>
		/// Insertion sort by integer image number: each image goes before the first placed image
		/// with a larger number, so equal numbers keep file order. Numbers 3, 1, 2 build [3], then
		/// [1,3], then [1,2,3]. A non-numeric number throws here, outside Read's per-file catch.
		/// </summary>
		private void SortImages()
		{
			foreach (ImageLevelStructure newImage in _images)
			{
				int newImageNumber = Convert.ToInt32(newImage.ImageNumber);
				bool inserted = false;
				for (int i = 0; i < _folder.Images.Count; i++)
				{
					ImageLevelStructure img = _folder.Images[i];
					int curImageNumber = Convert.ToInt32(img.ImageNumber);
					if (newImageNumber < curImageNumber)
					{
						_folder.Images.Insert(i, newImage);
						inserted = true;
						break;
					}
				}
				if (!inserted)
				{
					_folder.Images.Add(newImage);
				}
			}

            // Orientation is adjusted only with more than one image and a non-empty patient
            // position; the position last read applies to all images.
            if ((_folder.Images.Count > 1) && (_patientPosition != ""))
            {
                if ((_folder.Images[0].SliceLocation == null) || (_folder.Images[0].SliceLocation == ""))
                { // need to use image number to determine order
                    // Without slice locations, image-number order is kept unless the position
                    // contains FFS, in which case it is reversed.
                    Regex r = new Regex("FFS");
                    if (r.IsMatch(_patientPosition))
                    {
                        ReverseImages();
                        return;
                    }
                }
                else
                {
                    // The first and last slice locations decide direction. For any position
                    // without FFS, a first of -100 and a last of 50 count as ascending, so the
                    // list is reversed to start at 50.
                    double fSliceLoc = Convert.ToDouble(_folder.Images[0].SliceLocation, System.Globalization.CultureInfo.InvariantCulture);
                    double lSliceLoc = Convert.ToDouble(_folder.Images[_folder.Images.Count - 1].SliceLocation, System.Globalization.CultureInfo.InvariantCulture);
                    Regex r = new Regex("FFS");
                    if (r.IsMatch(_patientPosition))
                    { // FFS: smaller is first (towards head)
                        if (fSliceLoc > lSliceLoc)
                        {
                            ReverseImages();
                            return;
                        }
                    }
                    else
                    { // HFS: larger is first (towards head)
                        if (fSliceLoc < lSliceLoc)
                        {
                            ReverseImages();
                            return;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Copies the list, clears it and re-inserts each item at the front, which yields the
        /// reverse order.
        /// </summary>
        private void ReverseImages()
        {
            ImageLevelStructureCollection tempList = new ImageLevelStructureCollection();
            foreach (ImageLevelStructure ils in _folder.Images)
            {
                tempList.Add(ils);
            }
            _folder.Images.Clear();
            foreach (ImageLevelStructure ils in tempList)
            {
                _folder.Images.Insert(0, ils);
            }
        }


        #region Previously DicomObject
		private const int ID_OFFSET = 128;
		private const int IMPLICIT_VR = 0x2D2D; // '--'
		private const string DICM = "DICM";
		/// <summary>
		/// Byte order for every multi-byte reader; nothing in this class changes it from
		/// little-endian.
		/// </summary>
		private bool littleEndian = true; //default
		private byte[] vrLetters = new byte[2];
		private static char[] buf8 = new char[8];
		private static readonly char[] hexDigits = {'0', '1', '2', '3', '4', '5', '6', '7','8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};
		private string _patientPosition = "";

		/// <summary>
		/// Reads exactly length bytes, looping over partial reads and throwing if the stream ends
		/// first. It then maps each byte to the char with the same value; length 0 gives an empty
		/// string.
		/// </summary>
		protected virtual string GetString(int length)
		{
            byte[] buffer = new byte[length];
            int read = 0;
            int from = 0;
            while (from < length) 
            {
                read = f.Read( buffer, from, length - from );
                if( read <= 0 )
                {
                    throw( new IOException( "no bytes read" ) );
                }
                from += read;
            }

			location += length;
            char[] c = new char[ length ];
            for( int i = 0;i < length;i++ ) 
            {
                c[ i ] = (char)buffer[ i ];
            }
			return new string(c);
		}

		/// <summary>
		/// End of stream throws instead of returning -1, so every multi-byte reader fails on a
		/// truncated file.
		/// </summary>
		protected virtual int GetByte()
		{
			int b = f.ReadByte(); 
			if (b == -1)
			{
				throw new IOException("unexpected EOF");
			}
			location++;
			return(b);
		}

		
		/** 2-byte **UNSIGNED** integer (0 .. 65535) */
		protected virtual int GetShort()
		{
			try 
			{
				int byte0 = GetByte();
				int byte1 = GetByte();
				if (littleEndian)
				{
					return(byte1<<8) + byte0;
				}
				else 
				{
					return(byte0<<8) + byte1;
				}
			} 
			catch (Exception e) 
			{
				// Any failure is printed and rethrown as an IOException carrying only the message.
				Console.WriteLine(e.Message);
				throw new IOException(e.Message);
			}
		}
		
		/** 4-byte **SIGNED** integer */
		protected virtual int GetInt()
		{
			int byte0 = GetByte();
			int byte1 = GetByte();
			int byte2 = GetByte();
			int byte3 = GetByte();
			
			if (littleEndian)
			{	
				return((byte3<<24) + (byte2<<16) + (byte1<<8) + byte0);
			}
			else 
			{
				return((byte0<<24) + (byte1<<16) + (byte2<<8) + byte3);
			}
		}

		/// <summary>
		/// An odd length cannot hold 16-bit words, so its bytes are consumed and null is returned.
		/// Otherwise the table gets length/2 entries, one per word.
		/// </summary>
		protected virtual sbyte[] GetLut(int length)
		{
			if ((length &1) != 0)
			{
				GetString(length); // read but don't interpret UN encoded LUTs
				return(null);
			}
			length >>= 1;
			sbyte[] lut = new sbyte[length];
			for (int i=0; i<length; i++)
			{
				// LUT described by 16 bit words but only 8 bit precision
				lut[i] = (sbyte)SupportClass.URShift(GetShort(), 8);
			}
			return(lut);
		}

		/// <summary>
		/// Decides the value length from the four bytes after a tag. For OB, OW, SQ, UN and UT, a
		/// zero in either last byte means a 32-bit length follows; otherwise the four bytes are
		/// themselves an implicit length. Short VRs use a 16-bit length, so little-endian CS
		/// followed by 0x10 0x00 gives 16.
		/// </summary>
		protected virtual int GetLength()
		{
			byte afterVR0 = (byte)GetByte();
			byte afterVR1 = (byte)GetByte();
			byte b2 = (byte)GetByte();
			byte b3 = (byte)GetByte();
			vr = (afterVR0<<8) + afterVR1;
			switch (vr)
			{
				case (int)VRTYPE.OB:
				case (int)VRTYPE.OW:
				case (int)VRTYPE.SQ:
				case (int)VRTYPE.UN:
				case (int)VRTYPE.UT:
					if (b2==0 || b3==0)
					{
						return GetInt();
					}
					else
					{
						vr = IMPLICIT_VR;
						if (littleEndian)
						{
							return(((b3&0xff)<<24) + ((b2&0xff)<<16) + ((afterVR1&0xff)<<8) + (afterVR0&0xff));
						}
						else
						{
							return(((afterVR0&0xff)<<24) + ((afterVR1&0xff)<<16) + ((b2&0xff)<<8) + (b3&0xff));
						}
					}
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
					{
						return (((b3&0xff)<<8) + (b2&0xff));
					}
					else
					{
						return (((b2&0xff)<<8) + (b3&0xff));
					}
				default:
					// unknown vr => implicit VR
					vr = IMPLICIT_VR;
					// In implicit files the four bytes are the length: little-endian 0x08 0x00
					// 0x00 0x00 gives 8.
					if (littleEndian)
					{
						return(((b3&0xff)<<24) + ((b2&0xff)<<16) + ((afterVR1&0xff)<<8) + (afterVR0&0xff));
					}
					else
					{
						return(((afterVR0&0xff)<<24) + ((afterVR1&0xff)<<16) + ((b2&0xff)<<8) + (b3&0xff));
					}
			}
		}

		/// <summary>
		/// Puts the group in the high 16 bits and the element in the low 16, so group 0x0010 and
		/// element 0x0020 give 0x00100020, then reads the length.
		/// </summary>
		protected virtual int GetNextTag()
		{
			int groupWord = GetShort();
			int elementWord = GetShort();
			int key = (groupWord<<16) | (elementWord&0xffff);
			elementLength = this.GetLength();
			if (elementLength==13 && !oddLocations)
			{
				elementLength = 10;
			}
			// -1 is the 0xFFFFFFFF undefined length; as 0, the next iteration reads the nested
			// contents as ordinary tags.
			if (elementLength==-1)
			{
				elementLength = 0; // undefined
			}
			return(key);
		}

		/// <summary>
		/// Invariant culture makes 2.5 parse the same on any locale; only a FormatException is
		/// mapped to 1.0.
		/// </summary>
		protected virtual double stringToDouble(string s)
		{
			double d = 1.0;
			try
			{
				d = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				d = 1.0;
			}
			return(d);
		}

		/// <summary>
		/// Fills eight characters from the right, one hex digit per low nibble of i, into the
		/// static buf8 shared by all instances.
		/// </summary>
		protected virtual string i2hex(int i)
		{
			for (int j=7; j>=0; j--)
			{
				buf8[j] = hexDigits[i&0xf];
				i = SupportClass.URShift(i, 4);
			}
			return(new string(buf8));
		}

		/// <summary>
		/// Lays out eight hex digits as GGGG,EEEE in a reusable per-instance buffer, with the comma
		/// at index 4 and a space at 9, skipping index 4 while filling. Index 10 is never written,
		/// so the string ends with a null char. The read loops call this without using the result.
		/// </summary>
		protected virtual string Tag2hex(int tag)
		{
			if (buf10 == null)
			{
				buf10 = new char[11];
				// init punctuation
				buf10[4] = ',';
				buf10[9] = ' ';
			}
			int j = 8;
			while (j >= 0)
			{
				buf10[j] = hexDigits[tag&0xf];
				tag = SupportClass.URShift(tag, 4);
				j--;
				if (j==4)
				{	// skip punctuation
					j--;
				}
			}
			return(new string(buf10));
		}

		/// <summary>
		/// Expects f freshly opened. Adds the image entry before parsing so that tags can fill it;
		/// the walk ends at pixel data or at the exact end of the file.
		/// </summary>
		private void ReadInternal(string file)
		{
			location = 0;

			// give header 128 byte offset 
			long skipCount = ID_OFFSET;
			while (skipCount > 0)
			{
				long before = f.Position;
				long skipped = f.Seek(skipCount, SeekOrigin.Current) - before;
				skipCount -= skipped;
			}
			location += ID_OFFSET;

			if (!GetString(4).Equals(DICM))
			{
				// not a DICOM file - try again without 128 byte offset
				f.Close();
				f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				location = 0;
			}
			
			ImageLevelStructure image = new ImageLevelStructure();
			image.Path = file;
			_images.Add(image);
			moretags = true;
			while (moretags)
			{
				if (location > f.Length)	// an element ran past the end: the file is truncated
					throw new IOException("unexpected EOF");
				if (location >= f.Length)
				{
					moretags = false;
					return;
				}

				int tag = GetNextTag();
				Tag2hex(tag);
				// Once a value ends at an odd offset, the 13-to-10 length rewrite in GetNextTag
				// stays off.
				if ((location&1) != 0)
				{
					oddLocations = true;
				}

				switch (tag)
				{
					case  0x00020000: /* Group length */
						// Reads the 4-byte value directly rather than skipping by elementLength.
						GetInt();
						break;
                    case 0x00020010: // transfer syntax UID
                        string xferSyntaxUID = GetString(elementLength);
                        // UIDs containing 1.2.4 or 1.2.5 are treated as compressed. The file is
                        // closed, and the thrown error drops it through Read's catch.
                        if ((xferSyntaxUID.IndexOf("1.2.4") > -1) || (xferSyntaxUID.IndexOf("1.2.5") > -1))
                        {
                            f.Close();
                            string error = "Cannot open compressed DICOM images.\n \n";
                            error += "Transfer Syntax UID = " + xferSyntaxUID;
                            throw new IOException(error);
                        }
                        break;

					case 0x00080008: // image type
						string imageType = GetString(elementLength);
						Regex r = new Regex("DERIVED");
						// Only DERIVED types are filtered, and they must start with one of
						// _imageTypes, so DERIVED\PRIMARY\AXIAL matches DERIVED\PRIMARY. A
						// rejected image leaves _images, but parsing continues and still fills it.
						if (r.IsMatch(imageType))
						{
							// remove it if it's not the right type
							bool ok = false;
							foreach (string type in _imageTypes)
							{
								if (imageType.StartsWith(type))
								{
									ok = true;
									break;
								}
							}
							if (!ok)
							{
								Console.WriteLine("Removing Image");
								_images.Remove(image);
							}
						}
						image.ImageType = imageType;
						break;

                    // Study-, series- and patient-level values go to the shared _folder, so a
                    // later file carrying the same tag replaces them.
                    case 0x00080060:	// modality
                        _folder.Modality = GetString(elementLength);
                        break;

					case 0x00080022: // acquisition date
						_folder.AcquisitionDate = GetString(elementLength);
						break;
					
					case 0x00080050: // accession number
						_folder.AccessionNumber = GetString(elementLength);
						break;
						
					case 0x00080020:  // study date
						_folder.StudyDate = GetString(elementLength);
						break;
					
					case 0x00080030:  // study time
						_folder.StudyTime = GetString(elementLength);
						break;

					case 0x00200010: // study ID
						_folder.StudyID = GetString(elementLength);
						break;

					case (int)TAG.STUDY_DESCRIPTION:
						_folder.StudyDescription = GetString(elementLength);
						break;

					case 0x00200011: // series ID
						_folder.SeriesID = GetString(elementLength);
						break;

					case (int)TAG.SERIES_DESCRIPTION:
						_folder.SeriesDescription = GetString(elementLength);
						break;

					case (int)TAG.NUMBER_SLICES_IN_SERIES:
						// Reads two bytes regardless of elementLength.
						GetShort();
						break;

					case 0x00080033: // image time
						image.ImageTime = GetString(elementLength);
						break;

					case 0x00200013: // image ID
						image.ImageNumber = GetString(elementLength);
						break;

					case 0x00080023: // image date
						image.ImageDate = GetString(elementLength);
						break;

					case 0x00201041: // slice location
						image.SliceLocation = GetString(elementLength);
						break;

					case 0x00100020: // patient ID
						_folder.PatientID = GetString(elementLength);
						break;

					case 0x00100010: // patient NAME
						_folder.PatientName = GetString(elementLength);
						break;

                    case 0x00185100: // patient position
                        // Kept outside _folder and read only by SortImages; the last file carrying
                        // this tag decides its value.
                        _patientPosition = GetString(elementLength);
                        break;

					// A non-empty pixel data element ends the header walk, so pixel bytes are
					// never read; a zero-length one is passed over and the walk continues.
					case 0x7fe00010:	// pixel data, done
						if (elementLength != 0)
						{
							moretags = false;
						}
						break;
					
					case 0x7f880010:
						// found start of variable pixel data, done
						if (elementLength != 0)
						{
							moretags = false;
						}
						break;

					default:
						// Skips the value by jumping location past it and seeking the stream to
						// match.
						location += elementLength;
						f.Position = location;
						break;
				}
			}
		}


        #endregion

        public void Help()
        {
        }

        /// <summary>
        /// Prints fixed attribution lines; the date line carries no value.
        /// </summary>
        public void About()
        {
            Console.WriteLine("Author: Jane Roe");
            Console.WriteLine("Date: ");
            Console.WriteLine("Owner: Example Imaging Group - Tools");
        }


    }
}

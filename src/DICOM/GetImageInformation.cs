/*
 * Builds an ordered list of image files from a directory-style DICOM file, together with their
 * slice locations, content times and image types. getAll walks the records. Each referenced file
 * ID is resolved under the folder of the input file and kept in tempPath. An image type matching
 * AXIAL, MPR or IMAGE ADDITION opens a new slot in the parallel arrays, which that record's later
 * image number, slice location and time then fill. The constructor sorts every array by image
 * number and reverses the order when the slice locations run against the patient position read
 * from the first file. The GetLength and GetNextTag overrides let the walk step into sequences and
 * items instead of skipping them.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	public class getImageInformation : DICOMObject
	{
		/// <summary>
		/// Folder of the input file; referenced file IDs are resolved against it and must stay
		/// inside it.
		/// </summary>
		private string iDirectory;
		/// <summary>
		/// Path from the last referenced file ID; an accepted image type appends it, so in each
		/// record the file ID must come before the image type.
		/// </summary>
		private string tempPath;
		
		/// <summary>
		/// Parallel to iFiles: slot i holds the values of the i-th accepted record, with image
		/// number 0.0 and slice location 1.0 as placeholders until read.
		/// </summary>
		private double[] iImageNumber;
		private string[] iSSliceLocation;
		private string[] iSImageTime;
		private string[] iSImageType;
		
		/// <summary>
		/// Cleared by GetNextTag at end of stream or at a sequence delimitation item; it is the
		/// only exit from getAll's loop.
		/// </summary>
		private bool moretags = true;
		
		/// <summary>
		/// Count of kept files, or 0 when none were accepted or the constructor dropped the
		/// results.
		/// </summary>
		public int Length
		{
			get {
                if (this.iFiles == null)
                {
                    return 0;
                }
                else
                {
                    return this.iFiles.Length;
                }
            }
		}
		public string[] ImageTypesString{ get{ return iSImageType;}}
		public string[] SliceLocationsString{ get{ return iSSliceLocation;}}
		public string[] ImageTimeString{ get{ return iSImageTime;}}
		
		
		/// <summary>
		/// Parses the input file, then orders the collected arrays; they stay null when no record
		/// was accepted.
		/// </summary>
		public getImageInformation(string file)
		{
			System.IO.FileInfo directoryInfo = new System.IO.FileInfo(file);
			iDirectory = directoryInfo.DirectoryName;
            Console.WriteLine("directory = " + iDirectory);
            f = new BufferedStream(new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read));
			getAll(file);
			f.Close();
			if (iFiles == null)
			{
				return;
			}
            // Without image numbers or slice locations nothing can be ordered, so every result is
            // dropped and Length becomes 0.
            if (iImageNumber == null || iSliceLocation == null)
            {
                iImageNumber = null;
                iFiles = null;
                iSliceLocation = null;
                iSSliceLocation = null;
                iSImageTime = null;
                return;
            }
            // Array.Sort(keys, items) reorders both arrays, and the first call sorts iImageNumber
            // itself, so each later call sorts a fresh copy of the original numbers to get the
            // same permutation: numbers 3,1,2 with files a,b,c give b,c,a, and the other arrays
            // move alike.
            double[] unsortedNumbers = (double[])iImageNumber.Clone();

			Array.Sort(iImageNumber, iFiles);

            Array.Sort(((double[])unsortedNumbers.Clone()), iSliceLocation);
			Array.Sort(((double[])unsortedNumbers.Clone()), iSSliceLocation);
			Array.Sort(((double[])unsortedNumbers.Clone()), iSImageTime);
			Array.Sort(((double[])unsortedNumbers.Clone()), iSImageType);
			// Patient position comes from the first file after sorting.
			GetAcquisitionInfo acquisitionInfo = new GetAcquisitionInfo(iFiles[0]);
            Regex feetFirst = new Regex("FFS");
            // Only the first and last slice locations are compared. When the position contains
            // FFS, locations -10, -20, -30 cause the file, location text, time and type arrays to
            // be reversed; for other positions 10, 20, 30 causes the reversal.
            if (feetFirst.IsMatch(acquisitionInfo.PatientPosition) == true)
            {
				if (iSliceLocation[0] > iSliceLocation[iSliceLocation.Length -1])
				{
					Array.Reverse(iFiles);
					Array.Reverse(iSSliceLocation);
					Array.Reverse(iSImageTime);
					Array.Reverse(iSImageType);
				}
			}
			else
			{
				if (iSliceLocation[0] < iSliceLocation[iSliceLocation.Length - 1])
				{
					Array.Reverse(iFiles);
					Array.Reverse(iSSliceLocation);
					Array.Reverse(iSImageTime);
					Array.Reverse(iSImageType);
				}
			}
		}
		
        /// <summary>
        /// Decodes lengths as GetAcquisitionInfo.GetLength does, except for SQ.
        /// </summary>
        protected override int GetLength()
        {
            int b0 = GetByte();
            int b1 = GetByte();
            int b2 = GetByte();
            int b3 = GetByte();
            vr = (b0 << 8) + b1;
            switch (vr)
            {
                // VRs with a 16-bit length
                case QQ:
                case AE:
                case AS:
                case AT:
                case CS:
                case DA:
                case DS:
                case DT:
                case FD:
                case FL:
                case IS:
                case LO:
                case LT:
                case PN:
                case SH:
                case SL:
                case SS:
                case ST:
                case TM:
                case UI:
                case UL:
                case US:
                    break;
                // The following VRs can have a 32-bit length
                case OB:
                case OW:
                case UN:
                case UT:
                    if (b2 == 0 || b3 == 0)
                        return GetInt();
                    this.vr = IMPLICIT_VR;
                    if (littleEndian)
                        return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
                    else
                        return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
                // The reserved bytes are consumed and 12 is returned; the caller's skip of 12
                // bytes passes the 4-byte sequence length and the 8-byte header of the first item,
                // so parsing resumes at the first element inside it.
                case SQ:
                    return 12;
                default:
                    this.vr = IMPLICIT_VR;
                    if (littleEndian)
                        return ((b3 << 24) + (b2 << 16) + (b1 << 8) + b0);
                    else
                        return ((b0 << 24) + (b1 << 16) + (b2 << 8) + b3);
            }
            if (littleEndian)
                return ((b3 << 8) + b2);
            else
                return ((b2 << 8) + b3);
        }

        /// <summary>
        /// At end of stream the walk stops and tag 0 is returned. Group FFFE item and delimiter
        /// tags carry no VR, only a 4-byte length, which is read and dropped with elementLength 0
        /// so parsing continues into the item's contents.
        /// </summary>
        protected override int GetNextTag()
        {
            if ((f.Length == f.Position))
            {
                moretags = false;
                return 0;
            }
            int groupWord = GetShort();
            int elementWord = GetShort();
            int tag = groupWord << 16 | elementWord;
            int itemTag = 0xFFFE;
            if (groupWord == itemTag)
            {
                GetByte();
                GetByte();
                GetByte();
                GetByte();
                elementLength = 0;
                if (elementWord == 0xE0DD)    // sequence delimitation item
                {
                    moretags = false;
                }
                return tag;
            }
            else
            {
                elementLength = GetLength();
                if (elementLength == 0xD && !oddLocations)	// appears to be a common error
                    elementLength = 10;
                if (elementLength == -1)
                    elementLength = 0;
                return tag;
            }
        }
		
		/// <summary>
		/// Both paths are normalised and compared case-insensitively; the trailing separator stops
		/// a sibling such as /data/s2 matching base /data/s, and with base /d, /d/../e/f resolves
		/// to /e/f and gives false.
		/// </summary>
		private bool IsInDirectory(string path)
		{
			string baseDir = Path.GetFullPath(iDirectory + Path.DirectorySeparatorChar);
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
		}

		protected override void getAll(string file)
		{
			location = 0;
			// Skip the 128 byte preamble, then check for the DICM marker - if the check fails then open the file again
			long n = ID_OFFSET;
			while(n>0)
			{
				var s= f.Position;
				s = f.Seek(n, System.IO.SeekOrigin.Current)-s;
				n-=s;
			}
			location += ID_OFFSET;
			if (!GetString(4).Equals(DICM)) // Standard 132 byte header
            {
				f.Close();
				f = new BufferedStream(new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read));
				this.location = 0;
			}
			// index and imageNumber start equal, so values seen before any accepted image type are
			// ignored; index is the slot of the current accepted record.
			int imageNumber = -1, index = -1;
			while(moretags)
			{
				int tag = GetNextTag();
                Tag2hex(tag);

				if ((this.location & 1) != 0)
					this.oddLocations = true;
				switch(tag)
				{
					case ((0x0008 << 16) | 0x0033):
						String imageTime = GetString(elementLength);
						if (index != imageNumber)
							iSImageTime[index] = imageTime;
						break;
						
					// Kept both as text and as a number; the number decides the direction check in
					// the constructor.
					case ((0x0020 << 16) | 0x1041):
						String sliceLoc = GetString(elementLength);
						if (index != imageNumber)
						{
							iSSliceLocation[index] = sliceLoc;
							iSliceLocation[index] = stringToDouble(sliceLoc);
						}
						break;
						
					case ((0x0020 << 16) | 0x0013):
						// pop out the image number
						String iNum = GetString(elementLength);
						if (index != imageNumber)
						{
							double x = stringToDouble(iNum);
							// A value parsing to 0 is not stored, so the 0.0 placeholder stays.
							if (x != 0)
								iImageNumber[index] = x;
						}
						break;
						
					case ((0x0004 << 16) | 0x1500):
						//image path/filename
						string imageName = GetString(elementLength);
						// "A\B\C\IMG1" keeps C and IMG1, giving C/IMG1 under iDirectory; a single
						// part drops nothing and two parts drop only the first.
						string[] filePath = imageName.Split("\\".ToCharArray());
						// the first two components name the series folder, which holds this file
						int first = Math.Min(2, filePath.Length - 1);
						string inSeries = String.Join(Path.DirectorySeparatorChar.ToString(), filePath, first, filePath.Length - first).Trim();
						imageName = Path.Combine(iDirectory, inSeries);
						if (!IsInDirectory(imageName))
							throw new IOException("Referenced file ID is outside the series directory: " + inSeries);
						tempPath = imageName;
						break;
						
					case ((0x0008 << 16) | 0x0008):
						//image type
						string imageType = GetString(elementLength);
						// a record that is not taken leaves index == imageNumber, so its values are skipped
						imageNumber = index;
						// Only the first matching pattern counts; each branch appends to every
						// parallel array at once so they keep equal length.
						Regex pattern = new Regex(".*AXIAL.*");
						if (pattern.IsMatch(imageType) == true)
						{
							index++;
							iImageNumber = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iImageNumber, 0.0);
							iSSliceLocation = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSSliceLocation, (String) null);
							iSliceLocation = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSliceLocation, 1.0);
							iSImageTime = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSImageTime, (string) null);
							iFiles = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iFiles, tempPath);
						}
						else
						{
							pattern = new Regex(".*MPR.*");
							if (pattern.IsMatch(imageType) == true)
							{
								index++;
								iImageNumber = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iImageNumber, 0.0);
								iSSliceLocation = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSSliceLocation, (String) null);
								iSliceLocation = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSliceLocation, 1.0);
								iSImageTime = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSImageTime, (string) null);
								iFiles = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iFiles, tempPath);
							}
							else
							{
								pattern = new Regex(".*IMAGE ADDITION.*");
								if (pattern.IsMatch(imageType) == true)
								{
									index++;
									iImageNumber = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iImageNumber, 0.0);
									iSSliceLocation = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSSliceLocation, (String) null);
									iSliceLocation = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSliceLocation, 1.0);
									iSImageTime = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSImageTime, (string) null);
									iFiles = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iFiles, tempPath);
								}
							}
						}
						// Types are stored only for accepted records, which keeps iSImageType
						// aligned with iFiles.
						if (index != imageNumber)
							iSImageType = DORLELIO.CT.WELRADOR.Utility.Array.AppendToArray(iSImageType, imageType);
						break;
						
					default:
						location += elementLength;
						f.Position = location;
						break;
				}
			}
		}
	}
}

/*
 * Parses a DICOMDIR-style index file into string arrays: referenced file paths, patient names and
 * IDs, study dates, descriptions and IDs, and series and image counts, all exposed through
 * read-only properties. The constructor opens the file into the inherited stream f, runs getAll,
 * and closes the stream even when parsing throws. getAll walks tags through GetNextTag and this
 * class's GetLength, stepping into sequence items rather than over them. Each array stays null
 * until its tag is first found.
 */
using System;
using System.IO;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	public class ReadDICOMDIR : DICOMObject
	{
		private string[] iPatientList;
		private string[] iDIRFILEPath;
		private string[] iStudyDate;
		private string[] patientIDList;
		private string[] studyIDList;
		private string[] studyDescriptions;
		private string[] numberOfSeries;
		private string[] numberOfImages;

		public string[] StudyDescriptions
		{
			get
			{
				return studyDescriptions;
			}
		}

		public string[] NumberOfSeries
		{
			get
			{
				return numberOfSeries;
			}
		}

		public string[] NumberOfImages
		{
			get
			{
				return numberOfImages;
			}
		}

		public string[] PatienID
		{
			get
			{
				return patientIDList;
			}
		}
        
		public string[] StudyID
		{
			get
			{
				return studyIDList;
			}
		}
        
		public string[] StudyDate
		{
			get
			{
				return iStudyDate;
			}
		}
        
		public string[] AllPatients
		{
			get
			{
				return iPatientList;
			}
		}

		public string[] AllPaths
		{
			get
			{
				return iDIRFILEPath;
			}
		}

		/// <summary>
		/// Counts only names paired with an accepted path, so it can differ from the other arrays'
		/// lengths. It is 0 when none were found or the file was missing.
		/// </summary>
		public int Length
		{
			get
			{
				if (iPatientList == null)
				{
					return(0);
				}
				else
				{
					return(iPatientList.Length);
				}
			}
		}
        
		private string iDirectory;
		private bool moretags = true;


		/// <summary>
		/// A missing file returns before iDirectory or the stream are set, leaving every list null.
		/// </summary>
		public ReadDICOMDIR (string file)
		{
			FileInfo fi = new FileInfo(file);
			if (! fi.Exists)
			{
				return;
			}
			iDirectory = fi.DirectoryName;
			f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
			try { getAll(file); }
			finally { f.Close(); }
		}

		/// <summary>
		/// Appending a trailing separator to the base keeps a sibling such as /data/scan2 from
		/// matching /data/scan. Comparison ignores case, and any path error counts as outside.
		/// </summary>
		private bool IsInsideDirectory(string path)
		{
			try
			{
				string baseDir = Path.GetFullPath(iDirectory);
				if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					baseDir += Path.DirectorySeparatorChar;
				}
				string full = Path.GetFullPath(path);
				return full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Decides the value length from the four bytes after a tag. For OB, OW, UN and UT, a zero
		/// in either last byte means a 32-bit length follows. Otherwise, as for unknown letters,
		/// all four bytes form one implicit length and vr becomes IMPLICIT_VR. Short VRs take their
		/// length from the last two bytes: little-endian PN followed by 0x0A 0x00 gives 10.
		/// </summary>
		protected override int GetLength()
		{
			byte afterVR0 = (byte)GetByte();
			byte afterVR1 = (byte)GetByte();
			byte b2 = (byte)GetByte();
			byte b3 = (byte)GetByte();
			vr = (afterVR0<<8) + afterVR1;
			switch (vr)
			{
				case OB:
				case OW:
				case UN:
				case UT:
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
					if (littleEndian)
					{
						return (((b3&0xff)<<8) + (b2&0xff));
					}
					else
					{
						return (((b2&0xff)<<8) + (b3&0xff));
					}
				case SQ:
					return(12);
				default:
					// unknown vr => implicit VR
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
		}

		protected override int GetNextTag()
		{
			try
			{
				int groupWord = GetShort();
				int elementWord = GetShort();
				int key = (groupWord<<16) | (elementWord&0xffff);
				
				int itemTag = 0xfffe;
				// Group 0xFFFE item and delimiter tags have a 4-byte length and no VR. A length of
				// 0 makes getAll step into the item's nested elements instead of skipping them,
				// and element 0xE0DD ends the walk.
				if ((groupWord & 0xffff) == itemTag)
				{
					GetByte();
					GetByte();
					GetByte();
					GetByte();  // ignore 32-bit item length
					elementLength = 0;  // don't try to read any data
					if ((elementWord & 0xffff) == 0xe0dd)
					{
						moretags = false;
					}
					return(key);
				}
				else
				{
					elementLength = this.GetLength();
				}
				if (elementLength==13 && !oddLocations)
				{
					elementLength = 10;
				}
				// 0xFFFFFFFF reads back as -1, an undefined length; as 0, the contents are
				// likewise stepped into.
				if (elementLength==-1)
				{
					elementLength = 0; // undefined
				}

				return(key);
			} 
			catch (Exception) 
			{
				// Any read failure, end of file included, stops the walk; getAll tests moretags
				// before using the returned 0.
				moretags = false;
				return(0);
			}		
		}

		protected override void getAll(string file)
		{
			// Tries the 128-byte preamble layout first; without the marker, the stream is reopened
			// and parsed from byte 0.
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

            bool getPatientName = false;

			Console.WriteLine("start while loop");

			while (moretags)
			{
				int tag = GetNextTag();
				if (!moretags) 
				{
					return;
				}
				Tag2hex(tag);
				if ((location&1) != 0)
				{
					oddLocations = true;
				}
				switch (tag)
				{
					// Backslash-separated components become local separators and are resolved
					// against the index file's folder. A path that leaves that folder is dropped,
					// and an accepted one arms getPatientName.
					case 0x00041500:
						string path = GetString(elementLength);
						path = Path.Combine(iDirectory, path.Trim().Replace('\\', Path.DirectorySeparatorChar));
						Console.WriteLine("path: " + path);
						if (!IsInsideDirectory(path))
						{
							break;
						}
						iDIRFILEPath = Utility.Array.AppendToArray(iDIRFILEPath, path);
                        getPatientName = true;
						break;

					case 0x00080020:  // study date
						string studyDate = GetString(elementLength);
						iStudyDate = Utility.Array.AppendToArray(iStudyDate, studyDate);
						break;

					case (int)TAG.PATIENT_ID:
						string patientID = GetString(elementLength);
						patientIDList = Utility.Array.AppendToArray(patientIDList, patientID);
						break;

					// iPatientName follows every name, but only the first name after an accepted
					// path is listed: for path, NAME_A, NAME_B, only NAME_A enters iPatientList.
					case (int)TAG.PATIENT_NAME:
						string patientName = GetString(elementLength);
						iPatientName = patientName;
                        if (getPatientName)
                        {
                            Console.WriteLine("patient name: " + patientName);
                            iPatientList = Utility.Array.AppendToArray(iPatientList, patientName);
                            getPatientName = false;
                        }
						break;

					case (int)TAG.STUDY_DESCRIPTION:
						string studyDescription = GetString(elementLength);
						studyDescriptions = Utility.Array.AppendToArray(studyDescriptions, studyDescription);
						break;
					
					case (int)TAG.STUDY_ID:
						string studyID = GetString(elementLength);
						studyIDList = Utility.Array.AppendToArray(studyIDList, studyID);
						break;

					case (int)TAG.NUMBER_OF_STUDY_RELATED_SERIES:
						string numOfSeries = GetString(elementLength);
						numberOfSeries = Utility.Array.AppendToArray(numberOfSeries, numOfSeries);
						break;

					case (int)TAG.NUMBER_OF_STUDY_RELATED_IMAGES:
						string numOfImages = GetString(elementLength);
						numberOfImages = Utility.Array.AppendToArray(numberOfImages, numOfImages);
						break;

					default:
						// Skips the value by moving location past it and seeking there, keeping
						// the offset and the stream position in step.
						location += elementLength;
						f.Position = location;
						break;
				}
			}
		}
	}
}

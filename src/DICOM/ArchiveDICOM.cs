/*
 * Reads a set of DICOM files one at a time and builds a file list sorted by instance number, with
 * the slice order then flipped to suit the patient position. Each constructor opens the shared
 * stream f, calls getAll to parse tags up to the pixel data, and closes the stream. getAll appends
 * to the file list and to per-file arrays such as iImageNumber and iSliceLocation, and these
 * arrays are then sorted together.
 */
#region Using directives

using System;
using System.IO;
using System.Drawing;
using DORLELIO.CT.WELRADOR.Dialogs;

#endregion Using directives

namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// Summary description for ArchiveDICOM.
	/// </summary>
	public class ArchiveDICOM : DICOMObject
	{
		#region Data Member

		/// <summary>
		/// Holds the instance number of each parsed file, in read order, and is the key that
		/// reorders the file list and the other per-file arrays.
		/// </summary>
		double[] iImageNumber;

		#endregion Data Member

		#region Constructor

		public ArchiveDICOM(FileInfo[] files)
		{
			System.Console.WriteLine("ArchiveDicom: Started");

			if (files.Length > 0)
			{
				for (int i=0; i<files.Length; i++)
				{
					// getAll reads through the field f, so the stream must be open before the
					// call; getAll may replace f when it reopens the file.
					f = new BufferedStream(new FileStream(files[i].FullName, FileMode.Open, FileAccess.Read));
					getAll(files[i].FullName);
					f.Close();
				}

				// Stays null when no file carried an image number, and then no sorting or reversal
				// happens.
				if (iImageNumber != null)
				{
					if (iFiles != null)
					{
						// Array.Sort(keys, items) reorders the keys in place, so a copy keeps the
						// original order to sort iSliceLocation the same way. Example: numbers
						// [3,1,2] with files [a,b,c] give files [b,c,a], and the copy moves the
						// locations into that same order.
						double[] locationOrder = (double[])iImageNumber.Clone();
						Array.Sort(iImageNumber, iFiles);
						Array.Sort(locationOrder, iSliceLocation);

						//check patient position
						if (this.iPatientPosition != "")
						{
							System.Text.RegularExpressions.Regex feetFirst = new System.Text.RegularExpressions.Regex("FFS");
							if (feetFirst.IsMatch(this.iPatientPosition))
							{
								// Feet-first stacks must end with ascending slice location:
								// locations [10,5,0] become [0,5,10], and the files are reversed
								// with them so the pairs stay matched.
								if (iSliceLocation[0] > iSliceLocation[iSliceLocation.Length - 1])
								{
									Array.Reverse(iFiles);
									Array.Reverse(iSliceLocation);
								}
							}
							else
							{
								// Any other position wants descending locations, so a rising stack
								// is reversed.
								if(iSliceLocation[0] < iSliceLocation[iSliceLocation.Length - 1])
								{
									Array.Reverse(iFiles);
									Array.Reverse(iSliceLocation);
								}
							}
						}
					}
				}
			}
		}


		public ArchiveDICOM(String[] files)
		{
			if (files.Length > 0)
			{
				for (int i=0; i<files.Length; i++)
				{
					f = new BufferedStream(new FileStream(files[i], FileMode.Open, FileAccess.Read));
					getAll(files[i]);
					f.Close();
				}

				// sort the images by InstanceNUmber (0020,0013)
				double[] locationOrder = (double[])iImageNumber.Clone();
				double[] timeOrder = (double[])iImageNumber.Clone();
				Array.Sort(this.iImageNumber,this.iFiles);
				Array.Sort(locationOrder, this.iSliceLocation);
				Array.Sort(timeOrder, this.iImageTime);
						
				//check patient position
				System.Text.RegularExpressions.Regex feetFirst = new System.Text.RegularExpressions.Regex("FFS");
				if (feetFirst.IsMatch(this.iPatientPosition))
				{
					if (iSliceLocation[0] > iSliceLocation[iSliceLocation.Length - 1])
					{
						Array.Reverse(iFiles);
						Array.Reverse(iSliceLocation);
						if (iImageTime != null)	// files may carry no content time
							Array.Reverse(iImageTime);
					}
				}
				else
				{
					if(iSliceLocation[0] < iSliceLocation[iSliceLocation.Length - 1])
					{
						Array.Reverse(iFiles);
						Array.Reverse(iSliceLocation);
						if (iImageTime != null)	// files may carry no content time
							Array.Reverse(iImageTime);
					}
				}
			}
		}
	

		#endregion Constructor

		#region Methods
		/// <summary>
		/// Parses one file's header from f and appends its name and the chosen tag values to the
		/// shared arrays. Parsing stops at the first pixel data element whose length is nonzero.
		/// </summary>
		protected override void getAll(String file)
		{
			_currentFile = file;
			System.Console.WriteLine(_currentFile);
			if (file.EndsWith("DIRFILE"))
			{
				System.Console.WriteLine("dirfile was thrown out");
				return;
			}
			// These names return before they are appended to iFiles, so they never count as
			// images.
			if (file.EndsWith(".xml") || file.EndsWith(".XML") || file.EndsWith(".roi")
				|| file.EndsWith(".hdr")	|| file.EndsWith(".txt")|| file.EndsWith(".bak"))
				return;
					
			location = 0; // move to the first image
			long missingPre = ID_OFFSET;
			// Seek returns the new position, so the difference is the number of bytes actually
			// skipped; the loop repeats until the whole offset is covered.
			while (missingPre > 0)
			{
				long currentPosition = f.Position;						// current position in file
				currentPosition = f.Seek(missingPre, SeekOrigin.Current) - currentPosition;	// amount skipped
				missingPre -= currentPosition;						// update how much is left to skip
			}
	
			// check for the string DICM at byte location 128
			location += ID_OFFSET;
			// Without the marker the file has no preamble, so parsing restarts from byte zero on a
			// fresh stream.
			if (!GetString(4).Equals(DICM))
			{	// if (1) not found
				// close and reopen the file so the location pointer is at 0
				f.Close();
				f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				location = 0;
			}
					
			// add this file to the list of filenames
			iFiles = WELRADOR.Utility.Array.AppendToArray(iFiles, file);
			
			bool moreTags = true;	// false once pixel data is reached
			while (moreTags)
			{
				int currentTag = GetNextTag();
				Tag2hex(currentTag);

				// location tracks the read offset by hand. An odd offset is flagged, and when the
				// marker was found the rest of the file goes unparsed.
				if ((location & 1) != 0)
				{
					oddLocations = true;
					if (dicmFound)				// if file is corrupt
						return;
				}

				switch (currentTag)
				{
					case 0x00020000 :		// meta length group tag found
						// Only the length value is consumed, and the group is not skipped, so the
						// meta elements that follow are parsed as tags in turn.
						GetInt();		// get length of meta data; its elements follow
						break;

					case 0x00020010 :		// Transfer Systax UID
					{
						// determine if it's compressed
						String transferSyntaxUID = GetString(elementLength);
						// A UID that contains either substring ends the whole load with an
						// IOException after the stream is closed.
						if ((transferSyntaxUID.IndexOf("1.2.4") > -1) || (transferSyntaxUID.IndexOf("1.2.5") > -1))
						{
							// can't do compression transfer syntax images
							f.Close();
							String message = "Cannot open compressed DICOM images.\n \n";
							message +=  "Transfer Syntax UID = " + transferSyntaxUID;
							throw new System.IO.IOException(message);
						}
						break;
					}

					case (int)TAG.IMAGE_TYPE :
					{
						String val = GetString(elementLength);
						System.Console.WriteLine("Image Type: " + val);
						System.Text.RegularExpressions.Regex derivedRE = new System.Text.RegularExpressions.Regex("DERIVED");
						// Derived images outside the three allowed prefixes are taken off the end
						// of iFiles, which is this file because it was just appended, and parsing
						// of it ends.
						if (derivedRE.IsMatch(val) 
							&& !val.StartsWith("DERIVED\\SECONDARY\\AXIAL\\MPR") 
							&& !val.StartsWith("DERIVED\\PRIMARY") 
							&& !val.StartsWith("DERIVED\\SECONDARY\\AXIAL\\SLAB"))
						{
							System.Console.WriteLine("Removing Image");
							iFiles = WELRADOR.Utility.Array.RemoveFromArray(iFiles, iFiles.Length-1);
							return;
						}
						break;
					}

					case 0x00200010 :	// study id - 0020,0010
					{
						iStudyID = GetString(elementLength);
						break;
					}
					
					case 0x00081030 :	// study description - (0008,1030)
					{
						this.iStudyDescription = GetString(elementLength);
						break;
					}

					case 0x00200011 :	// series  - (0020,0011)
					{
						iSeriesID = GetString(elementLength);
						break;
					}
					
					case 0x0008103E :	// series description - (0008,103E)
					{
						this.iSeriesDescription = GetString(elementLength);
						break;
					}

					case 0x00540081:	// (0054,0081)
					{
						GetShort();
						break;
					}

					case 0x00080033  :	// image time (0008,0033)
					{
						String val = GetString(elementLength);
						// A file that lacks this tag appends nothing, so index alignment with
						// iFiles depends on every file carrying it.
						double newVal = this.stringToDouble(val);
						this.iImageTime = WELRADOR.Utility.Array.AppendToArray(iImageTime, newVal);
						break;
					}
					
					case 0x00200013 :	// image number - (0020,0013)
					{
						String val = GetString(elementLength);
						double newVal = this.stringToDouble(val);
						iImageNumber = WELRADOR.Utility.Array.AppendToArray(iImageNumber, newVal);
						break;
					}

					case 0x00201041 :	// slice location - (0020,1041)
					{
						String val = GetString(elementLength);
						double newVal = this.stringToDouble(val);
						this.iSliceLocation = WELRADOR.Utility.Array.AppendToArray(iSliceLocation, newVal);
						break;
					}

					case 0x00080020 :	// study date
					{	this.iStudyDate = GetString(elementLength);
						break;
					}

					case 0x00100020 :	// patient id
					{
						this.iPatientID = GetString(elementLength);
						break;
					}

					case 0x00100010 :	// patient name
					{
						this.iPatientName = GetString(elementLength);
						break;
					}

					case 0x00101010 :	// patient age - (0010,1010)
					{
						this.iPatientAge = GetString(elementLength);
						break;
					}
					
					case 0x00080070 :	// manufacturer
					{
						this.iManufactorer = GetString(elementLength);
						break;
					}

					case 0x00100040 :	// patient gender
					{
						this.iPatientSex = GetString(elementLength);
						break;
					}

					case 0x00185100 :	// PatientPosition
					{
						this.iPatientPosition = GetString(elementLength);
						break;
					}

					case (int)TAG.CONTOUR_DATA :
					{
						this.iPatientPosition = GetString(elementLength);
						break;
					}

					case 0x7FE00010 :	// pixel data
						// A zero-length pixel element is passed over, and the tag loop goes on.
						if (elementLength != 0)
							moreTags = false;
						break;

					case 0x7F880010 :
						if (elementLength != 0)
							moreTags = false;
						break;

					default :			// just increment to move past this tag item
						// Unhandled elements are skipped by advancing location by their length and
						// moving the stream to match, which keeps the two in step.
						location += elementLength;
						f.Position = location;
						break;
				}
			}
		}
		#endregion Methods
	}
}

/*
 * Pairs up the slices of two ordered DICOM file lists that lie at matching positions. The
 * constructor reads the Slice Location element (0020,1041) from the first and last files of the
 * first list to learn the scan direction. It then finds where the list that starts earlier in that
 * direction meets the other list's first slice. It trims both lists to equal-length ranges and
 * writes the pairs to a text file in the temp directory. The GetLength and GetNextTag overrides
 * drive the base parser's tag walk that GetTablePosition runs.
 */
using System;
using System.IO;

namespace DORLELIO.CT.WELRADOR.DICOM {

	public class Register : DICOMObject {


		private string[] fileSetOne;
		private string[] fileSetTwo;

		public string[] FileSetOne {
			get {
				return fileSetOne;
			}
		}

		public string[] FileSetTwo {
			get {
				return fileSetTwo;
			}
		}


		/// <summary>
		/// Set to false by GetNextTag at end of stream, which ends the tag loop in
		/// GetTablePosition.
		/// </summary>
		private bool moretags = true;

		public Register(string[] files1, string[] files2) {

			double tp0 = 0; //Table Position
			double tp1 = 0;

			int lower1 = 0; //Lower bounds for each dataset (array index)
			int lower2 = 0;

			int upper1 = 0; // Upper bounds for each dataset (array index)
			int upper2 = 0;

			tp0 = GetTablePosition(files1[0]);
			tp1 = GetTablePosition(files1[files1.Length - 1]);
			Console.WriteLine(tp0 + " " + tp1);
			//Determine if scanned down then up or vice versa (for head-first vs. feet) first
			bool reversed = false;
			// Positions falling from first to last file mean the scan runs the other way, which
			// flips the ahead tests below.
			if (tp0 > tp1) {
				reversed = true;
			}

			double tpDataset1 = tp0;
			double tpDataset2 = GetTablePosition(files2[0]);
			double minDiff;
			double diff;

			//Which dataset starts further along the scan direction
			bool firstAhead = reversed ? tpDataset1 > tpDataset2 : tpDataset1 < tpDataset2;
			bool secondAhead = reversed ? tpDataset1 < tpDataset2 : tpDataset1 > tpDataset2;

			// Example: first positions 0,5,10,15,20 and second start 10 give distances 10,5,0,5;
			// the search stops at the rise, so lower1 is 2 and slices 10,15,20 pair with the
			// second list's first three files.
			if (firstAhead) {
				minDiff = Math.Abs(tpDataset1 - tpDataset2);
				// If the distance keeps falling to the end, the last file is taken as the match.
				lower1 = files1.Length - 1;
				for (int j = 1; j < files1.Length; j++) {
					tpDataset1 = GetTablePosition(files1[j]);
					diff = Math.Abs(tpDataset1 - tpDataset2);
					if (diff < minDiff) {
						minDiff = diff;
					} else {
						lower1 = j - 1;
						break;
					}
				}
				upper1 = files1.Length - 1;
				lower2 = 0;
				// Both ranges get the same length, cut to the shorter remaining list.
				upper2 = lower2 + (upper1 - lower1);
				if (files2.Length - 1 < upper2) {
					upper2 = files2.Length - 1;
					upper1 = lower1 + upper2;
				}
			} else if (secondAhead) {
				minDiff = Math.Abs(tpDataset1 - tpDataset2);
				lower2 = files2.Length - 1;
				for (int j = 1; j < files2.Length; j++) {
					tpDataset2 = GetTablePosition(files2[j]);
					diff = Math.Abs(tpDataset1 - tpDataset2);
					if (diff < minDiff) {
						minDiff = diff;
					} else {
						lower2 = j - 1;
						break;
					}
				}
				upper2 = files2.Length - 1;
				lower1 = 0;
				upper1 = lower1 + (upper2 - lower2);
				if (files1.Length - 1 < upper1) {
					upper1 = files1.Length - 1;
					upper2 = lower2 + upper1;
				}
			} else {
				// Same start positions pair the files from index 0 up to the shorter list's
				// length.
				lower1 = 0;
				lower2 = 0;
				if (files1.Length > files2.Length) {
					upper1 = upper2 = files2.Length - 1;
				} else {
					upper1 = upper2 = files1.Length - 1;
				}
			}

			//Finish:  make arrays of sub-arrays of each dataset that match...
			fileSetOne = Align(files1, lower1, upper1);
			fileSetTwo = Align(files2, lower2, upper2);

            // Each line holds one matched pair of file names, the first list's file first.
            FileInfo fi = new FileInfo(Path.Combine(Path.GetTempPath(), "cta_register.txt"));
            StreamWriter sw = fi.CreateText();
            for (int i = 0; i < fileSetOne.Length; i++) {
                sw.WriteLine(fileSetOne[i]+" "+fileSetTwo[i]);
            }
            sw.Close();
			Console.WriteLine(files1.Length + " " + files2.Length);
		}

		protected string[] Align(string[] files, int start, int end) {
			string[] ret = new string[end - start + 1];

			for (int i = start; i <= end; i++) {
				ret[i - start] = files[i];
			}
			return ret;
		}

		/// <summary>
		/// Reads four bytes: the first two as the value representation code, the last two or four
		/// as length in the stream's byte order.
		/// </summary>
		protected override int GetLength() {
			int b0 = GetByte();
			int b1 = GetByte();
			int b2 = GetByte();
			int b3 = GetByte();
			vr = (b0 << 8) + b1;
			switch (vr) {
				case SQ : return 12;
				case OB :
				case OW :
				case UN :
				case UT :
					// For these codes a zero reserved byte means the length follows as a 4-byte
					// int; otherwise the four bytes already read are taken as an implicit VR
					// length.
					if (b2 == 0 || b3 == 0)
						return GetInt();
					vr = IMPLICIT_VR;
					if (!littleEndian) 
						return  (b0<<24)  + (b1<<16) + (b2<<8) + b3;
					else
						return  (b3<<24)  + (b2<<16) + (b1<<8) + b0; 
				case QQ:
				case AE :  // 16 bit short explicit VR's
				case AS :
				case AT :
				case CS :
				case DA :
				case DS :
				case DT :
				case FD :
				case FL :
				case IS :
				case LO :
				case LT :
				case PN :
				case SH :
				case SL :
				case SS :
				case ST :
				case TM :
				case UI :
				case UL:
				case US :
					// These codes carry a 2-byte length in the last two bytes.
					if (!littleEndian) 
						return  (b2<<8)  + b3;
					else
						return  (b3<<8)  + b2;		
			}
			// Unknown codes mean implicit VR, so all four bytes form the length.
			vr = IMPLICIT_VR;
			if (!littleEndian) 
				return  (b0<<24)  + (b1<<16) + (b2<<8) + b3;
			else
				return  (b3<<24)  + (b2<<16) + (b1<<8) + b0;
		}

		
		protected override int GetNextTag() {
			if (f.Length == f.Position) {
				moretags = false;
				return 0;
			}
            int groupWord = GetShort();
			int elementWord = GetShort();
			int tag = (groupWord<<16)|elementWord;
			int itemTag = 0xFFFE;
			// Item tags in group FFFE get length 0 so the walk steps into their contents instead
			// of past them.
			if (groupWord == itemTag) {
				GetByte(); GetByte(); GetByte(); GetByte();
				elementLength = 0;	// a sequence delimiter (FFFE,E0DD) ends only its sequence
				return tag;
			}
			elementLength = GetLength();
			if (elementLength==13 && !oddLocations)
				elementLength = 10;  // hack to avoid GE Private Data(0009,0010) and Pixel Data (7FF0,0010) with no length
			// An undefined length reads as -1 and becomes 0, so the contents are parsed as
			// following tags.
			if (elementLength==-1)
				elementLength = 0;
			return tag;	
		}


		/// <summary>
		/// Returns the parsed Slice Location value, or 0 if the file ends without that element.
		/// </summary>
		protected double GetTablePosition(String file) {

			moretags = true;
			f = new BufferedStream(new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read));

            location = 0;
			// Seek reports the new position, so subtracting the old one gives how far it moved
			// until ID_OFFSET bytes are skipped.
			for (long skipCount = ID_OFFSET; skipCount > 0;) {

				long pos = f.Position;
				pos = f.Seek(skipCount, System.IO.SeekOrigin.Current) - pos;

				skipCount -= pos;
			}
			location += ID_OFFSET;
			// Without the DICM marker the file is reopened and parsed from its first byte.
			if (!GetString(4).Equals(DICM)) {
				f.Close();
				f = new BufferedStream(new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read));

				location = 0;
			}
			while (moretags) {
                int tag = GetNextTag();
                Tag2hex(tag);
				// An odd offset turns on oddLocations, which stops the length 13 rewrite in
				// GetNextTag.
				if ((location&1)!=0)
					oddLocations = true;
				String s;
				if (tag == 0x00201041) { //Slice Location (0020,1041)
					s = GetString(elementLength);
					double position = base.stringToDouble(s);
					f.Close();
                    return position;
				}
				// Jumping to the next element start skips the value of every element except the
				// one wanted.
				location += elementLength;
                f.Position = location;
			}
			f.Close();
			return 0;
		}
	}
}

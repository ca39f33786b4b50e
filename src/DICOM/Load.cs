using System;
using System.IO;

namespace DORLELIO.CT.WELRADOR.DICOM
{
    /// <summary>
    /// This class provides basic functionality to read DICOM 3 files.
    /// </summary>
    public class Load
    {

        /// <summary>
        /// The DICOM preamble is 128 bytes long.
        /// </summary>
        private const int ID_OFFSET = 128;

        /// <summary>
        /// DICOM uses explicit and implicit VRs (value representation). Implicit means
        /// don't read any VR. We replace VRs where we know how to proceed use this
        /// value instead.
        /// </summary>
        private const int IMPLICIT_VR = 11565; // ('-'<<8) + '-'; 

        /// <summary>
        /// Every DICOM file has this 4-letter code near the start.
        /// </summary>
        private const string DICM = "DICM";

        /// <summary>
        /// The filenames
        /// </summary>
        private String[] iFiles;

        /// <summary>
        /// The pixel intensities in gray scale.
        /// </summary>
        private ushort[,,] iData;

        /// <summary>
        /// pixel scale in x direction (mm)
        ///</summary>
        private double iDelx;

        /// <summary>
        /// pixel scale in y direction (mm)
        ///</summary>
        private double iDely;

        /// <summary>
        /// Distance between CT slices
        /// </summary>
        private double iDelz;

        /// <summary>
        /// x resolution
        ///</summary>
        private int iXsize;

        /// <summary>
        /// y resolution
        ///</summary>
        private int iYsize;

        /// <summary>
        /// z resolution
        ///</summary>
        private int iZsize;

        /// <summary>
        /// StudyID
        ///</summary>
        private String iStudyID;

        /// <summary>
        /// SeriesID
        /// </summary>
        private String iSeriesID;

        /// <summary>
        /// This is the unique ID for a SOP object.
        /// </summary>
        private String iSopID;
        
        /// <summary>
        /// The patient's name.
        /// </summary>
        private String iPatientName;

        /// <summary>
        /// The identification of a patient.
        /// </summary>
        private String iPatientID;

        /// <summary>
        /// The patient's modality, X-ray, CT, etc.
        /// </summary>
        private String iModality;

        /// <summary>
        /// The patient's slice thickness.
        /// </summary>
        private double iSliceThickness;

        /// <summary>
        /// The patient's position, one of the following six:
        /// 
        /// <code>HFP    Head First-Prone
        ///         HFS    Head First-Supine
        ///         HFDR   Head First-Decubitus Right
        ///         HFDL   Head First-Decubitus Left
        ///         FFDR   Feet First-Decubitus Right
        ///         FFDL   Feet First-Decubitus Left
        /// </code>             
        /// </summary>
        private String iPatientPosition;

        /// <summary>
        /// This changes when we read multiple data frames.
        /// </summary>
        private int iCurrentFrame;

        /// <summary>
        /// The unique identifier for the series.
        /// </summary>
        private String iSeriesInstanceUID;

        /// <summary>
        /// Date of the data acquisition
        /// </summary>
        private int iAcquisitionDate;

        /// <summary>
        /// Time of the data acquisition
        /// </summary>
        private int iAcquisitionTime;

        /// <summary>
        /// Byte order for GetShort, GetInt and GetLength. It starts as little-endian and nothing in
        /// this class sets it to false.
        /// </summary>
        private bool littleEndian=true;
        private BufferedStream f;
        /// <summary>
        /// Offset of the next unread byte. Every read helper advances it, and the default tag
        /// branch seeks the stream to it, so a read that bypasses the helpers must not be followed
        /// by a skip.
        /// </summary>
        private int location;
        private int elementLength;
        private byte[] vrLetters = new byte[2];
        private int vr;
        private bool debugMode;
        /// <summary>
        /// Set once any tag ends at an odd offset and never cleared for this instance. While it is
        /// false, GetNextTag turns a length of 13 into 10.
        /// </summary>
        private bool oddLocations;
        /// <summary>
        /// Static, so all instances share this buffer through i2hex.
        /// </summary>
        private static char[] buf8 = new char[8];
        private char[] buf10;
        private static readonly char[] hexDigits = { '0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F' };

        public int AcquisitionDate { get { return iAcquisitionDate; } }
        public int AcquisitionTime { get { return iAcquisitionTime; } }
        public String SeriesInstanceUID { get { return iSeriesInstanceUID; } }
        public ushort[,,] Data { get { return iData; } }
        public String[] Files { get { return iFiles; } }
        public int XSize { get { return iXsize; } }
        public int YSize { get { return iYsize; } }
        public int ZSize { get { return iZsize; } }
        public double Delx { get { return iDelx; } }
        public double Dely { get { return iDely; } }
        public double Delz { get { return iDelz; } }

        /// <summary>
        /// The patient's name.
        /// </summary>
        public String PatientName { get { return iPatientName; } }

        /// <summary>
        /// The identification of a patient.
        /// </summary>
        public String PatientID { get { return iPatientID; } }

        /// <summary>
        /// The unique ID for the CT image series.
        /// </summary>
        public String SeriesID { get { return iSeriesID; } }

        /// <summary>
        /// Constructs an empty loader.
        /// </summary>
        /// <param name="dirFile"> directory path</param>
        public Load(String dirFile)
        {

        }

        /// <summary>
        /// Construct a DICOM decoder using the supplied files
        /// and a boolean flag which indicates whether to load all of the
        /// DICOM images, or only read the header of the first one.
        /// </summary>
        public Load(String[] files, bool loadAll)
        {
            // With loadAll false, only the first file's header is read and every slice plane stays
            // zero.
            if (loadAll)
                LoadAll(files);
            else
                LoadEmpty(files);
        }

        /// <summary>
        /// Constructs a loader by loading all DICOM images.
        /// </summary>
        public Load(String[] files)
        {
            LoadAll(files);
        }

        /// <summary>
        /// Construct a loader from the header of a file and existing data.
        /// </summary>
        /// <param name="file">path to file location</param>
        /// <param name="data">3D image set</param>
        public Load(String file, ushort[, ,] data)
        {
            // Slice index for GetNextTag and the pixel loop; one file fills one plane.
            iCurrentFrame = 0;
            iFiles = new String[]{file};
            iData = data;

            // The stream is opened only to read header fields and is closed before the sizes are
            // taken from the array.
            f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
            getAllEmpty(file);
            f.Close();

            // Sizes come from the supplied array, indexed [slice, row, column], and replace any
            // rows or columns read from the header. For example, an array of [40, 512, 512] gives
            // ZSize 40, YSize 512 and XSize 512.
            iZsize = data.GetUpperBound(0)+1;
            iYsize = data.GetUpperBound(1)+1;
            iXsize = data.GetUpperBound(2)+1;
        }

        private void LoadEmpty(string[] files)
        {
            iCurrentFrame = 0;
            iZsize = files.Length;
            iFiles = files;
            // Every plane is 512 by 512, whatever the header says. Only files[0] is parsed, so an
            // empty array throws here.
            iData = new ushort[iZsize, 512, 512];
            f = new BufferedStream(new FileStream(files[0], FileMode.Open, FileAccess.Read));
            getAllEmpty(files[0]);
            f.Close();
        }

        /// <summary>
        /// Does everything.
        /// </summary>
        /// <param name="files">array of files to read</param>
        private void LoadAll(String[] files)
        {
            iFiles = files;

            iCurrentFrame = 0;
            iZsize = files.Length;
            // Volume indexed [slice, row, column]. The pixel reader rejects images wider or taller
            // than 512.
            iData = new ushort[iZsize, 512, 512];
            foreach(String file in files) 
            {
                f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
                getAll(file);
                f.Close();
                // Files are stored in array order, so files[k] becomes slice k.
                iCurrentFrame++;
            }
        }

        /// <summary>
        /// Returns the specified number of bytes as a string.
        /// </summary>
        /// <param name="length">byte length</param>
        private String GetString(int length)
        {
            // The length is checked against the bytes left before allocating, so a corrupt or
            // negative length fails with an IOException instead of allocating a huge buffer.
            if (length < 0 || length > f.Length - f.Position)
                throw new System.IO.IOException("element length exceeds file size");
            var lBuf = new byte[length];
            int pos = 0;
            // Read may return fewer bytes than asked for; loop until the buffer is full.
            while(pos < length) 
            {
                int count = f.Read(lBuf, pos, length-pos);
                if (count <= 0) throw new System.IO.IOException("unexpected EOF");
                pos += count;
            }
            location += length;
            // Each byte becomes the char with the same code, with no text encoding applied.
            char[] lBufChar = new char[length];
            for (int i = 0; i < length; i++)
            {
                lBufChar[i] = (char)lBuf[i];
            }
            return new String(lBufChar);
        }

        /// <summary>
        /// Returns the 8-bit value at the current location.
        /// </summary>
        private int GetByte() 
        {
            int b = f.ReadByte();
            if (b == -1) throw new System.IO.IOException("unexpected EOF");
            location++;
            return b;
        }

        /// <summary>
        /// Returns the next 16-bit word.
        /// </summary>
        private int GetShort() 
        {
            // Result is 0 to 65535. For example, bytes 0x34 then 0x12 give 0x1234 when
            // little-endian.
            int b0 = GetByte();
            int b1 = GetByte();
            if (littleEndian)
                return ((b1<<8) + b0);
            else
                return ((b0<<8) + b1);
        }

        /// <summary>
        /// Returns the next 32-bit word.
        /// </summary>
        private int GetInt() 
        {
            int b0 = GetByte();
            int b1 = GetByte();
            int b2 = GetByte();
            int b3 = GetByte();
            if (littleEndian) 
            {
                // A top byte of 0x80 or more makes the result negative. For example, FF FF FF FF
                // gives -1.
                return (b3<<24) + (b2<<16) + (b1<<8) + b0;
            } 
            else 
                return (b0<<24) + (b1<<16) + (b2<<8) + b3;
        }

        /// <summary>
        /// Returns n 16-bit numbers as an array.
        /// </summary>
        private sbyte[] GetLut(int length) 
        {
            // An odd length cannot hold 16-bit entries. The bytes are still consumed to keep the
            // stream aligned, and null is returned.
            if ((length & 1) != 0) // odd
            {
                GetString(length);
                return null;
            }
            length /= 2;
            sbyte[] lut = new sbyte[length];
            for (int i=0; i<length; i++)
                lut[i] = (sbyte)(GetShort() >> 8);
            return lut;
        }

        /// <summary>
        /// Reads the VR and returns the element length.
        /// </summary>
        private int GetLength() 
        {
            // These four bytes are either two VR letters plus a 16-bit length, or two VR letters
            // plus two reserved bytes before a 32-bit length. When no VR letters are recognized,
            // they are a 32-bit implicit length.
            int b0 = GetByte();
            int b1 = GetByte();
            int b2 = GetByte();
            int b3 = GetByte();

            // The letters are combined in file order whatever the byte order, so they can be
            // compared with VRTYPE.
            vr = (b0<<8) + b1;
            switch(vr) 
            {
                case (int)VRTYPE.OB:
                case (int)VRTYPE.OW:
                case (int)VRTYPE.SQ:
                case (int)VRTYPE.UN:
                case (int)VRTYPE.UT: // unlimited text
                    // A zero in the two bytes after these VRs is taken as the reserved field, and
                    // the real 32-bit length follows. Otherwise the four bytes are reread as an
                    // implicit length.
                    if(b2 == 0 || b3 == 0) 
                        return GetInt();
                    vr = IMPLICIT_VR;
                    if (littleEndian) 
                    {
                        return (b3<<24) + (b2<<16) + (b1<<8) + b0;
                    } 
                    else
                        return (b0<<24) + (b1<<16) + (b2<<8) + b3;
                case (int)VRTYPE.QQ:
                case (int)VRTYPE.AE: // application entity
                case (int)VRTYPE.AS: // age string
                case (int)VRTYPE.AT: // attribute tag
                case (int)VRTYPE.CS: // code string
                case (int)VRTYPE.DA: // date
                case (int)VRTYPE.DS: // decimal string
                case (int)VRTYPE.DT: // date time
                case (int)VRTYPE.FD: // floating double
                case (int)VRTYPE.FL: // floating single
                case (int)VRTYPE.IS: // integer string
                case (int)VRTYPE.LO: // long string
                case (int)VRTYPE.LT: // long text
                case (int)VRTYPE.PN: // person name
                case (int)VRTYPE.SH: // short string
                case (int)VRTYPE.SL: // signed long
                case (int)VRTYPE.SS: // signed short
                case (int)VRTYPE.ST: // short text
                case (int)VRTYPE.TM: // time
                case (int)VRTYPE.UI: // unique ID
                case (int)VRTYPE.UL: // unsigned long
                case (int)VRTYPE.US: // unsigned short
                    if (littleEndian)
                        return (b3<<8) + b2;
                    else
                        return (b2<<8) + b3;
                // Unrecognized letters mean the stream is implicit VR. All four bytes form the
                // length, and vr is marked implicit.
                default:
                    vr = IMPLICIT_VR;
                    if (littleEndian) 
                    {
                        return (b3<<24) + (b2<<16) + (b1<<8) + b0;
                    } 
                    else
                        return (b0<<24) + (b1<<16) + (b2<<8) + b3;
            }
        }

        /// <summary>
        /// Returns the next available DICOM tag.
        /// </summary>
        private int GetNextTag() 
        {
            int group = GetShort();
            int element = GetShort();
            // Group goes in the high 16 bits and element in the low. For example, group 0x0028 and
            // element 0x0010 give 0x00280010.
            int tag = (group<<16) | element;
            elementLength = GetLength();
            if (elementLength==13 && !oddLocations)  // 13 is length of "Sequence End"
                elementLength = 10;
            // A 32-bit length of all ones (undefined length) comes back as -1 from GetInt. It is
            // treated as 0, so the default branch skips nothing and parsing continues inside the
            // element.
            if (elementLength==-1)
                elementLength = 0;
            return tag;
        }

        /// <summary>
        /// Attempts to convert a String to a Double, otherwise returns zero.
        /// </summary>
        /// <param name="s">index of a unique image</param>
        private double stringToDouble(String s) 
        {
            // Invariant culture makes '.' the decimal separator on every machine. Text that is not
            // a number gives 0.0, which callers treat as missing.
            double d;
            try 
            {
                d = Double.Parse(s, System.Globalization.CultureInfo.InvariantCulture) ;
            }
            catch (System.FormatException e) 
            {
                d = 0.0;
            }
            return d;
        }

        /// <summary>
        /// Always exactly eight uppercase hex digits, most significant first. For example, 255
        /// gives "000000FF".
        /// </summary>
        private String i2hex(int i) 
        {
            for (int pos=7; pos>=0; --pos) 
            {
                buf8[pos] = hexDigits[i & 0xf];
                i = SupportClass.URShift(i, 4);
            }
            return new String(buf8);
        }

        /// <summary>
        /// Builds "gggg,eeee " in an 11-char buffer. Index 10 is never written and stays '\0'. For
        /// example, 0x00280010 gives "0028,0010 " followed by that char.
        /// </summary>
        private String Tag2hex(int tag) 
        {
            if (buf10 == null) 
            {
                buf10 = new char[11];
                buf10[4] = ',';
                buf10[9] = ' ';
            }
            int j=8;
            while (j>=0) 
            {
                buf10[j] = hexDigits[tag & 0xf];
                tag = SupportClass.URShift(tag, 4);
                --j;
                // Skips index 4 so the comma set once at creation is kept.
                if (j==4) --j;
            }
            return new String(buf10);
        }

        private void GetSpatialScale(String scale)
        {
            double dely = 0.0, delx = 0.0;

            // Pixel spacing is expected as "a\b". The first value goes to delx and the second to
            // dely. For example, "0.7\0.8" gives delx 0.7 and dely 0.8.
            int backSlashLoc = scale.IndexOf('\\');
            if (backSlashLoc > 0)
            {
                String delxS = scale.Substring(0, backSlashLoc);
                delx = stringToDouble(delxS);
                String delyS = scale.Substring(backSlashLoc + 1);
                dely = stringToDouble(delyS);
            }

            //Using a default value of 1mm
            if ((dely == 0.0) || (delx == 0.0))
            {
                // Both are reset together, so a parsed value is never paired with a default one.
                dely = 1.0;
                delx = 1.0;
            }

            iDelx = delx;
            iDely = dely;
        }
        /// <summary>
        /// This methods does all the work of reading the DICOM header.
        /// </summary>
        /// <param name="file">path to data files</param>
        private void getAll(String file) 
        {

            location = 0;
            // Seek returns the new position, so only the distance actually moved is subtracted.
            // Seeking past the end does not fail here. For a file shorter than 132 bytes,
            // GetString(4) throws next.
            long skipCount = ID_OFFSET;
            while(skipCount > 0) 
            {
                long before = f.Position;
                long bytesRead = f.Seek(skipCount, SeekOrigin.Current) - before;
                skipCount -= bytesRead;
            }
            location += ID_OFFSET;
            // Without "DICM" after the preamble, the file is reopened and parsed from byte 0 with
            // no preamble.
            if (!GetString(4).Equals(DICM)) 
            {
                f.Close();
                f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
                location = 0;
            }
            else 
                if (debugMode) 
                    Console.Write("DICM found at offset " + ID_OFFSET + "\n");
            bool moreTags = true;
            while (moreTags) 
            {
                int tag = GetNextTag();
                String s = Tag2hex(tag);
                if ((location&1)!=0)
                    oddLocations = true;

                switch(tag) 
                {

                    case (int)TAG.GROUP_LENGTH:
                        // Read as exactly four bytes without consulting elementLength.
                        int fileMetaInformationGroupLength = GetInt();
                        if (debugMode)
                        {
                            Console.WriteLine("No. Bytes in DICOM File Meta Information is " + fileMetaInformationGroupLength.ToString());
                        }
                        break;

                    case 0x00020010:     // Transfer Syntax UID
                        String transferSyntaxUID = GetString(elementLength);
                        // Any UID containing these substrings is refused as compressed. The stream
                        // is closed before throwing.
                        if (transferSyntaxUID.IndexOf("1.2.4")>-1 || transferSyntaxUID.IndexOf("1.2.5")>-1) 
                        {
                            f.Close( );
                            String msg = "Cannot open compressed DICOM images.\n \n";
                            msg += "Transfer Syntax UID = " + transferSyntaxUID;
                            throw new System.IO.IOException(msg);
                        }
                        break;

                    case 0x00200010:		//study id
                        iStudyID = GetString(elementLength);
                        break;

                    case 0x00200011:		//series id
                        iSeriesID = GetString(elementLength);
                        break;

                    case 0x00280008:     // number of frames
                        GetString(elementLength);
                        break;

                    case 0x00080022:     // acquisition date
                        String acquisitionDate = GetString(elementLength);
                        // The text is parsed as a number and any fraction is truncated; unparsable
                        // text gives 0.
                        iAcquisitionDate = (int)stringToDouble(acquisitionDate);
                        break;

                    case 0x00080032:     // acquisition time
                        String acquisitionTime = GetString(elementLength);
                        iAcquisitionTime = (int)stringToDouble(acquisitionTime);
                        break;

                    case 0x00080018:     // SOP instance UID
                        iSopID = GetString(elementLength);
                        break;
                
                    case 0x0020000E:     // Series Instance UID
                        iSeriesInstanceUID = GetString(elementLength);
                        break;


                    case 0x00100010:     // Name
                        iPatientName = GetString(elementLength);
                        break;

                    case 0x00100020:     // ID
                        iPatientID = GetString(elementLength);
                        break;

                    case 0x00080060:     // Modality
                        iModality = GetString(elementLength);
                        break;

                    case 0x00280011:     // columns AKA iXsize
                        // Rows and columns are read as a 2-byte value, which assumes their element
                        // length is 2.
                        iXsize = GetShort();
                        break;

                    case 0x00280010:     // rows AKA iYsize
                        iYsize = GetShort();
                        break;

                    case 0x00280030:     // pixel spacing
                        String scale = GetString(elementLength);
                        GetSpatialScale(scale);
                        break;

                    case 0x00180088:     // spacing between slices 3D
                        String sliceSpacing = GetString(elementLength);
                        iDelz = stringToDouble(sliceSpacing);
                        break;

                    case 0x00180050:     // slice thickness
                        String sliceThickness = GetString(elementLength);
                        iSliceThickness = stringToDouble(sliceThickness);
                        break;

                    case 0x00185100:   // patient's position
                        iPatientPosition = GetString(elementLength);
                        break;

                    case 0x00200013:     // instance number
                        GetString(elementLength);
                        break;

                    case 0x00540081:     // number of slices
                        GetShort();
                        break;

                    case 0x7FE00010:     // 7fe0 pd data
                        // A zero-length pixel element does not end the loop; parsing goes on to
                        // the next tag.
                        if(elementLength != 0) 
                        {
                            moreTags = false;
                            // Image dimensions must fit one plane of iData, or the file is
                            // refused.
                            if (iYsize < 0 || iYsize > iData.GetLength(1) || iXsize < 0 || iXsize > iData.GetLength(2))
                                throw new System.IO.IOException("image size " + iXsize + "x" + iYsize + " exceeds volume size");
                            for(int yPos = 0; yPos < iYsize; yPos++)
                            {
                                for(int xPos = 0; xPos < iXsize; xPos++) {
                                    // Pixels are taken as 16-bit little-endian pairs whatever
                                    // littleEndian is, and through f directly, so location is not
                                    // advanced. Parsing stops right after, so nothing relies on
                                    // it.
                                    int lower = f.ReadByte();
                                    int upper = f.ReadByte();
                                    // Rows are stored bottom-up. For example, with iYsize 512,
                                    // file row 0 goes to plane row 511.
                                    iData[iCurrentFrame,iYsize-1-yPos,xPos] = (ushort)((upper<<8) + lower);
                                }
                            }
                        }
                        break;

                    case 0x7F880010:     // 7f88 pd data
                        // This tag also ends the header without reading any pixels.
                        if(elementLength != 0) 
                        {
                            moreTags = false;
                        }
                        break;

                    default:
                        // Nothing to see here
                        location += elementLength;
                        // Unknown elements are skipped by seeking to the recomputed offset.
                        f.Position = location;
                        break;
                }
            }
        }


        /// <summary>
        /// Same parse as getAll, but it never reads pixels, and acquisition date and time fall to
        /// the default branch.
        /// </summary>
        private void getAllEmpty(String file) 
        {

            location = 0;
            long skipCount = ID_OFFSET;
            while(skipCount > 0) 
            {
                long before = f.Position;
                long bytesRead = f.Seek(skipCount, SeekOrigin.Current) - before;
                skipCount -= bytesRead;
            }
            location += ID_OFFSET;
            if (!GetString(4).Equals(DICM)) 
            {
                f.Close();
                f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
                location = 0;
            }
            else 
                if (debugMode) 
                    Console.Write("DICM found at offset " + ID_OFFSET + "\n");
            bool moreTags = true;
            while (moreTags) 
            {
                int tag = GetNextTag();
                String s = Tag2hex(tag);
                if ((location&1)!=0)
                    oddLocations = true;

                switch(tag) 
                {

                    case 0x0020000E:     // Series Instance UID
                        iSeriesInstanceUID = GetString(elementLength);
                        break;

                    case (int)TAG.GROUP_LENGTH:
                        int fileMetaInformationGroupLength = GetInt();
                        if (debugMode)
                        {
                            Console.WriteLine("No. Bytes in DICOM File Meta Information is " + fileMetaInformationGroupLength.ToString() );
                        }
                        break;

                    case 0x00020010:     // Transfer Syntax UID
                        String transferSyntaxUID = GetString(elementLength);
                        if (transferSyntaxUID.IndexOf("1.2.4")>-1 || transferSyntaxUID.IndexOf("1.2.5")>-1) 
                        {
                            f.Close( );
                            String msg = "Cannot open compressed DICOM images.\n \n";
                            msg += "Transfer Syntax UID = " + transferSyntaxUID;
                            throw new System.IO.IOException(msg);
                        }
                        break;

                    case 0x00200010:		//study id
                        iStudyID = GetString(elementLength);
                        break;

                    case 0x00200011:		//series id
                        iSeriesID = GetString(elementLength);
                        break;

                    case 0x00280008:     // number of frames
                        GetString(elementLength);
                        break;


                    case 0x00080018:     // SOP instance UID
                        iSopID = GetString(elementLength);
                        break;

                    case 0x00100010:     // Name
                        iPatientName = GetString(elementLength);
                        break;

                    case 0x00100020:     // ID
                        iPatientID = GetString(elementLength);
                        break;

                    case 0x00080060:     // Modality
                        iModality = GetString(elementLength);
                        break;

                    case 0x00280011:     // columns AKA iXsize
                        iXsize = GetShort();
                        break;

                    case 0x00280010:     // rows AKA iYsize
                        iYsize = GetShort();
                        break;

                    case 0x00180088:     // spacing between slices 3D
                        String sliceSpacing = GetString(elementLength);
                        iDelz = stringToDouble(sliceSpacing);
                        break;

                    case 0x00280030:     // pixel spacing
                        String scale = GetString(elementLength);
                        GetSpatialScale(scale);
                        break;

                    case 0x00180050:     // slice thickness
                        String sliceThickness = GetString(elementLength);
                        iSliceThickness = stringToDouble(sliceThickness);
                        break;

                    case 0x00185100:   // patient's position
                        iPatientPosition = GetString(elementLength);
                        break;

                    case 0x00200013:     // instance number
                        GetString(elementLength);
                        break;

                    case 0x00540081:     // number of slices
                        GetShort();
                        break;

                    case 0x7FE00010:     // 7fe0 pd data
                        // Stops at the pixel tag even when its length is 0, unlike getAll.
                        moreTags = false;
                        break;

                    case 0x7F880010:     // 7f88 pd data
                        moreTags = false;
                        break;

                    default:
                        // Nothing to see here
                        location += elementLength;
                        f.Position = location;
                        break;
                }
            }
        }

        /// <summary>
        /// Help placeholder; prints nothing.
        ///</summary>
        public void Help() 
        {
        }

        /// <summary>
        /// Lets you know the author of the code.
        /// </summary>
        public void About() 
        {
            System.Console.WriteLine( "Author: Sam Example");
            System.Console.WriteLine( "Date: " );
            System.Console.WriteLine( "Owner: Zentevik Medical Systems - WELRADOR");
        }
    }
}

/*
 * Loads a stack of image slices into a z, y, x array of 16-bit samples with per-slice metadata,
 * and exposes them through read-only properties. Data comes from one of several constructors: a
 * Volume of decoded images, a list of files read by an in-class tag parser, an INTERFILE header
 * and raw data pair, or in-memory arrays. The file-list path runs LoadAll or LoadNothing. These
 * open each file into the shared stream f and call getAll or getAllEmpty, with iCurrentFrame
 * choosing the slot in the per-slice arrays. GetByte, GetShort, GetInt, GetString and GetLength
 * read through f and keep location equal to the stream offset, so unknown elements can be skipped
 * by seeking. Once iData is filled, CreateLegacyDate pins it and records one raw address per
 * slice, and the finalizer releases that pin.
 */
namespace DORLELIO.CT.WELRADOR.DICOM
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Windows.Forms;
	using DORLELIO.CT.WELRADOR.Dialogs;
	using System.Globalization;
	using DORLELIO.CT.WELRADOR.Dicom;
	/// <summary>
	/// Summary description for DICOMObject.
	/// </summary>
  public partial class DICOMObject
  {
    /// <summary>
    /// Number of bytes skipped at the start of a file before looking for the DICM marker;
    /// getAllEmpty seeks past them and adds them to location.
    /// </summary>
    protected const int ID_OFFSET = 128;
    protected const int IMPLICIT_VR = 0x2D2D;
    protected const string DICM = "DICM";
    /// <summary>
    /// One address per z slice into the pinned iData, filled by CreateLegacyDate; entry i points at
    /// element i*XSize*YSize, the first sample of slice i.
    /// </summary>
    private IntPtr[] _legacyData;
    // keeps Data in place while _legacyData points into it
    private System.Runtime.InteropServices.GCHandle _legacyPin;
    /// <summary>
    /// Colour samples laid out as [channel, z, y, x] with four channels, allocated by LoadEmpty
    /// when the photometric interpretation starts with RGB.
    /// </summary>
    protected byte[,,,] iRGBA;
    protected String[] iFiles;
    /// <summary>
    /// Voxel samples indexed [z, y, x]; each constructor that fills it sizes it ZSize by YSize by
    /// XSize.
    /// </summary>
    protected ushort[,,] iData;
    protected ushort[][,] iSliceData;
    protected int[] iSliceNumber;
    protected int iXsize;
    protected int iYsize;
    protected int iZsize;
    protected int[] iAccNumber;
    protected int iRows;
    protected int iColumns;
    protected int iCurrentFrame;
    private int iAcquisitionDate;
    private int iAcquisitionTime;
    private float iKVP;
    private int _rescaleIntercept;
    private double _rescaleSlope;


    protected String _currentFile = "";
    protected String iPhotometric = "";
    protected string orientation = "";



    protected double iDelx = 1.0;
    protected double iDely = 1.0;
    protected double iDelz = 1.0;
    protected String iStudyDate = "";
    protected String iStudyID = "";
    protected String iSeriesID = "";
    protected String iSopID = "";
    protected String iPatientName = "";
    protected String iManufactorer = "";
    protected String iPatientAge = "";
    protected String iPatientSex = "";
    protected String iPatientID = "";
    protected double iSliceThickness = 1.0;
    protected double iSliceSpacing = 1.0;
    protected String iPatientPosition = "";
    /// <summary>
    /// Stream the tag reader pulls bytes from; each load method opens it for one file and closes it
    /// before opening the next.
    /// </summary>
    protected BufferedStream f;
    /// <summary>
    /// Byte offset of the next unread byte, advanced by GetByte and GetString; the default case of
    /// getAllEmpty assigns it to f.Position to skip elements, so it must match the real stream
    /// offset.
    /// </summary>
    protected int location;
    protected double iIncrement = 1.0;
    protected double[] iSliceLocation;
    protected double[] iImageTime;
	protected double[] _imageZPosition;

    /// <summary>
    /// Eleven-character buffer for Tag2hex, created on first use.
    /// </summary>
    protected char[] buf10 = null;
    /// <summary>
    /// Length of the current element's value, set by GetNextTag and used by getAllEmpty to size
    /// string reads and skips.
    /// </summary>
    protected int elementLength;
    /// <summary>
    /// Two-letter value representation of the current element packed as (first byte &lt;&lt; 8) +
    /// second byte, or IMPLICIT_VR when GetLength treats the element as having none.
    /// </summary>
    protected int vr;
    /// <summary>
    /// Byte order used by GetShort, GetInt and GetLength to assemble multibyte values.
    /// </summary>
    protected bool littleEndian = true;
    protected byte[] vrLetters = new byte[2];
    protected bool debugMode = false;
    protected static Hashtable dictionary;
    protected bool dicmFound = false;
    /// <summary>
    /// Set once getAllEmpty finds itself at an odd offset; after that GetNextTag no longer rewrites
    /// a length of 13 to 10.
    /// </summary>
    protected bool oddLocations = false;
    protected string _modality = "CT";
    private bool signedData = false;
    /// <summary>
    /// Static buffer shared by all instances; i2hex overwrites it on every call.
    /// </summary>
    protected static char[] buf8 = new char[8];
    protected static readonly char[] hexDigits =
            {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
            'A', 'B', 'C', 'D', 'E', 'F'};

    private string iSeriesInstanceUID = "";
    private string iPhysician = "";
    protected string iSeriesDescription = "unknown";
    protected string iStudyDescription = "unknown";
      
	/// <summary>
	/// PetSuvScaleFactor is used for translating raw pixel-values to SUVs
	/// </summary>
    private double[] _petSuvScaleFactor;
    /// <summary>
    /// Sliecwise variables
    /// </summary>
    private double[] _rescaleInterceptSlicewise;
    /// <summary>
    /// Per-slice rescale slope, one entry per file slot, filled at iCurrentFrame while each header
    /// is parsed.
    /// </summary>
    private double[] _rescaleSlopeSlicewise;



      public double[] PetSuvScaleFactor
      {
          get { return _petSuvScaleFactor; }
      }

      public double[] RescaleInterceptSlicewise
      {
          get { return _rescaleInterceptSlicewise; }
      }

      public double[] RescaleSlopeSlicewise
      {
          get { return _rescaleSlopeSlicewise; }
      }


    public int RescaleIntercept
    {
        get
        {
            return _rescaleIntercept;
        }
    }

    public double RescaleSlope
    {
        get
        {
            return _rescaleSlope;
        }
    }


    public double[] ImageTime
    {
      get
      {
        return iImageTime;
      }
    }

    public byte[,,,] RGBA
    {
      get
      {
        return iRGBA;
      }
    }

    public string Photometric_Interprentation
    {
      get
      {
        return iPhotometric;
      }
    }
    /// <summary>
    /// True only when iPhotometric starts with "RGB", so "RGB" gives true and "MONOCHROME2" gives
    /// false; null or empty returns false before StartsWith is reached.
    /// </summary>
    public bool isRGBA
    {
      get
      {
        if (iPhotometric == null || iPhotometric == "")
          return false;
        else
          return iPhotometric.StartsWith("RGB");
      }
    }

    public double[] SliceLocation
    {
	    get
	    {
		    return iSliceLocation;
	    }
    }

    public double[] ImageZPosition
    {
	    get
	    {
		    return _imageZPosition;
	    }
    }

    public double Increment
    {
	    get
	    {
		    return iIncrement;
	    }
    }

    public float KVP
    {
      get
      {
        return iKVP;
      }
    }

    public string SeriesDescription
    {
      get
      {
        return iSeriesDescription;
      }
    }

    public string StudyDescription
    {
      get
      {
        return iStudyDescription;
      }
    }

    /// <summary>
    /// Returns the fixed text "unknown" and does not read iPhysician, which only Help and Info
    /// print.
    /// </summary>
    public String Physician
    {
	    get
	    {
		    return "unknown";
	    }
    }

    /// <summary>
    /// Returns the fixed text "HFS" and reads neither orientation nor iPatientPosition.
    /// </summary>
    public String Orientation
    {
	    get
	    {
		    return "HFS";
	    }
    }


    /// <summary>
    /// Width of one row in the units of iDelx, e.g. a spacing of 0.5 times 512 columns gives 256.
    /// </summary>
    public double FOV
    {
	    get
	    {
		    return (iDelx * iXsize);
	    }
    }


    public String SeriesID
    {
	    get
	    {
		    return iSeriesID;
	    }
    }

    public String StudyID
    {
	    get
	    {
		    return iStudyID;
	    }
    }

    public int AcquisitionDate
    {
      get
      {
        return iAcquisitionDate;
      }
    }

    public int AcquisitionTime
    {
      get
      {
        return iAcquisitionTime;
      }
    }
    public String SeriesInstanceUID
    {
      get
      {
        return iSeriesInstanceUID;
      }
    }

    public String StudyDate
    {
      get
      {
        return iStudyDate;
      }
    }

    public ushort[,,] Data
    {
	    get
	    {
		    return iData;
	    }
    }
    public ushort[][,] SliceData
    {
      get
      {
        return iSliceData;
      }
    }
    public String[] Files
    {
	    get
	    {
		    return iFiles;
	    }
    }

    public int XSize
    {
	    get
	    {
		    return iXsize;
	    }
    }
  

    public int YSize
    {
	    get
	    {
		    return iYsize;
	    }
    }

    public int ZSize
    {
	    get
	    {
		    return iZsize;
	    }
    }

    public double Delx
    {
	    get
	    {
		    return iDelx;
	    }
    }
    

    public double Dely
    {
	    get
	    {
		    return iDely;
	    }

    }

    public double Delz
    {
	    get
	    {
		    return iDelz;
	    }
    }

    public string PatientName
    {
	    get
	    {
		    return iPatientName;
	    }
    }

    public string PatientManufactorer
    {
	    get
	    {
		    return iManufactorer;
	    }
    }


    public string PatientAge
    {
	    get
	    {
		    return iPatientAge;
	    }
    }

    public string PatientSex
    {
	    get
	    {
		    return iPatientSex;
	    }
    }


    public string PatientID
    {
	    get
	    {
		    return iPatientID;
	    }
    }
    

    /// <summary>
    /// The addresses stay valid only while _legacyPin holds the array, that is until the next
    /// CreateLegacyDate call or the finalizer frees the pin.
    /// </summary>
    public IntPtr[] LegacyData
    {
      get
      {
        return _legacyData;
      }
    }

    public String Modality
    {
      get
      {
        return _modality;
      }
    }

	public DICOMObject()
	{
	}

	/// <summary>
	/// Copies len bytes from src to dest as 4-byte words, then copies the 0 to 3 leftover bytes one
	/// at a time; e.g. len 10 copies two ints (8 bytes) and then 2 single bytes. Both addresses
	/// must stay fixed in memory and hold at least len bytes.
	/// </summary>
	private static unsafe void 
	Copy(IntPtr dest,IntPtr src, int len)
	{
		int* source=(int*)(void*)src, target=(int*)(void*)dest;
		int remaining = len & 0x3;
		len >>= 2;
		for (int i = 0; i < len; i++)
			*target++ = *source++;
			
		byte* source8 = (byte*)source;
		byte* target8 = (byte*)target;
		for (int i = 0; i < remaining; i++)
			*target8++ = *source8++;
	}



	 /// <summary>
	 /// Takes series-wide values from the first image and per-slice values from each image. Images
	 /// are stored in reverse order: the i-th image of the volume lands in slot ZSize-1-i of iData
	 /// and of each per-slice array. An empty volume returns at once and leaves every array null.
	 /// </summary>
	 public DICOMObject(DORLELIO.CT.WELRADOR.Dicom.Volume volume)
	   {

      if (volume.Count == 0) return;
      iFiles = new string[volume.Count];
      iSliceLocation = new double[volume.Count];
		  _imageZPosition = new double[volume.Count];
      iImageTime = new double[volume.Count];
      _petSuvScaleFactor = new double[volume.Count];
	  _rescaleInterceptSlicewise = new double[volume.Count];
	  _rescaleSlopeSlicewise	 = new double[volume.Count];

	    Dicom.Image first = volume[0];
	    iPhotometric = Modules.GetPhotometricInterpretation(first.MetaData);
	    iKVP = (float)Modules.GetKvp(first.MetaData);
      iStudyDescription = Modules.GetStudyDescription(first.MetaData);
	    iSeriesDescription = Modules.GetSeriesDescription(first.MetaData);
	    DateTime aqDate = Modules.GetAcquisitionDate(first.MetaData);
	    // The date is formatted as yyyyMMdd and parsed as an integer, so year Y, month 3, day 5
	    // gives Y*10000 + 305.
	    iAcquisitionDate = Convert.ToInt32(aqDate.ToString("yyyyMMdd"));
	    iAcquisitionTime = 0;
	    iStudyID = Modules.GetStudyID(first.MetaData);
      iSeriesID = Modules.GetSeriesNumber(first.MetaData).ToString();
	    iSopID = Modules.GetSopInstanceUid(first.MetaData);
	    iPatientName = Modules.GetPatientsName(first.MetaData);
	    iPatientAge = Modules.GetPatientsAge(first.MetaData);
	    iManufactorer = Modules.GetManufactorer(first.MetaData);
	    iPatientSex = Modules.GetPatientsSex(first.MetaData);
      _modality = Modules.GetModality(first.MetaData);
	    iYsize = Modules.GetRows(first.MetaData);
	    iXsize = Modules.GetColumns(first.MetaData);
	    iZsize = volume.Count;
	    iSliceSpacing = Modules.GetSpacingBetweenSlices(first.MetaData);
	    Console.WriteLine(this._modality);
	    // The first pixel spacing entry becomes the x spacing and the second becomes the y
	    // spacing.
	    double[] pixelSize = Modules.GetPixelSpacing(first.MetaData);
	    iDelx = pixelSize[0];
	    iDely = pixelSize[1];
	    // Z spacing comes from slice thickness here, while iSliceSpacing keeps the spacing between
	    // slices.
	    iDelz = Modules.GetSliceThickness(first.MetaData);
	    iPatientPosition = Modules.GetPatientPosition(first.MetaData);
      _rescaleIntercept = (int) Modules.GetRescaleIntercept(first.MetaData);
      _rescaleSlope = Modules.GetRescaleSlope(first.MetaData);

	    // Possible exception: Out of memory
	    try {
		    // On failure the heap is collected, finalizers run and the thread sleeps for one
		    // second before a single retry; if the retry also fails, its exception is not caught
		    // and leaves the constructor.
		    iData = new ushort[iZsize,iYsize,iXsize];
		    Console.WriteLine(" successful mem alloc ushort {0} {1} {2}",iZsize,iYsize,iXsize);
	    }
	    catch {
		    Console.WriteLine(" failed mem alloc ushort {0} {1} {2}",iZsize,iYsize,iXsize);
		    Console.WriteLine(" starting garbage collection");
		    GC.Collect();
		    GC.WaitForPendingFinalizers();
		    System.Threading.Thread.Sleep(1000);

		    // Try one more time
		    iData = new ushort[iZsize,iYsize,iXsize];
	    }

	    int num=0;
	    // Decides once whether the per-slice SUV scale factor is read in the loop below.
	    bool isPet = Modality == "PT";
	    // pinned while the slices are copied in through raw addresses
	    System.Runtime.InteropServices.GCHandle pin = System.Runtime.InteropServices.GCHandle.Alloc(iData, System.Runtime.InteropServices.GCHandleType.Pinned);
	    // Each image goes to slot iZsize-1-num, so with three images the first fills slot 2 and
	    // the last fills slot 0.
	    foreach (DORLELIO.CT.WELRADOR.Dicom.Image current in volume)
	    {
            this.iFiles[iZsize - 1 - num] = current.Path;
		    iSliceLocation[iZsize-1-num] = Modules.GetSliceLocation(current.MetaData);
		    _imageZPosition[iZsize - 1 - num] = Modules.GetImagePositionPatient(current.MetaData)[2];
		    // Only the seconds field of the content time is kept, so a time of 10:15:30 is stored
		    // as 30.
		    iImageTime[iZsize-1-num] = Modules.GetContentTime(current.MetaData).Second;
			_rescaleInterceptSlicewise[iZsize-1-num] = Modules.GetRescaleInterceptSlicewise(current.MetaData);
			_rescaleSlopeSlicewise[iZsize-1-num] = Modules.GetRescaleSlopeSlicewise(current.MetaData);

		    // The index counts ushort elements, so slot s starts at element s*XSize*YSize; with
		    // 512 by 512 slices, slot 2 starts at element 524288.
		    IntPtr ptr=System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(iData, (iZsize-1-num)*iXsize*iYsize);
		    IntPtr src = current.Lock();
		    int sliceRows = Modules.GetRows(current.MetaData);
		    int sliceColumns = Modules.GetColumns(current.MetaData);
		    if (sliceRows == iYsize && sliceColumns == iXsize)
		    {
			    // The length is in bytes, two per ushort sample.
			    Copy(ptr, src, iXsize*iYsize*2);
		    }
		    else
		    {
			    // slice dimensions differ from the first slice: copy only the overlapping region
			    int copyRows = Math.Min(sliceRows, iYsize);
			    // Example: with a first slice of 512 by 512 and a slice of 512 rows by 256
			    // columns, each of the 512 rows copies 256 samples (512 bytes). Destination rows
			    // keep their stride of XSize samples, and columns or rows not covered stay zero
			    // from the allocation.
			    int copyColumns = Math.Min(sliceColumns, iXsize);
			    if (copyRows > 0 && copyColumns > 0)
			    {
				    for (int r = 0; r < copyRows; r++)
				    {
					    IntPtr destRow = new IntPtr(ptr.ToInt64() + (long)r * iXsize * 2);
					    IntPtr srcRow = new IntPtr(src.ToInt64() + (long)r * sliceColumns * 2);
					    Copy(destRow, srcRow, copyColumns * 2);
				    }
			    }
		    }

            // Only PET series get a scale factor; for other modalities the array keeps its zeros.
            if (isPet)
            {
                _petSuvScaleFactor[iZsize - 1 - num] = Modules.GetPetSuvScaleFactor(current.MetaData);
            }
            num++;
	    }
	    // LegacyData is not built by this constructor and stays null.
	    pin.Free();
      // The increment is the z position of slot 0 minus slot 1, which is the last volume image
      // minus the one before it; e.g. -100 and -102.5 give 2.5. A zero difference stays zero here.
      if (volume.Count > 1)
        iIncrement = _imageZPosition[0] - _imageZPosition[1];
      else
        iIncrement = 0.0;
  }

  // Arguments specify all the files and whether to load the data
  public DICOMObject(String[] files, bool loadAll)
  {
    useSliceData = false;
    if (loadAll) // load all the DICOM files
    {
      // Loads every file with the progress bar shown and then pins the result for LegacyData; with
      // loadAll false, only headers are parsed and iData stays unallocated.
      LoadAll(files, true);
      CreateLegacyDate();
    }
    else    // just create empty object
      LoadNothing(files);

  }


  // Arguments specify all the files and whether to load the data
  public DICOMObject(String[] files, bool loadAll, bool showProgressBar)
  {
    useSliceData = false;
    if (loadAll) // load all the DICOM files
    {
      LoadAll(files, showProgressBar);
      CreateLegacyDate();
    }
    else    // just create empty object
      LoadNothing(files);

  }


  // Arguments specify all the files and whether to load the data
  public bool useSliceData;
  public DICOMObject(String[] files, bool loadAll, bool showProgressBar, bool slicewise)
  {
    // Only records the flag; the loading below is the same as in the other file-list constructors.
    if (slicewise)
      useSliceData = true;
    else
      useSliceData = false;
    if (loadAll) // load all the DICOM files
    {
      LoadAll(files, showProgressBar);
      CreateLegacyDate();
    }
    else    // just create empty object
      LoadNothing(files);
  } // EOM

  // takes DICOM files specified in via an array of strings
  public DICOMObject(String[] files)
  {
    // Loads with the progress bar shown but does not call CreateLegacyDate, so LegacyData stays
    // null, and useSliceData keeps its default of false.
    LoadAll(files, true);
  }

  // takes INTERFILE files
  public DICOMObject(String icsFile, String idsFile)
  {
    // Reads a tab-separated text header giving sizes, spacing and history fields, then a raw file
    // of 16-bit samples stored high byte first. A missing header file returns before anything is
    // allocated. A missing data file returns after iData is allocated but before any sample is
    // read.
    FileInfo temp = new FileInfo(icsFile);
    if (temp.Exists == false)
      return;
    TextReader r = temp.OpenText();
    String s;
    // Default order; a HISTORY ORIENT line replaces it, and only the exact text HHS selects the
    // reversed slice order below.
    String byteOrder = "HHS";
    String[] parms;
    while ((s = r.ReadLine()) != null)
    {
      // Keywords are matched after ToUpper, so case does not matter. A line
      // "LAYOUT<tab>SIZES<tab>a<tab>512<tab>512<tab>40" sets X and Y to 512 and Z to 40 and does
      // not read the field at index 2. A line with fewer fields than an index read throws
      // IndexOutOfRangeException.
      parms = s.Split('\t');
      switch (parms[0].ToUpper())
      {
        default:
          break;
        case "LAYOUT":
          String layoutType = parms[1].ToUpper();
          switch (layoutType)
          {
            default:
              break;
            case "SIZES":
              iColumns = iXsize = Convert.ToInt32(parms[3]);
              iRows = iYsize = Convert.ToInt32(parms[4]);
              iZsize = Convert.ToInt32(parms[5]);
              break;
          }
          break;
        case "PARAMETER":
          String paramType = parms[1].ToUpper();
          switch (paramType)
          {
            default:
              break;
            case "SCALE":
              iDelx = Convert.ToDouble(parms[3], CultureInfo.InvariantCulture);
              iDely = Convert.ToDouble(parms[4], CultureInfo.InvariantCulture);
              iDelz = Convert.ToDouble(parms[5], CultureInfo.InvariantCulture);
              // The z spacing also becomes the slice increment.
              iIncrement = Convert.ToDouble(parms[5], CultureInfo.InvariantCulture);
              break;
          }
          break;
        case "HISTORY":
          switch (parms[1].ToUpper())
          {
            case "ORIENT":
              byteOrder = parms[2];
              break;
            case "PATIENT":
              iPatientName = parms[2];
              break;
            case "PHYSIAN":
              iPhysician = parms[2];
              break;
            case "DATE":
              iStudyDate = parms[2];
              break;
            case "SERIES_ID":
              iSeriesID = parms[2];
              break;
            case "STUDY_ID":
              iStudyID = parms[2];
              break;
          };
          break;
      }
    }
    r.Close();
    try
    {
      iData = new ushort[iZsize, iYsize, iXsize];
      Console.WriteLine(" successful mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
    }
    catch
    {
      Console.WriteLine(" failed mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
      Console.WriteLine(" starting garbage collection");
      GC.Collect();
      GC.WaitForPendingFinalizers();
      System.Threading.Thread.Sleep(1000);

      // Try one more time
      iData = new ushort[iZsize, iYsize, iXsize];
    }
    temp = new FileInfo(idsFile);
    if (temp.Exists == false)
      return;
    WorkingProgressBar wp = new WorkingProgressBar();
    
    wp.Activate();
    wp.TopLevel = true;
    wp.Steps = iZsize;

    wp.Show();
    wp.Refresh();

    BinaryReader br = new BinaryReader(temp.OpenRead());
    // HHS fills slices from the last to the first, so the first slice in the file lands at index
    // ZSize-1; any other order fills index 0 first.
    if (byteOrder == "HHS")
    {
      for (int k = iZsize - 1; k >= 0; k--)
      {
        wp.Increment();
        for (int i = 0; i < iYsize; i++)
        {

          for (int j = 0; j < iXsize; j++)
          {
            // Each sample is two bytes, high byte first, so 0x01 then 0x2C gives 300. A data file
            // shorter than ZSize*YSize*XSize*2 bytes makes ReadByte throw EndOfStreamException.
            int b1 = br.ReadByte() << 8;
            int b2 = br.ReadByte();
            iData[k, i, j] = (ushort)(b1 + b2);
          }

        }
      }
    }
    else
    {
      for (int k = 0; k < iZsize; k++)
      {
        wp.Increment();
        for (int i = 0; i < iYsize; i++)
        {

          for (int j = 0; j < iXsize; j++)
          {
            int b1 = br.ReadByte() << 8;
            int b2 = br.ReadByte();
            iData[k, i, j] = (ushort)(b1 + b2);
          }
        }
      }
    }
    CreateLegacyDate();
    br.Close();
    wp.Close();

  }

  // takes a 3D float array, the sizes of each dimension
  public DICOMObject(float[,,] dataArray, double xdist, double ydist, double zdist)
  {
    // Values are cast to ushort, which drops the fraction, so 12.7 becomes 12. Header text fields
    // get "unknown", and only the spacings come from the arguments.
    iColumns = iXsize = dataArray.GetLength(2);
    iRows = iYsize = dataArray.GetLength(1);
    iZsize = dataArray.GetLength(0);
    iDelx = xdist;
    iDely = ydist;
    iDelz = zdist;
    iIncrement = zdist;
    iPatientName = "unknown";
    iPhysician = "unknown";
    iStudyDate = "unknown";
    iSeriesID = "unknown";
    try
    {
      iData = new ushort[iZsize, iYsize, iXsize];
      Console.WriteLine(" successful mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
    }
    catch
    {
      Console.WriteLine(" failed mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
      Console.WriteLine(" starting garbage collection");
      GC.Collect();
      GC.WaitForPendingFinalizers();
      System.Threading.Thread.Sleep(1000);

      // Try one more time
      iData = new ushort[iZsize, iYsize, iXsize];
    }
    iSliceLocation = new double[iZsize];
    _imageZPosition = new double[iZsize];
    WorkingProgressBar bp = new WorkingProgressBar();
    bp.Activate();
    bp.TopLevel = true;
    bp.Steps = iZsize;

    bp.Show();
    bp.Refresh();
    for (int i = 0; i < iZsize; i++)
    {
      bp.Increment();
      for (int j = 0; j < iYsize; j++)
      {
        for (int k = 0; k < iXsize; k++)
        {
          iData[i, j, k] = (ushort)dataArray[i, j, k];
          // Positions run downward: slot ZSize-1-i gets i*increment, so with three slices and
          // zdist 2 the arrays read 4, 2, 0.
          _imageZPosition[iZsize - i - 1] = i * iIncrement;
          iSliceLocation[iZsize - i - 1] = i * iIncrement;
        }
      }
    }
    CreateLegacyDate();
    bp.Close();
  }

  // takes a 3D ushort array, the sizes of each dimension
  public DICOMObject(ushort[,,] dataArray, double xdist, double ydist, double zdist)
  {
    // Copies the given volume element by element into a new array, so later changes to dataArray
    // do not reach Data.
    iColumns = iXsize = dataArray.GetLength(2);
    iRows = iYsize = dataArray.GetLength(1);
    iZsize = dataArray.GetLength(0);
    iDelx = xdist;
    iDely = ydist;
    iDelz = zdist;
    iIncrement = zdist;
    iPatientName = "unknown";
    iPhysician = "unknown";
    iStudyDate = "unknown";
    iSeriesID = "unknown";
    try
    {
      iData = new ushort[iZsize, iYsize, iXsize];
      Console.WriteLine(" successful mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
    }
    catch
    {
      Console.WriteLine(" failed mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
      Console.WriteLine(" starting garbage collection");
      GC.Collect();
      GC.WaitForPendingFinalizers();
      System.Threading.Thread.Sleep(1000);

      // Try one more time
      iData = new ushort[iZsize, iYsize, iXsize];
    }
    iSliceLocation = new double[iZsize];
    _imageZPosition = new double[iZsize];
    WorkingProgressBar bp = new WorkingProgressBar();
    bp.Activate();
    bp.TopLevel = true;
    bp.Steps = iZsize;

    bp.Show();
    bp.Refresh();
    for (int i = 0; i < iZsize; i++)
    {
      bp.Increment();
      for (int j = 0; j < iYsize; j++)
      {
        for (int k = 0; k < iXsize; k++)
        {
          iData[i, j, k] = dataArray[i, j, k];
          // Unlike the float constructor, positions run upward: with three slices and zdist 2 the
          // arrays read 0, 2, 4.
          _imageZPosition[i] = i * iIncrement;
          iSliceLocation[i] = i * iIncrement;
        }
      }
    }
    CreateLegacyDate();
    bp.Close();
  }

  // takes a ushort 3D array the filename is taken only for its patient info
  // the patient info parameters are writable
  public DICOMObject(String file, ushort[,,] data)
  {
    // Wraps an existing volume and takes patient and series fields from one file's header. iData
    // is the caller's array itself, and CreateLegacyDate pins it for as long as this object holds
    // the pin.
    iCurrentFrame = 0;
    iFiles = new String[1] { file };
    iData = data;
    // Per-slice arrays have one entry because only the one header is parsed at slot 0, even when
    // data holds more slices.
    iSliceLocation = new double[1];
	_imageZPosition = new double[1];
    iImageTime = new double[1];
    _petSuvScaleFactor = new double[1];
    _rescaleInterceptSlicewise = new double[1];
    _rescaleSlopeSlicewise = new double[1];
    f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
    getAllEmpty(file);
    f.Close();
    // Sizes are taken from data and override the rows and columns read from the header.
    iZsize = data.GetUpperBound(0) + 1;
    iYsize = data.GetUpperBound(1) + 1;
    iXsize = data.GetUpperBound(2) + 1;
    CreateLegacyDate();
  }

  /// <summary>
  /// Sets only the acquisition date, as a yyyyMMdd integer with month and day padded to two digits,
  /// so month 3, day 5 of year Y gives Y followed by "0305"; iAcquisitionTime is left unchanged.
  /// </summary>
  public void SetAquisitionTime(DateTime AquiTime)
  {
    String year, month, day;
    year = AquiTime.Year.ToString();
    if (AquiTime.Month < 10)
      month = "0" + AquiTime.Month.ToString();
    else
      month = AquiTime.Month.ToString();
    if (AquiTime.Day < 10)
      day = "0" + AquiTime.Day.ToString();
    else
      day = AquiTime.Day.ToString();
    iAcquisitionDate = Convert.ToInt32(year + month + day);
  }


  /// <summary>
  /// Accepts only all-upper or all-lower CT and PT; any other text, including mixed case such as
  /// "Ct", stores "NotKnown".
  /// </summary>
  public void SetModality(string st)
  {
	  if ((st == "CT") || (st == "ct"))
		  _modality = "CT";
	  else if ((st == "PT") || (st == "pt"))
		  _modality = "PT";
	  else
	  {
		_modality = "NotKnown";
		Console.WriteLine("modality is not supported yet");
	  }
  }

  /// <summary>
  /// A null name is ignored and the previous value is kept.
  /// </summary>
  public void SetPatientName(string st)
  {
    if (st != null)
    {
      iPatientName = st;
    }
  }

  public void SetSeriesID(string st)
  {
    if (st != null)
    {
      iSeriesID = st;
    }
  }

  /// <summary>
  /// Frees the pin taken by CreateLegacyDate so the garbage collector can move or reclaim iData.
  /// </summary>
  ~DICOMObject()
  {
    if (_legacyPin.IsAllocated)
      _legacyPin.Free();
  }

  /// <summary>
  /// Pins iData and records the address of each slice's first sample. An earlier pin is freed
  /// first, so repeated calls hold a single handle. A null iData gives a null LegacyData.
  /// </summary>
  private void CreateLegacyDate()
  {
    if (iData == null)
    {
      _legacyData = null;
      return;
    }
    if (_legacyPin.IsAllocated)
      _legacyPin.Free();
    _legacyPin = System.Runtime.InteropServices.GCHandle.Alloc(Data, System.Runtime.InteropServices.GCHandleType.Pinned);
    _legacyData = new IntPtr[iZsize];
    for (int i = 0; i < iZsize; i++)
      _legacyData[i] = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(Data, i * XSize * YSize);
  }

  /// <summary>
  /// Parses only the first file's header and allocates an empty RGBA or ushort volume sized by that
  /// header and the file count, without reading pixels. Per-slice values land in slot 0 only, since
  /// iCurrentFrame stays 0. An empty files array throws when files[0] is read.
  /// </summary>
  private void LoadEmpty(String[] files)
  {
    iCurrentFrame = 0;
    iZsize = files.Length;
    iFiles = files;
    iSliceLocation = new double[Files.Length];
	_imageZPosition = new double[Files.Length];
    iImageTime = new double[Files.Length];
	_petSuvScaleFactor = new double[Files.Length];
    _rescaleInterceptSlicewise = new double[Files.Length];
    _rescaleSlopeSlicewise = new double[Files.Length];
    String file = files[0];
    f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
    getAllEmpty(file);
    if (isRGBA)
      iRGBA = new byte[4, iZsize, iYsize, iXsize];
    else
    {

      // Possible exception: Out of memory
      try
      {
        iData = new ushort[iZsize, iYsize, iXsize];
        Console.WriteLine(" successful mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
      }
      catch
      {
        Console.WriteLine(" failed mem alloc ushort {0} {1} {2}", iZsize, iYsize, iXsize);
        Console.WriteLine(" starting garbage collection");
        GC.Collect();
        GC.WaitForPendingFinalizers();
        System.Threading.Thread.Sleep(1000);

        // Try one more time
        iData = new ushort[iZsize, iYsize, iXsize];
      }
    }

    f.Close();
  }

  /// <summary>
  /// This function is used for lazy laoding functionality when loading 'Down Series'
  /// </summary>
  /// <param name="files"></param>
  private void LoadNothing(String[] files)
  {
    // Parses every file's header without reading pixels, advancing iCurrentFrame after each one so
    // slot i holds the values of files[i]; iData stays unallocated.
    iCurrentFrame = 0;
    iZsize = files.Length;
    iFiles = files;
    iSliceLocation = new double[Files.Length];
	_imageZPosition = new double[Files.Length];
    iImageTime = new double[Files.Length];
	_petSuvScaleFactor = new double[Files.Length];
    _rescaleInterceptSlicewise = new double[Files.Length];
    _rescaleSlopeSlicewise = new double[Files.Length];

    foreach (String file in files)
    {
      f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
      getAllEmpty(file);
      f.Close();
      iCurrentFrame++;
    }
    // There is no zero check here, unlike LoadAll, so equal positions give an increment of 0.
    if (files.Length > 1)
      iIncrement = _imageZPosition[0] - _imageZPosition[1];
    else
      iIncrement = 0.0;
  }

  /// <summary>
  /// This is the method that actually loads the DICOM file.
  /// </summary>
  /// <param name="files"></param>
  /// <param name="showProgressBar"></param>
  private void LoadAll(String[] files, bool showProgressBar)
  {
    iFiles = files;
    iCurrentFrame = 0;
    iZsize = files.Length;
    // The bar is always created, stepped and closed, but it is only shown when showProgressBar is
    // true.
    WorkingProgressBar wp = new WorkingProgressBar();
    wp.Activate();
    wp.TopLevel = true;
    wp.Steps = iZsize;
    if (showProgressBar)
      wp.Show();
    if (showProgressBar)
      wp.Refresh();

    iSliceLocation = new double[files.Length];
	_imageZPosition = new double[files.Length];
    iImageTime = new double[files.Length];
    _petSuvScaleFactor = new double[files.Length];
    _rescaleInterceptSlicewise = new double[files.Length];
    _rescaleSlopeSlicewise = new double[files.Length];
    int skipped = 0;
    // A file that throws IOException, such as a compressed one rejected by the header parser or
    // one that ends early, is counted as skipped. iCurrentFrame does not advance for it, so later
    // files fill the per-slice slots in order and the last slots keep their zeros.
    foreach (String file in files)
    {
      f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
      try
      {
        getAll(file);
        wp.Increment();
        iCurrentFrame++;
      }
      catch (IOException) // don't load up compressed or short files
      {
        skipped++;
      }
      f.Close();
    }
    // A single message box reports the count, e.g. "2 DICOM files short (compressed ?)".
    if (skipped > 0)
      MessageBox.Show(skipped + " DICOM files short (compressed ?)");

    if (files.Length > 1)
    {
      // The z position of the first file minus the second, so 10 and 7.5 give 2.5; a zero result
      // is replaced by 1 below.
      iIncrement = _imageZPosition[0] - _imageZPosition[1];
      // Not to divide by zero and to prevent divergence. Not a proper solution
      if (iIncrement == 0)
          iIncrement = 1;

    }
    else
      iIncrement = 0.0;

    wp.Close();
  }

  // beginning of the ImageJ-based DICOM reading code
  protected virtual String GetString(int length)
  {
    // Reads exactly length bytes, looping because Read may return fewer than asked; an early end
    // of stream throws IOException, which LoadAll treats as a skipped file. Each byte becomes the
    // char with the same code, so no text encoding is applied.
    byte[] buf = new byte[length];
    int pos = 0;
    while (pos < length)
    {
      int count = f.Read(buf, pos, length - pos);
      if (count <= 0) throw new IOException("unexpected EOF");
      pos += count;
    }
    location += length;
    char[] charArray = new char[length];
    for (int i = 0; i < length; i++)
      charArray[i] = (char)buf[i];
    return new String(charArray);
  }

  protected virtual int GetByte()
  {
    int b = f.ReadByte();
    if (b == -1) throw new IOException("unexpected EOF");
    // Keeps location equal to the stream offset.
    location++;
    return b;
  }

  protected virtual int GetShort()
  {
    // Any failure in GetByte is logged with the current file name and rethrown as IOException
    // carrying the same message.
    try
    {
      int b0 = GetByte();
      int b1 = GetByte();
      // Little endian turns bytes 0x10, 0x00 into 0x0010; big endian turns them into 0x1000.
      if (littleEndian)
        return (b1 << 8) + b0;
      else
        return (b0 << 8) + b1;
    }
    catch (Exception e)
    {
      Console.WriteLine(e.Message);
      Console.WriteLine("Exception: File name = " + _currentFile);
      throw new IOException(e.Message);
    }
  }

  protected virtual int GetInt()
  {
    // Bytes 01 00 00 00 give 1 in little endian and 16777216 in big endian.
    int b0 = GetByte();
    int b1 = GetByte();
    int b2 = GetByte();
    int b3 = GetByte();
    if (littleEndian)
      return (b3 << 24) + (b2 << 16) + (b1 << 8) + b0;
    else
      return (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;
  }

  protected virtual sbyte[] GetLut(int length)
  {
    // An odd length is consumed and null is returned, since the table holds 16-bit entries.
    if ((length & 1) != 0) // odd
    {
      GetString(length);
      return null;
    }
    length /= 2;
    sbyte[] lut = new sbyte[length];

    // Keeps the high byte of each 16-bit entry as a signed byte, so 0x7F00 gives 127 and 0x8000
    // gives -128.
    for (int i = 0; i < length; i++)
      lut[i] = (sbyte)(GetShort() >> 8);
    return lut;
  }

  /// <summary>
  /// Reads the four bytes after a tag and decides how the length is stored. The first two bytes are
  /// taken as value representation letters. For the 16-bit representations, bytes three and four
  /// hold the length. For the 32-bit representations, the real length follows in the next four
  /// bytes. Anything else is treated as implicit, where all four bytes form the length.
  /// </summary>
  protected virtual int GetLength()
  {
    int b0 = GetByte();
    int b1 = GetByte();
    int b2 = GetByte();
    int b3 = GetByte();
    vr = (b0 << 8) + b1;

    switch (vr)
    {
      // For these representations, a zero in either of the last two bytes means explicit form, so
      // the length is the next 32-bit int; if both bytes are nonzero, the four bytes are read back
      // as an implicit 32-bit length.
      case OB:
      case OW:
      case SQ:
      case UN:
      case UT:
        // Explicit VR with 32-bit length
        if (b2 == 0 || b3 == 0)
          return GetInt();
        vr = IMPLICIT_VR;
        if (littleEndian)
          return (b3 << 24) + (b2 << 16) + (b1 << 8) + b0;
        else
          return (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;
      // In little endian, bytes 'U', 'S', 0x02, 0x00 give a length of 2.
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
        // Explicit VR with 16-bit length
        if (littleEndian)
          return (b3 << 8) + b2;
        else
          return (b2 << 8) + b3;
    }
    // Implicit VR
    vr = IMPLICIT_VR;
    // In little endian, bytes 0x04, 0x00, 0x00, 0x00 give a length of 4.
    if (littleEndian)
      return (b3 << 24) + (b2 << 16) + (b1 << 8) + b0;
    else
      return (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;
  }

	/// <summary>
	/// Combines group and element into one tag, so group 0x0028 and element 0x0010 give 0x00280010,
	/// and then reads the length. A length of 0xFFFFFFFF arrives as -1 and becomes 0, so the
	/// default case in getAllEmpty does not move location backwards and parsing continues with the
	/// bytes that follow.
	/// </summary>
	protected virtual int GetNextTag()
	{
		int group = GetShort();
		int element = GetShort();
		int tag = ((group << 16) | element);
		elementLength = GetLength();
		if (elementLength == 13 && !oddLocations)
			elementLength = 10;
		else if (elementLength == -1) elementLength = 0;
		return tag;
	}

	/// <summary>
	/// Parses with en-US rules, so the decimal separator is a dot whatever the machine culture;
	/// text that does not parse gives 1.0 rather than an error.
	/// </summary>
	protected virtual double stringToDouble(String s)
	{
		double d = 1.0;
		try
		{
			d = Double.Parse(s, CultureInfo.CreateSpecificCulture("en-US"));
		}
		catch (FormatException)
		{
			d = 1.0;
		}
		return d;
	}

	/// <summary>
	/// Parses as a double and rounds to even, so "12.5" gives 12 and "13.5" gives 14; unparseable
	/// text gives 0.
	/// </summary>
	protected virtual int stringToInt(String s)
	{
		int i = 0;
		try
		{
			i = (int)Math.Round(Double.Parse(s,
				CultureInfo.CreateSpecificCulture("en-US")));
		}
		catch (FormatException)
		{
			i = 0;
		}
		return i;
	}

	/// <summary>
	/// Writes eight hex digits into buf8 from right to left, taking the low four bits of i for each
	/// position, so 255 gives "000000FF".
	/// </summary>
	protected virtual String i2hex(int i)
	{
		for (int j = 7; j >= 0; j--)
		{
			buf8[j] = hexDigits[i & 0xf];
			i = SupportClass.URShift(i, 4);
		}
		return new String(buf8);
	}

	/// <summary>
	/// Formats a tag as group, comma, element, so 0x00280010 gives "0028,0010" followed by the
	/// space at index 9 and the unset char at index 10. The loop fills indexes 8 down to 5 and 3
	/// down to 0, skipping the comma at 4.
	/// </summary>
	protected virtual String Tag2hex(int tag)
	{
		if (buf10 == null)
		{
			buf10 = new Char[11];
			buf10[4] = ',';
			buf10[9] = ' ';
		}

		int j = 8;
		while (j >= 0)
		{
			buf10[j] = hexDigits[tag & 0xf];
			tag = SupportClass.URShift(tag, 4);
			j--;
			if (j == 4) j--;
		}
		return new String(buf10);
	}
	/// <summary>
	/// Splits on backslashes and gives the first value to iDelx and the second to iDely, so
	/// "0.7\0.7" sets both to 0.7. Text that does not parse yields 1 through stringToDouble, and a
	/// parsed zero is also turned into 1.
	/// </summary>
	protected virtual void GetSpatialScale(String scale)
	{
		String[] values = scale.Split('\\');
		iDelx = stringToDouble(values[0]);
		iDely = stringToDouble(values[1]);
		// oddball protection
		if (iDelx == 0) iDelx = 1;
		if (iDely == 0) iDely = 1;
	}

	// Borrowed much of this function from the ImageJ DICOM reader
		private void getAllEmpty(String file, bool all = false)
		{
			// Stores series-wide values in fields and per-slice values at iCurrentFrame until the
			// pixel data tag ends the loop. With all false, the cases guarded by "when all" do not
			// match, so those elements fall to the default skip and pixel data is not read.
			_currentFile = file;
			location = 0;
			long skipCount = ID_OFFSET;

      // Seek returns the new position, so the loop subtracts the distance actually moved until all
      // the bytes are passed.
      while (skipCount > 0)
      {
        long before = f.Position;
        long skipped = f.Seek(skipCount, SeekOrigin.Current) - before;
        skipCount -= skipped;
      }

			location += ID_OFFSET;

			// Without the marker, the file is reopened and parsed from byte 0, so files without
			// the preamble are still read.
			if (!GetString(4).Equals(DICM))
			{
				f.Close();
        f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
				location = 0;
			}
			else
				if (debugMode)
        {
          Console.Write("DICM found at offset " + ID_OFFSET + "\n");
        }
			bool end = false;
			while (!end)
			{
				int tag = GetNextTag();
				Tag2hex(tag);
				if ((location & 1) != 0)
				{ // We were not suppose to end up at an odd location, but we did.
					// This means the reading has been off somewhere.
					oddLocations = true;
					if (dicmFound)
						return;
				}

				switch (tag)
				{
					case 0x00020000: // Header
						// The group length value is read and dropped.
						GetInt();
					  break;

					case 0x00020010: // Transfer Syntax UID
						String transferSyntaxUID = GetString(elementLength);
            // The IOException thrown here is caught by LoadAll and counted as a skipped file.
            if (transferSyntaxUID.IndexOf("1.2.4") > -1 ||
               transferSyntaxUID.IndexOf("1.2.5") > -1)
            {
				f.Close();
				
				String message = "Cannot open compressed DICOM images.\n \n";
	            message += "Transfer Syntax UID = " + transferSyntaxUID;
				
				throw new IOException(message);
            }
						break;

					case 0x00200010: // Study ID
						iStudyID = GetString(elementLength);
						break;

					case 0x00200011: // Series Number
						iSeriesID = GetString(elementLength);
						break;

					case 0x00080018: // SOP UID
						iSopID = GetString(elementLength);
						break;

					case 0x00100010: // Patient's Name
						iPatientName = GetString(elementLength);
						break;

					case 0x00101010: // Patient Age
						iPatientAge = GetString(elementLength);
						break;

					case 0x00080070: // Manufacturer
						iManufactorer = GetString(elementLength);
						break;

					case 0x00100040: // Patient Sex
						iPatientSex = GetString(elementLength);
						break;

					case 0x00100020: // Patient ID
						iPatientID = GetString(elementLength);
						break;

					case 0x00080060: // Modality
						_modality = GetString(elementLength);
						break;

					case 0x00280010: // Rows
						// Rows and columns are binary 16-bit values, so they are read with
						// GetShort rather than GetString.
						iRows = iYsize = GetShort();
						break;

					case 0x00280011: // Columns
						iColumns = iXsize = GetShort();
						break;

					case 0x00280030: // Spatial Scale
						String par = GetString(elementLength);
						GetSpatialScale(par);
						break;

					case 0x00180088: // Spacing Between Slices
						String z = GetString(elementLength);
						// Spacing between slices goes into iDelz, while slice thickness goes only
						// to iSliceThickness.
						iDelz = stringToDouble(z);
						break;

					case 0x00180050: // Slice Thickness
						String sliceThick = GetString(elementLength);
						iSliceThickness = stringToDouble(sliceThick);
						break;

					case 0x00185100: // Patient Position
					  iPatientPosition = GetString(elementLength);
					  break;

					case 0x00281052: // Rescale Intercept
					  String s = GetString(elementLength);
					  _rescaleIntercept = (int)System.Convert.ToDouble(s, CultureInfo.InvariantCulture);
					  _rescaleInterceptSlicewise[iCurrentFrame] = stringToDouble(s);
						break;

					case 0x00281053: // Rescale Slope
					  String rS = GetString(elementLength);
				    // The last slope read becomes the overall value, and each file's own slope is
				    // kept in its slot.
				    _rescaleSlope = System.Convert.ToDouble(rS, CultureInfo.InvariantCulture);
					  _rescaleSlopeSlicewise[iCurrentFrame] = stringToDouble(rS);
					  break; 

					case 0x00280103: // Pixel Representation
                        // A value of 1 marks the data as signed; nothing in this method sets it
                        // back to false.
                        int i = GetShort();
                        if (i == 1)
                            signedData = true;
						break;

					case 0x00280004: // Photometric Interpretation
						iPhotometric = GetString(elementLength);
					  break;

					case 0x00280008: // Number of Frames
						GetString(elementLength);
						break;

          case 0x00200013: // Image Number
			String imageNumber = GetString(elementLength);
			// The parsed number is discarded.
			stringToDouble(imageNumber);
			break;

					case 0x00080033: // Content Time
            // Stored as the number the time text spells, so "101530.25" gives 101530.25.
            iImageTime[iCurrentFrame] = stringToDouble(GetString(elementLength));
						break;

					case 0x0020000E: // Series UID
						iSeriesInstanceUID = GetString(elementLength);
						break;

					case 0x00200032: // Image Position Patient
						String sloc = GetString(elementLength);
						// "-250\-250\-120.5" gives a z position of -120.5.
						String[] temp2 = sloc.Split('\\');
						_imageZPosition[iCurrentFrame] = stringToDouble(temp2[2]);
						break;

					case 0x00201041: // Slice Location
						String sliceLoc = GetString(elementLength);
						iSliceLocation[iCurrentFrame] = stringToDouble(sliceLoc);
						break;

                    case 0x70531000: // PET SUV scale factor
                        String petData = GetString(elementLength);
                        _petSuvScaleFactor[iCurrentFrame] = stringToDouble(petData);
		  			break;

					case 0x00540081: // Number of Slices
						GetShort();
						break;

					case 0x00180060 when all: // KVP
						iKVP = (float)stringToDouble(GetString(elementLength));
						break;

					case 0x00080020 when all: // Study Date
						iStudyDate = GetString(elementLength);
						break;

					case 0x00081030 when all: // Study Description
						iStudyDescription = GetString(elementLength);
						break;

					case 0x0008103E when all: // Series Description
						iSeriesDescription = GetString(elementLength);
						break;

					case 0x00080022 when all: // Acquisition Date
						iAcquisitionDate = (int)stringToDouble(GetString(elementLength));
						break;

					case 0x00080032 when all: // Acquisition Time
						iAcquisitionTime = (int)stringToDouble(GetString(elementLength));
						break;

					case 0x7F880010:
					case 0x7FE00010: // Pixel Data
						end = true;
						// ReadPixels runs only when all is true and the length is nonzero; the
						// loop ends either way.
						if (all && elementLength != 0)
							ReadPixels();
						break;

					default:
						// Skips the value by advancing location by its length and seeking there,
						// which works only while location tracks the stream offset.
						location += elementLength;
						f.Position = location;
						break;
					}
				}

			}    

      /// <summary>
      /// Prints each stored field to the console, with array lengths in place of arrays and 0 for
      /// null ones.
      /// </summary>
      public void Help()
		{
            Console.WriteLine("########################");
			Console.WriteLine("DICOMObject.Help()");
			if (iAccNumber == null)
				Console.WriteLine("Acc Number length:\t0");
			else
				Console.WriteLine("Acc Number length:\t" + iAccNumber.Length.ToString());
			Console.WriteLine("Acquisition Date:\t" + this.iAcquisitionDate.ToString());

			Console.WriteLine("Acquisition Time:\t" + this.iAcquisitionTime.ToString());
			Console.WriteLine("Columns:\t" + iColumns.ToString());
			if (iData == null)
				Console.WriteLine("Data Length\t0");
			else
				Console.WriteLine("Data Length\t" + iData.Length.ToString());
			Console.WriteLine("Delx:\t" + iDelx);
			Console.WriteLine("Dely:\t" + iDely);
			Console.WriteLine("Delz:\t" + iDelz);
			if (iFiles == null)
				Console.WriteLine("File.Length:\t0");
			else
				Console.WriteLine("File.Length:\t" + iFiles.Length.ToString());
			if (iImageTime == null)
				Console.WriteLine("Image Time.Length:\t0");
			else
				Console.WriteLine("Image Time.Length:\t" + iImageTime.Length.ToString());
			Console.WriteLine("Increment:\t" + iIncrement);
			Console.WriteLine("KVP:\t" + iKVP);

			Console.WriteLine("Modality:\t" + _modality);
			Console.WriteLine("Patient ID:\t" + iPatientID);
			Console.WriteLine("Patient Name:\t" + iPatientName);
			Console.WriteLine("Patient Position:\t" + iPatientPosition);
			Console.WriteLine("Photometric:\t" + iPhotometric);
			Console.WriteLine("Physician:\t" + iPhysician);
			if (iRGBA == null)
				Console.WriteLine("RGBA Length:\t0");
			else
				Console.WriteLine("RGBA Length:\t" + iRGBA.Length.ToString());
			Console.WriteLine("Rows:\t" + iRows);
			Console.WriteLine("Series Description:\t" + iSeriesDescription);
			Console.WriteLine("Series ID:\t" + iSeriesID);
            
			Console.WriteLine("Series InstanceUID:\t" + iSeriesInstanceUID);
			if (iSliceLocation == null)
				Console.WriteLine("Slice Location.Length:\t0");
			else
				Console.WriteLine("Slice Location.Length:\t" + iSliceLocation.Length.ToString());
			if (iSliceNumber == null)
				Console.WriteLine("Slice Number:\t0");
			else
				Console.WriteLine("Slice Number:\t" + iSliceNumber.Length.ToString());
			Console.WriteLine("Slice Spacing:\t" + iSliceSpacing);
			Console.WriteLine("Slice Thickness:\t" + iSliceThickness);
			Console.WriteLine("Sop ID:\t" + iSopID);
			Console.WriteLine("Study Date:\t" + iStudyDate);
            
      Console.WriteLine("Study Description:\t" + iStudyDescription);
			Console.WriteLine("Study ID:\t" + iStudyID);
			Console.WriteLine("X Size:\t" + iXsize);
			Console.WriteLine("Y Size:\t" + iYsize);
			Console.WriteLine("Z Size:\t" + iZsize);
			Console.WriteLine("End DICOMObject.Help()");
		}


    /// <summary>
    /// Writes the identifiers to w; details adds names, descriptions, dates, sizes and spacing, and
    /// a line of # characters ends each entry.
    /// </summary>
    public void Info(System.IO.StreamWriter w, bool details)
    {
      w.WriteLine("Patient ID:\t" + iPatientID);
      if(details)
      {
        w.WriteLine("Patient Name:\t" + iPatientName);
        w.WriteLine("Patient Position:\t" + iPatientPosition);
      }
      w.WriteLine("Study ID:\t" + iStudyID);
      if(details)
      {
        w.WriteLine("Study Date:\t" + iStudyDate);
        w.WriteLine("Study Description:\t" + iStudyDescription);
      }
      w.WriteLine("Series ID:\t" + iSeriesID);
      if(details)
      {
        w.WriteLine("Series Description:\t" + iSeriesDescription);
        w.WriteLine("Series InstanceUID:\t" + iSeriesInstanceUID);
      }
      w.WriteLine("Sop ID:\t" + iSopID);
      if(details)
      {
        w.WriteLine("Acquisition Date:\t" + this.iAcquisitionDate.ToString());
        w.WriteLine("Acquisition Time:\t" + this.iAcquisitionTime.ToString());
        w.WriteLine("Modality:\t" + this._modality);
        w.WriteLine("Photometric:\t" + iPhotometric);
        w.WriteLine("Physician:\t" + iPhysician);
        w.WriteLine("Rows:\t" + iRows.ToString());
        w.WriteLine("Columns:\t" + iColumns.ToString());
        w.WriteLine("Increment:\t" + iIncrement);
        w.WriteLine("KVP:\t" + iKVP);
        if (iSliceNumber == null)
          w.WriteLine("Slice Number:\t0");
        else
          w.WriteLine("Slice Number:\t" + iSliceNumber.Length.ToString());
        w.WriteLine("Slice Spacing:\t" + iSliceSpacing);
        w.WriteLine("Slice Thickness:\t" + iSliceThickness);
        w.WriteLine("X Size:\t" + iXsize.ToString());
        w.WriteLine("Y Size:\t" + iYsize.ToString());
        w.WriteLine("Z Size:\t" + iZsize.ToString());
      }
      w.WriteLine("########################");
    }

		/// <summary>
		/// Prints three fixed attribution lines to the console.
		/// </summary>
		public void About()
		{
			Console.WriteLine("Author: Alex Sample");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Zentevik Medical Systems - WELRADOR");
		}

	}
}

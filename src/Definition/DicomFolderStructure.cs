/*
 * Plain data holders for one DICOM series and its images. DicomFolderStructure carries patient,
 * study and series text fields plus a collection of ImageLevelStructure entries. Each of those
 * entries holds a file path and per-image text fields.
 */
namespace DORLELIO.CT.WELRADOR.Definition
{
	public class DicomFolderStructure
	{
		/// <summary>
		/// Every field starts as an empty string, so a new instance returns no null text until a
		/// setter assigns null.
		/// </summary>
		private string _accessionNumber="";
		private string _patientName="";
		private string _patientID="";
		private string _studyID="";
		private string _studyDescription="";
		private string _studyDate="";
		private string _studyTime="";
		private string _seriesID="";
		private string _seriesDescription="";
		private string _acquisitionDate="";
		private string _modality="";

		/// <summary>
		/// Created with the object and exposed without a setter, so callers add and remove entries
		/// on this one collection rather than replacing it.
		/// </summary>
		private ImageLevelStructureCollection _images = new ImageLevelStructureCollection();

		public ImageLevelStructureCollection Images
		{
			get { return _images; }
		}

		public string AcquisitionDate
		{
			get { return _acquisitionDate; }
			set { _acquisitionDate = value; }
		}

		public string Modality
		{
			get { return _modality; }
			set { _modality = value; }
		}

		public string StudyDate
		{
			get { return _studyDate; }
			set { _studyDate = value; }
		}

		public string StudyTime
		{
			get { return _studyTime; }
			set { _studyTime = value; }
		}

		public string AccessionNumber
		{
			get { return _accessionNumber; }
			set { _accessionNumber = value; }
		}

		public string PatientName
		{
			get { return _patientName; }
			set { _patientName = value; }
		}

		public string PatientID
		{
			get { return _patientID; }
			set { _patientID = value; }
		}

		public string StudyID
		{
			get { return _studyID; }
			set { _studyID = value; }
		}

		public string StudyDescription
		{
			get { return _studyDescription; }
			set { _studyDescription = value; }
		}

		public string SeriesDescription
		{
			get { return _seriesDescription; }
			set { _seriesDescription = value; }
		}

		public string SeriesID
		{
			get { return _seriesID; }
			set { _seriesID = value; }
		}
	}

	public class ImageLevelStructure
	{
		private string _imageType="";
		private string _path="";

		private string _sliceLocation="";
		private string _imageNumber="";
		private string _imageTime="";

		private string _imageDate="";

		public string ImageDate
		{
			get { return _imageDate; }
			set { _imageDate = value; }
		}

		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		public string ImageType
		{
			get { return _imageType; }
			set { _imageType = value; }
		}

		public string SliceLocation
		{
			get { return _sliceLocation; }
			set { _sliceLocation = value; }
		}

		public string ImageNumber
		{
			get { return _imageNumber; }
			set { _imageNumber = value; }
		}

		public string ImageTime
		{
			get { return _imageTime; }
			set { _imageTime = value; }
		}
		
		/// <summary>
		/// Path starts as "void" and ImageType as "unknown", unlike the other fields, which stay
		/// empty. The three empty assignments repeat the field initialisers, and ImageDate keeps
		/// its initial empty string.
		/// </summary>
		public ImageLevelStructure()
		{
			_path = "void";
			_imageType = "unknown";
			_sliceLocation = "";
			_imageNumber = "";
			_imageTime = "";
		}

		
	}

}

/*
 * Holds a study's patient name, patient ID, study ID and description as read-write properties.
 */
namespace DORLELIO.CT.WELRADOR.Definition
{
	/// <summary>
	/// Summary description for StudyLevel.
	/// </summary>
	public class StudyLevelStructure
	{
		/// <summary>
		/// Each field starts as an empty string rather than null, so readers get "" before any
		/// value is set.
		/// </summary>
		private string _patientName = "";
        public string PatientName
        {
            get { return  _patientName; }
            set { _patientName = value; }
        }

		private string _patientID = "";
        public string PatientID
        {
            get { return _patientID; }
            set { _patientID = value; }
        }

		private string _id ="";
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

		private string _description="";
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }


		public StudyLevelStructure()
		{
		}
	}
}

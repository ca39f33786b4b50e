/*
 * Holds one series' ID, description, directory file and image count, each exposed as a read-write
 * property.
 */
using System;

namespace DORLELIO.CT.WELRADOR.Definition
{
	/// <summary>
	/// Summary description for SeriesLevel.
	/// </summary>
	public class SeriesLevelStructure
	{
		private string _directoryFile = "void";
        public string DirectoryFile
        {
            get { return  _directoryFile; }
            set { _directoryFile = value; }
        }

		private int _numberOfImages = -1;
        public int NumberOfImages
        {
            get { return  _numberOfImages; }
            set { _numberOfImages = value; }
        }

		/// <summary>
		/// The constructor overrides the field initializers: ID becomes "00000", Description
		/// "Unknown" and DirectoryFile "Void" (capitalized, unlike the initializer), while
		/// NumberOfImages stays -1 until set.
		/// </summary>
		public SeriesLevelStructure()
		{
			this._id = "00000";
			this._description = "Unknown";
			this._directoryFile = "Void";
			this._numberOfImages = -1;

		}

		string _id;
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

		string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}

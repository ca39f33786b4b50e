/*
 * Holds a study and series label with a byte volume whose shape comes from XSize, YSize and ZSize.
 */
using System.Windows.Forms;

namespace DORLELIO.CT.WELRADOR.DataDefinition
{
	public class Tissue
	{
		private string _studyID;
		private string _seriesID;
		private string _seriesDescription;
		private int _xSize;
		private int _ySize;
		private int _zSize;
		private byte[,,] _volume;

		public string StudyID
		{
			get { return _studyID; }
			set { _studyID = value; }
		}
		public string SeriesID
		{
			get { return _seriesID; }
			set { _seriesID = value; }
		}
		public string SeriesDescription
		{
			get { return _seriesDescription; }
			set { _seriesDescription = value; }
		}
		public int XSize
		{
			get { return _xSize; }
			set { _xSize = value; }
		}
		public int YSize
		{
			get { return _ySize; }
			set { _ySize = value; }
		}
		public int ZSize
		{
			get { return _zSize; }
			set { _zSize = value; }
		}
		public byte[,,] Volume
		{
			get { return _volume; }
		}

		public Tissue()
		{
		}

		/// <summary>
		/// Volume stays null until this runs; call it after setting the sizes, and again after any
		/// size change, since each call allocates a new zeroed [z, y, x] array.
		/// </summary>
		public void CreateVolume()
		{
			_volume = new byte[_zSize,_ySize,_xSize];
		}
	}
}

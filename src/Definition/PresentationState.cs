/*
 * Keeps private axial, coronal and sagittal frame counters, each starting at zero.
 */
namespace DORLELIO.CT.WELRADOR.Definition
{
	/// <summary>
	/// Summary description for PresentationState.
	/// </summary>
	public class PresentationState
	{
		private int _axialFrame = 0 ;
		private int _coronalFrame = 0;
		private int _sagittalFrame = 0;

		public PresentationState()
		{

		}

		public void Reset ()
		{



		}
	}
}

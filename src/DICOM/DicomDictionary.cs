using System.Collections.Generic;

using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.Dicom
{
	/// <summary>
	/// Implementation of class to maintain Dicom Data Dictionary
	/// </summary>
	public sealed class DicomDictionary : DicomDictionaryBase
	{
		/// <summary>
		/// Always null, so such tags resolve to no entry.
		/// </summary>
		private static IMetaTag IMPLEMENTOR_ID = null;

		private DicomDictionary()
		{
		}

		public override string ImplementorID { get { return null; } }

		public override IMetaTag GetTag(uint tag)
		{
			// Bit 16 set means an odd group; element high byte zero means elements 0x00-0xFF, the
			// reserved implementor block.
			if ((tag & 0x00010000u) != 0u && (tag & 0x0000FF00u) == 0u) {
				return IMPLEMENTOR_ID;
			}
			return base.GetTag(tag);
		}
	}
}

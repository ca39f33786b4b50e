/*
 * Defines one shared DICOM data dictionary: a sealed DicomDictionaryBase subclass whose static
 * fields are a fixed set of tags. Each tag is built from the shared Instance, a packed 32-bit tag
 * number, a value representation and a name. Lookups go through GetTag. It maps the low-numbered
 * elements of odd (private) groups to one shared implementor tag and passes every other number to
 * the base class. Every tag field needs Instance when it is constructed, so Instance must be
 * initialized first. The private constructor means callers reach the dictionary only through
 * Instance.
 */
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
		/// Static field initializers run in textual order, so this field stays above every tag.
		/// </summary>
		public static readonly DicomDictionary Instance = new DicomDictionary();

		/// <summary>
		/// Private creator element (gggg,00xx) of any odd group; its value names the implementor.
		/// </summary>
		private static IMetaTag IMPLEMENTOR_ID = new DicomDictionaryBase.DictionaryTag(Instance, 0x00010010u, VR.LO, "IMPLEMENTOR_ID");

		#region Tags

		/// <summary>
		/// Each number packs the group into the high 16 bits and the element into the low 16, so
		/// 0x00020010 is group 0x0002, element 0x0010. The group 0x0002 entries are the file meta
		/// header elements.
		/// </summary>
		public readonly static IMetaTag META_HEADER_GROUP_LENGTH = new DicomDictionaryBase.DictionaryTag(Instance, 0x00020000u, VR.UL, "META_HEADER_GROUP_LENGTH");
		public readonly static IMetaTag TRANSFER_SYNTAX_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x00020010u, VR.UI, "TRANSFER_SYNTAX_UID");
		public readonly static IMetaTag SPECIFIC_CHARACTER_SET = new DicomDictionaryBase.DictionaryTag(Instance, 0x00080005u, VR.CS, "SPECIFIC_CHARACTER_SET");
		public readonly static IMetaTag SOP_INSTANCE_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x00080018u, VR.UI, "SOP_INSTANCE_UID");
		public readonly static IMetaTag ACQUISITION_DATE = new DicomDictionaryBase.DictionaryTag(Instance, 0x00080022u, VR.DA, "ACQUISITION_DATE");
		public readonly static IMetaTag CONTENT_TIME = new DicomDictionaryBase.DictionaryTag(Instance, 0x00080033u, VR.TM, "CONTENT_TIME");
		public readonly static IMetaTag MODALITY = new DicomDictionaryBase.DictionaryTag(Instance, 0x00080060u, VR.CS, "MODALITY");
		public readonly static IMetaTag MANUFACTURER = new DicomDictionaryBase.DictionaryTag(Instance, 0x00080070u, VR.LO, "MANUFACTURER");
		public readonly static IMetaTag STUDY_DESCRIPTION = new DicomDictionaryBase.DictionaryTag(Instance, 0x00081030u, VR.LO, "STUDY_DESCRIPTION");
		public readonly static IMetaTag SERIES_DESCRIPTION = new DicomDictionaryBase.DictionaryTag(Instance, 0x0008103Eu, VR.LO, "SERIES_DESCRIPTION");
		public readonly static IMetaTag PATIENTS_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0x00100010u, VR.PN, "PATIENTS_NAME");
		public readonly static IMetaTag PATIENTS_SEX = new DicomDictionaryBase.DictionaryTag(Instance, 0x00100040u, VR.CS, "PATIENTS_SEX");
		public readonly static IMetaTag PATIENTS_AGE = new DicomDictionaryBase.DictionaryTag(Instance, 0x00101010u, VR.AS, "PATIENTS_AGE");
		public readonly static IMetaTag SLICE_THICKNESS = new DicomDictionaryBase.DictionaryTag(Instance, 0x00180050u, VR.DS, "SLICE_THICKNESS");
		public readonly static IMetaTag KVP = new DicomDictionaryBase.DictionaryTag(Instance, 0x00180060u, VR.DS, "KVP");
		public readonly static IMetaTag SPACING_BETWEEN_SLICES = new DicomDictionaryBase.DictionaryTag(Instance, 0x00180088u, VR.DS, "SPACING_BETWEEN_SLICES");
		public readonly static IMetaTag PATIENT_POSITION = new DicomDictionaryBase.DictionaryTag(Instance, 0x00185100u, VR.CS, "PATIENT_POSITION");
		public readonly static IMetaTag STUDY_ID = new DicomDictionaryBase.DictionaryTag(Instance, 0x00200010u, VR.SH, "STUDY_ID");
		public readonly static IMetaTag SERIES_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0x00200011u, VR.IS, "SERIES_NUMBER");
		public readonly static IMetaTag INSTANCE_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0x00200013u, VR.IS, "INSTANCE_NUMBER");
		public readonly static IMetaTag IMAGE_POSITION_PATIENT = new DicomDictionaryBase.DictionaryTag(Instance, 0x00200032u, VR.DS, "IMAGE_POSITION_PATIENT");
		public readonly static IMetaTag IMAGE_ORIENTATION_PATIENT = new DicomDictionaryBase.DictionaryTag(Instance, 0x00200037u, VR.DS, "IMAGE_ORIENTATION_PATIENT");
		public readonly static IMetaTag SLICE_LOCATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x00201041u, VR.DS, "SLICE_LOCATION");
		public readonly static IMetaTag SAMPLES_PER_PIXEL = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280002u, VR.US, "SAMPLES_PER_PIXEL");
		public readonly static IMetaTag PHOTOMETRIC_INTERPRETATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280004u, VR.CS, "PHOTOMETRIC_INTERPRETATION");
		public readonly static IMetaTag PLANAR_CONFIGURATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280006u, VR.US, "PLANAR_CONFIGURATION");
		public readonly static IMetaTag ROWS = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280010u, VR.US, "ROWS");
		public readonly static IMetaTag COLUMNS = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280011u, VR.US, "COLUMNS");
		public readonly static IMetaTag PIXEL_SPACING = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280030u, VR.DS, "PIXEL_SPACING");
		public readonly static IMetaTag BITS_ALLOCATED = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280100u, VR.US, "BITS_ALLOCATED");
		public readonly static IMetaTag BITS_STORED = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280101u, VR.US, "BITS_STORED");
		public readonly static IMetaTag HIGH_BIT = new DicomDictionaryBase.DictionaryTag(Instance, 0x00280102u, VR.US, "HIGH_BIT");
		public readonly static IMetaTag RESCALE_INTERCEPT = new DicomDictionaryBase.DictionaryTag(Instance, 0x00281052u, VR.DS, "RESCALE_INTERCEPT");
		public readonly static IMetaTag RESCALE_SLOPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x00281053u, VR.DS, "RESCALE_SLOPE");
		/// <summary>
		/// SQ marks a sequence, whose value is a list of nested items rather than a plain value.
		/// </summary>
		public readonly static IMetaTag ICON_IMAGE_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x00880200u, VR.SQ, "ICON_IMAGE_SEQUENCE");
		/// <summary>
		/// Group 0x7FE0, element 0x0010 holds the image samples, registered here with VR.OW.
		/// </summary>
		public readonly static IMetaTag PIXEL_DATA = new DicomDictionaryBase.DictionaryTag(Instance, 0x7FE00010u, VR.OW, "PIXEL_DATA");
		public readonly static IMetaTag DATA_SET_TRAILING_PADDING = new DicomDictionaryBase.DictionaryTag(Instance, 0xFFFCFFFCu, VR.OB, "DATA_SET_TRAILING_PADDING");
		/// <summary>
		/// Item and delimiter markers in group 0xFFFE are registered with VR.UN. In DICOM these
		/// markers carry no value representation of their own.
		/// </summary>
		public readonly static IMetaTag ITEM_DELIMITATION_TAG = new DicomDictionaryBase.DictionaryTag(Instance, 0xFFFEE000u, VR.UN, "ITEM_DELIMITATION_TAG");
		public readonly static IMetaTag ITEM_DELIMITATION_ITEM = new DicomDictionaryBase.DictionaryTag(Instance, 0xFFFEE00Du, VR.UN, "ITEM_DELIMITATION_ITEM");
		public readonly static IMetaTag SEQUENCE_DELIMITATION_ITEM = new DicomDictionaryBase.DictionaryTag(Instance, 0xFFFEE0DDu, VR.UN, "SEQUENCE_DELIMITATION_ITEM");

		#endregion

		/// <summary>
		/// Private, so no other class can construct a dictionary; everything else uses Instance.
		/// </summary>
		private DicomDictionary()
		{
		}

		/// <summary>
		/// Returns null, so this dictionary names no implementor.
		/// </summary>
		public override string ImplementorID { get { return null; } }

		/// <summary>
		/// Resolves a packed tag number to its dictionary entry, checking the private-creator range
		/// before the base lookup.
		/// </summary>
		public override IMetaTag GetTag(uint tag)
		{
			// Bit 16 is the lowest bit of the group, so a set bit means an odd group; a zero high
			// byte in the element means element 0x0000–0x00FF. For example, 0x00090010 is odd
			// group 0x0009 with element 0x0010, and it matches. 0x00091010 has element high byte
			// 0x10, so it falls through. 0x00080010 is in even group 0x0008, so it falls through
			// too.
			if ((tag & 0x00010000u) != 0u && (tag & 0x0000FF00u) == 0u) {
				// The same IMPLEMENTOR_ID object comes back for every matching number, and it
				// carries 0x00010010 whatever group or element was asked for.
				return IMPLEMENTOR_ID;
			}
			// Even groups, and odd-group elements from 0x0100 upward, are resolved by
			// DicomDictionaryBase.GetTag.
			return base.GetTag(tag);
		}
	}
}

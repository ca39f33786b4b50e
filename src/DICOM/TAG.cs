namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// Each value packs the group into the high 16 bits and the element into the low 16 bits. For
	/// example, ROWS 0x00280010 is group 0028, element 0010.
	/// </summary>
	public enum TAG
	{
		MEDIA_SOTRED_SOP_INSTANCE_UID				= 0x00020003,
		ROWS										= (int)0x00280010,
		COLUMNS										= (int)0x00280011,
		NUMBER_SLICES_IN_SERIES						= (int)0x00540081,
		PIXEL_SPACING								= (int)0x00280030,
		SLICE_SPACING								= (int)0x00180088,
		SLICE_THICKNESS								= (int)0x00180050,
		/// <summary>
		/// DIRECTION_COSINES and IMAGE_ORIENTATION share 0x00200037, so Enum.ToString may return
		/// either name.
		/// </summary>
		DIRECTION_COSINES							= (int)0x00200037,
		FIRST_IMAGE_POSITION						= (int)0x00200030,
		FRAME_OF_REFERENCE_UID						= (int)0x00200052,

		SOP_INSTANCE_UID							= 0x00080018,
		MODALITY									= (int)0x00080060,
		PATIENT_NAME								= (int)0x00100010,
		PATIENT_ID									= (int)0x00100020,
		PATIENT_BIRTH_DATE							= (int)0x00100030,
		PATIENT_SEX									= (int)0x00100040,
		PATIENT_AGE									= (int)0x00101010,
		PATIENT_SIZE								= (int)0x00101020,
		PATIENT_WEIGHT								= (int)0x00101030,
		PATIENT_POSITION							= (int)0x00185100, // Patient Position ( Head First, Feet First, Left, Right )
		PATIENT_ORIENTATION							= (int)0x00200020,

		IMAGE_TYPE									= (int)0x00080008,
		IMAGE_NUMBER								= (int)0x00200013,
		IMAGES_IN_ACQUISITION						= (int)0x00201002,
		IMAGE_DATE									= (int)0x00080023,
		IMAGE_COMMENTS								= (int)0x00204000,
		IMAGE_TIME 									= (int)0x00080033,

		ACQUISITION_DATE							= (int)0x00080022,
		ACQUISITION_TIME							= (int)0x00080032,

		STUDY_INSTANCE_UID							= (int)0x0020000D,
		STUDY_DATE									= (int)0x00080020,
		STUDY_TIME  								= (int)0x00080030,
		STUDY_ID									= (int)0x00200010,
		SERIES_ID									= (int)0x00200011,
		STUDY_DESCRIPTION 							= (int)0x00081030,
		SERIES_DESCRIPTION  						= (int)0x0008103E,

		REFERRING_PHYSICIAN_NAME  					= (int)0x00080090,
		PHYSICIAN_READING_STUDY						= (int)0x00081060,
		BODY_PART_EXAMINED							= (int)0x00180015,

		SERIES_INSTANCE_UID							= (int)0x0020000E,
		
		MANUFACTURER								= (int)0x00080070,
		INSTITUTION_NAME							= (int)0x00080080,
		INSTITUTION_ADDRESS							= (int)0x00080081,

		GROUP_LENGTH								= (int)0x00020000,

		PIXEL_REPRESENTATION 						= (int)0x00280103,
		TRANSFER_SYNTAX_UID							= (int)0x00020010,
		NUMBER_OF_FRAMES							= (int)0x00280008,
		BITS_ALLOCATED								= (int)0x00280100,
		RED_PALETTE 								= (int)0x00281201,
		GREEN_PALETTE 								= (int)0x00281202,
		BLUE_PALETTE 								= (int)0x00281203,
		/// <summary>
		/// This is the largest value here, and it is still below 0x80000000, so it fits in int.
		/// </summary>
		PIXEL_DATA									= (int)0x7FE00010,
		SLICE_LOCATION								= (int)0x00201041,
		TABLE_HEIGHT								= (int)0x00181130,
		IMAGE_POSITION								= (int)0x00200032,
		IMAGE_ORIENTATION							= (int)0x00200037,
		KVP											= (int)0x00180060,

		PHOTOMETRIC_INTERPRENTATION = 0x00280004,		// AS Sets Grayscale/color palette restrictions
		TAMAR_COMPRESSION_TYPE 						= (int)0x07A11011,
		NUMBER_OF_STUDY_RELATED_SERIES 				= 0x00201206, 
		NUMBER_OF_STUDY_RELATED_IMAGES 				= 0x00201208, 
		NUMBER_OF_SERIES_RELATED_IMAGES 			= 0x00201209, 
		ACCESSION_NUMBER							= (int)0x00080050,

		CONTOUR_DATA 								= (int)0x30060050,
		NUMBER_OF_CONTOUR_POINTS 					= (int)0x30060046,
		GRAPHIC_ANNOTATION_SEQUENCE 				= (int)0x00700001,
		ROI_CONTOUR_SEQUENCE 						= (int)0x30060039,

		CURVE_DATA									= (int)0x50003000,
		CURVE_DATA2									= (int)0x50023000,
		CURVE_DATA4									= (int)0x50043000,
		CURVE_DATA6									= (int)0x50063000,
		CURVE_DATA8									= (int)0x50083000,

		RESCALE_INTERCEPT							= (int)0x00281052,
		RESCALE_SLOPE								= (int)0x00281053,

		SCANNING_SEQUENCE							= (int)0x00180020,
		SEQUENCE_VARIANT							= (int)0x00180021,
		ECHO_TIME									= (int)0x00180081,
	}
}

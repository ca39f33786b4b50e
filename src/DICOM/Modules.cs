/*
 * Static accessors that each take one image, study or patient attribute from a MetaData object.
 * Every method declares a local of the wanted type, passes it as the out argument of metaData.Get
 * with a key, and returns it unchanged. The out type therefore picks which Get overload runs, and
 * what comes back for a missing key is up to MetaData. The methods keep no state and can be called
 * in any order.
 */
using System;
using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.Dicom
{
	/// <summary>
	/// Summary description for Modules.
	/// </summary>
	public class Modules
	{
		/// <summary>
		/// C# requires the callee to assign an out argument, so r is set by Get before it is
		/// returned.
		/// </summary>
		public static int GetRows(MetaData metaData)
		{
			int r;
			metaData.Get(DicomDictionary.ROWS, out r);
			return r;
		}


		public static int GetColumns(MetaData metaData)
		{
			int c;
			metaData.Get(DicomDictionary.COLUMNS, out c);
			return c;
		}
        		
		/// <summary>
		/// KVP is fetched through the double overload of Get.
		/// </summary>
		public static double GetKvp(MetaData metaData)
		{
            double k;
			metaData.Get(DicomDictionary.KVP, out k);
			return k;
		}

		/// <summary>
		/// Uses the DateTime overload of Get, as GetContentTime does.
		/// </summary>
		public static DateTime GetAcquisitionDate(MetaData metaData)
		{
            DateTime aq;
			metaData.Get(DicomDictionary.ACQUISITION_DATE, out aq);
			return aq;
		}

		public static string GetSopInstanceUid(MetaData metaData)
		{
            string s;
			metaData.Get(DicomDictionary.SOP_INSTANCE_UID, out s);
            return s;
		}

		public static string GetPatientsName(MetaData metaData)
		{
            string p;
			metaData.Get(DicomDictionary.PATIENTS_NAME, out p);
			return p;
		}

		public static string GetPatientsAge(MetaData metaData)
		{
            string p;
			metaData.Get(DicomDictionary.PATIENTS_AGE, out p);
            return p;
		}

		public static string GetManufactorer(MetaData metaData)
		{
            string m;
			metaData.Get(DicomDictionary.MANUFACTURER, out m);
            return m;
		}

		public static string GetPatientsSex(MetaData metaData)
		{
            string p;
			metaData.Get(DicomDictionary.PATIENTS_SEX, out p);
            return p; 
		}

		public static string GetModality(MetaData metaData)
		{
            string m;
			metaData.Get(DicomDictionary.MODALITY, out m);
            return m;
		}

		public static string GetStudyDescription(MetaData metaData)
		{
            string s;
			metaData.Get(DicomDictionary.STUDY_DESCRIPTION, out s);
			return s;
		}

		public static string GetSeriesDescription(MetaData metaData)
		{
			string s;
            metaData.Get(DicomDictionary.SERIES_DESCRIPTION, out s);
			return s;
		}

		public static string GetStudyID(MetaData metaData)
		{
			string s;
            metaData.Get(DicomDictionary.STUDY_ID, out s);
			return s;
		}

		/// <summary>
		/// Asks Get for a string, unlike GetSeriesNumber, which asks for an int.
		/// </summary>
		public static string GetInstanceNumber(MetaData metaData)
		{
            string i;
			metaData.Get(DicomDictionary.INSTANCE_NUMBER, out i);
            return i;
		}

		public static string GetPatientPosition(MetaData metaData)
		{
			string p;
            metaData.Get(DicomDictionary.PATIENT_POSITION, out p);
			return p;
		}

		public static DateTime GetContentTime(MetaData metaData)
		{
            DateTime c;
			metaData.Get(DicomDictionary.CONTENT_TIME, out c);
			return c;
		}

		public static int GetSeriesNumber(MetaData metaData)
		{
            int s;
			metaData.Get(DicomDictionary.SERIES_NUMBER, out s);
			return s;
		}

		/// <summary>
		/// Uses the double[] overload; the array's length and order are whatever Get supplies.
		/// </summary>
		public static double[] GetPixelSpacing(MetaData metaData)
		{
            double[] d;
			metaData.Get(DicomDictionary.PIXEL_SPACING, out d);
			return d;
		}

		public static double GetSpacingBetweenSlices(MetaData metaData)
		{
            double s;
			metaData.Get(DicomDictionary.SPACING_BETWEEN_SLICES, out s);
			return s;
		}

		/// <summary>
		/// Orientation and position also use the double[] overload, and the array is returned as
		/// given, with no length check here.
		/// </summary>
		public static double[] GetImageOrientationPatient(MetaData metaData)
		{
            double[] d;
			metaData.Get(DicomDictionary.IMAGE_ORIENTATION_PATIENT, out d);
			return d;
		}

		public static double[] GetImagePositionPatient(MetaData metaData)
		{
            double[] p;
			metaData.Get(DicomDictionary.IMAGE_POSITION_PATIENT, out p);
			return p;
		}

		public static double GetSliceThickness(MetaData metaData)
		{
            double s;
			metaData.Get(DicomDictionary.SLICE_THICKNESS, out s);
			return s;
		}

		public static double GetSliceLocation(MetaData metaData)
		{
            double s;
			metaData.Get(DicomDictionary.SLICE_LOCATION, out s);
			return s;
		}

		public static int GetBitsStored(MetaData metaData)
		{
            int b;
			metaData.Get(DicomDictionary.BITS_STORED, out b);
			return b;
		}

		public static int GetSamplesPerPixel(MetaData metaData)
		{
			int s;
            metaData.Get(DicomDictionary.SAMPLES_PER_PIXEL, out s);
			return s ;
		}

		public static string GetPhotometricInterpretation(MetaData metaData)
		{
            string p;
			metaData.Get(DicomDictionary.PHOTOMETRIC_INTERPRETATION, out p);
			return p;
		}

		public static int GetPlanarConfiguration(MetaData metaData)
		{
			int p;
			metaData.Get(DicomDictionary.PLANAR_CONFIGURATION, out p);
			return p;
		}

		public static int GetBitsAllocated(MetaData metaData)
		{
            int b;
			metaData.Get(DicomDictionary.BITS_ALLOCATED, out b);
			return b;
		}

		public static int GetHighBit(MetaData metaData)
		{
			int h;
            metaData.Get(DicomDictionary.HIGH_BIT, out h);
			return h;
		}

		/// <summary>
		/// GetRescaleIntercept and GetRescaleSlope read the same keys as the Slicewise methods
		/// below.
		/// </summary>
		public static double GetRescaleIntercept(MetaData metaData)
		{
            double r;
			metaData.Get(DicomDictionary.RESCALE_INTERCEPT, out r);
			return r;
		}

		public static double GetRescaleSlope(MetaData metaData)
		{
			double r;
            metaData.Get(DicomDictionary.RESCALE_SLOPE, out r);
			return r;
		}

        /// <summary>
        /// This key comes from ZentevikDictionary, not DicomDictionary.
        /// </summary>
        public static double GetPetSuvScaleFactor(MetaData metaData)
        {
            double p;
            metaData.Get(ZentevikDictionary.PET_SUV_SCALE_FACTOR, out p);
            return p;
        }

		/// <summary>
		/// Uses the same RESCALE_INTERCEPT key and overload as GetRescaleIntercept, so for the same
		/// metaData both give the same value; any per-slice difference comes only from which
		/// MetaData the caller passes.
		/// </summary>
		public static double GetRescaleInterceptSlicewise(MetaData metaData)
        {
            double p;
            metaData.Get(DicomDictionary.RESCALE_INTERCEPT, out p);
            return p;
        }

		/// <summary>
		/// Pairs with GetRescaleSlope the same way, through the RESCALE_SLOPE key.
		/// </summary>
		public static double GetRescaleSlopeSlicewise(MetaData metaData)
        {
            double p;
            metaData.Get(DicomDictionary.RESCALE_SLOPE, out p);
            return p;
        }
	}
}

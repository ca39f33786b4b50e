/*
 * Names the value representation codes as a plain enum numbered from zero.
 */
namespace DORLELIO.CT.WELRADOR.Dicom
{
	public enum VR { AE, AS, AT, CS, DA, DS, DT, FL, FD, IS, LO, LT, OB, OF, OW, PN, 
					 SH, SL, SQ, SS, ST, TM, UI, UL, UN, US, UT }
}

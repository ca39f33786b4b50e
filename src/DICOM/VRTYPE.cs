/*
 * Gives each value representation a fixed 16-bit code; VR orders its members differently and has
 * no QQ, so map between the two by name.
 */
namespace DORLELIO.CT.WELRADOR.DICOM
{
	public enum VRTYPE { AE=0x4145, AS=0x4153, AT=0x4154, CS=0x4353, DA=0x4441, DS=0x4453, 
					 DT=0x4454, FD=0x4644, FL=0x464c, IS=0x4953, LO=0x4c4f, LT=0x4c54, 
					 PN=0x504e, SH=0x5348, SL=0x534c, SS=0x5353, ST=0x5354, TM=0x544d, 
					 UI=0x5549, UL=0x554c, US=0x5553, UT=0x5554, OB=0x4f42, OW=0x4f57, 
					 SQ=0x5351, UN=0x554e, QQ=0x3f3f}
}

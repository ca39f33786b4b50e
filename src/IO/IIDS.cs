/*
 * Declares how a volume is read from a named file, given its voxel counts, sampling and scale on
 * each axis, and written back out.
 */
using DORLELIO.CT.WELRADOR;
using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.IO
{
	public interface IIDS
	{
		ICSAttributeCollection Items { get; }
	
		void Read(string filename, int xSize, int ySize, int zSize, double samplingX, double samplingY, double samplingZ, double scaleX, double scaleY, double scaleZ);
	    void Write(string filename);
	}
}

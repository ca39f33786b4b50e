namespace DORLELIO.CT.WELRADOR.DICOM
{
	using System;
	using System.IO;

	/// <summary>
	/// Reading one slice's header and pixels into the volume.
	/// </summary>
	public partial class DICOMObject
	{
		// explicit VR letters, first letter in the high byte, as GetLength packs them
		protected const int AE = (int)VRTYPE.AE, AS = (int)VRTYPE.AS, AT = (int)VRTYPE.AT, CS = (int)VRTYPE.CS,
			DA = (int)VRTYPE.DA, DS = (int)VRTYPE.DS, DT = (int)VRTYPE.DT, FD = (int)VRTYPE.FD, FL = (int)VRTYPE.FL,
			IS = (int)VRTYPE.IS, LO = (int)VRTYPE.LO, LT = (int)VRTYPE.LT, PN = (int)VRTYPE.PN, SH = (int)VRTYPE.SH,
			SL = (int)VRTYPE.SL, SS = (int)VRTYPE.SS, ST = (int)VRTYPE.ST, TM = (int)VRTYPE.TM, UI = (int)VRTYPE.UI,
			UL = (int)VRTYPE.UL, US = (int)VRTYPE.US, UT = (int)VRTYPE.UT, OB = (int)VRTYPE.OB, OW = (int)VRTYPE.OW,
			SQ = (int)VRTYPE.SQ, UN = (int)VRTYPE.UN, QQ = (int)VRTYPE.QQ;

		/// <summary>
		/// Reads the header of the file open in f and its pixels into slice iCurrentFrame.
		/// </summary>
		protected virtual void getAll(String file)
		{
			getAllEmpty(file, true);
		}

		/// <summary>
		/// Reads the pixel data that f stands at into slice iCurrentFrame, bottom row first as
		/// Load does; the volume is allocated when the first slice comes.
		/// </summary>
		private void ReadPixels()
		{
			if (isRGBA)
			{
				if (iRGBA == null)
					iRGBA = new byte[4, iZsize, iYsize, iXsize];
			}
			else if (useSliceData)
			{
				if (iSliceData == null)
					iSliceData = new ushort[iZsize][,];
				iSliceData[iCurrentFrame] = new ushort[iYsize, iXsize];
			}
			else if (iData == null)
				iData = new ushort[iZsize, iYsize, iXsize];

			int bytesPerPixel = isRGBA ? 3 : 2;
			byte[] row = new byte[iXsize * bytesPerPixel];
			for (int y = iYsize - 1; y >= 0; y--)
			{
				for (int pos = 0; pos < row.Length; )
				{
					int count = f.Read(row, pos, row.Length - pos);
					if (count <= 0)
						throw new IOException("unexpected EOF in pixel data of " + _currentFile);
					pos += count;
				}
				for (int x = 0; x < iXsize; x++)
				{
					if (isRGBA)
					{
						for (int c = 0; c < 3; c++)
							iRGBA[c, iCurrentFrame, y, x] = row[x * 3 + c];
						iRGBA[3, iCurrentFrame, y, x] = 255;
					}
					else if (useSliceData)
						iSliceData[iCurrentFrame][y, x] = (ushort)(row[2 * x] | (row[2 * x + 1] << 8));
					else
						iData[iCurrentFrame, y, x] = (ushort)(row[2 * x] | (row[2 * x + 1] << 8));
				}
			}
			location += iYsize * row.Length;
		}
	}
}

/*
 * Checks the sources that cut 2D frames out of volumes. DicomManager loads the slice sets listed
 * in imageToLoad.txt. CTImageSource cuts axial, coronal and sagittal frames from one set and maps
 * values through a window/center LUT. OverlayImageSource cuts a byte bitmask the same way. The
 * constructor makes the temporary folder the working directory, where the relative imageToLoad.txt
 * is written.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using DORLELIO.CT.WELRADOR.Definition;
using DORLELIO.CT.WELRADOR.Dicom;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class ImageSourceTests : TempFolder
	{
		public ImageSourceTests() : base(true) { }

		/// <summary>
		/// Mode 0, 1 or 2 selects an axial, coronal or sagittal cut. ImageSize is read after
		/// Refresh because it changes with the mode.
		/// </summary>
		private static ushort[] Slice(IImageSource source, int mode, int frame)
		{
			source.Refresh(mode, frame);
			Size size = source.ImageSize;
			short[] values = new short[size.Width * size.Height];
			Marshal.Copy(source.Lock(), values, 0, values.Length);
			source.Unlock();
			return Array.ConvertAll(values, v => (ushort)v);
		}

		// Two series of 4 rows x 6 columns; slice z's pixel (x, y) is 1000 z + 6 y + x.
		private DicomManager LoadTwoSeries()
		{
			string[] lines = new string[6];
			for (int i = 0; i < 5; i++)
			{
				lines[i < 3 ? i : i + 1] = Path.Combine(dir, i + ".dcm");
				DicomFile.Slice(4, 6, i, i * 5, i < 3 ? 1000 * i : 1000 * (i - 3)).Save(lines[i < 3 ? i : i + 1]);
			}
			lines[3] = "#";
			File.WriteAllLines("imageToLoad.txt", lines);
			return new DicomManager();
		}

		[Fact]
		public void DicomManagerLoadsEachSetAndCTImageSourceCutsIt()
		{
			DicomManager manager = LoadTwoSeries();
			Assert.Equal(2, manager.Count);
			Assert.Equal(3, manager[0].Count);
			Assert.Equal(2, manager[1].Count);

			CTImageSource source = new CTImageSource();
			source.Volume = manager[0];

			ushort[] axial = Slice(source, 0, 1);
			Assert.Equal(new Size(6, 4), source.ImageSize);
			// Axial frame 1 is slice 1, so pixel (x 3, y 2) is 1000 + 12 + 3.
			Assert.Equal(1000 + 6 * 2 + 3, axial[2 * 6 + 3]);

			// Coronal frame 2 fixes row y 2, giving 6 columns by 3 slices. Entry (x 5, slice 2) is
			// 2000 + 12 + 5.
			ushort[] coronal = Slice(source, 1, 2);
			Assert.Equal(new Size(6, 3), source.ImageSize);
			Assert.Equal(2000 + 6 * 2 + 5, coronal[2 * 6 + 5]);

			// Sagittal frame 3 fixes column x 3, giving 4 rows by 3 slices. Entry (y 1, slice 1)
			// is 1000 + 6 + 3.
			ushort[] sagittal = Slice(source, 2, 3);
			Assert.Equal(new Size(4, 3), source.ImageSize);
			Assert.Equal(1000 + 6 * 1 + 3, sagittal[1 * 4 + 1]);

			// After the sagittal cut, frames run over the 6 columns, so 9 clamps to 5. With a mode
			// given, axial clamps 9 to the last slice 2, and coronal clamps -1 to 0.
			Assert.Equal(5, source.ValidFrame(9));
			Assert.Equal(2, source.ValidFrame(0, 9));
			Assert.Equal(0, source.ValidFrame(1, -1));
		}

		[Fact]
		public void WindowAndCenterSetTheLutAndRaiseTheEvent()
		{
			CTImageSource source = new CTImageSource();
			int raised = 0;
			source.OnWindowLevelChange += (sender, window, center) => raised++;

			// Window 100 about center 1000 maps 900 and below to opaque black, 1100 and above to
			// white, and the center to grey 0x7F.
			source.SetWindowCenter(100, 1000);
			Assert.Equal(0xFF000000, source.LUT[900]);
			Assert.Equal(0xFFFFFFFF, source.LUT[1100]);
			Assert.Equal(0xFF7F7F7F, source.LUT[1000]);

			// While events are suspended, a window of 5000 is limited to 2000 and a center of -3
			// raised to 0. After ResumeEvents the handler has run once in all.
			source.SuppendEvents();
			source.SetWindowCenter(5000, -3);
			Assert.Equal(2000, source.Window);
			Assert.Equal(0, source.Center);
			source.ResumeEvents();
			Assert.Equal(1, raised);
		}

		[Fact]
		public void OverlayImageSourceCutsTheBitmask()
		{
			// The mask is indexed [slice, row, column]: 3 slices of 4 by 6. One voxel is set at
			// the far corner and one at slice 1, row 2, column 0.
			byte[,,] mask = new byte[3, 4, 6];
			mask[2, 3, 5] = 1;
			mask[1, 2, 0] = 1;
			OverlayImageSource source = new OverlayImageSource();
			source.Bitmask = mask;

			Assert.Equal(1, Slice(source, 0, 2)[3 * 6 + 5]);
			Assert.Equal(new Size(6, 4), source.ImageSize);
			Assert.Equal(1, Slice(source, 1, 2)[1 * 6 + 0]);
			// Sagittal frame 5 is column 5, whose voxel at row 3, slice 2 sits at 2*4 + 3.
			Assert.Equal(1, Slice(source, 2, 5)[2 * 4 + 3]);
			Assert.Equal(new Size(4, 3), source.ImageSize);
			Assert.Equal(2, source.ValidFrame(0, 7));
		}
	}
}

/*
 * Checks the geometry and array helpers: polygon fill, flood fill and edge tracing on byte masks,
 * 2D index packing, Matrix4x4 transforms and orientation tests, the imageToLoad.txt reader and the
 * Utility.Array functions. The constructor enters the temporary folder because Read.ImageList
 * looks for imageToLoad.txt in the working directory.
 */
using System;
using System.IO;
using System.Linq;
using DORLELIO.CT.WELRADOR.Utility;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class UtilityTests : TempFolder
	{
		public UtilityTests() : base(true) { }

		[Fact]
		public void PollyFill2DFillsTheOutline()
		{
			// A rectangle outline over x 10 to 30 and y 2 to 8 whose start point is repeated at
			// the end. Fill must set the 21 by 7 pixels inside and on the border, in a mask
			// indexed [x, y].
			int[] xs = { 10, 20, 30, 30, 30, 20, 10, 10, 10, 10 };
			int[] ys = { 2, 2, 2, 5, 8, 8, 8, 5, 2, 2 };

			byte[,] mask = Matrix.PollyFill2D(xs, ys, 40, 20);

			for (int x = 11; x < 30; x++)
				for (int y = 3; y < 8; y++)
					Assert.Equal(1, mask[x, y]);
			Assert.Equal(0, mask[0, 0]);
			Assert.Equal(0, mask[35, 15]);
			Assert.Equal(21 * 7, mask.Cast<byte>().Count(v => v == 1));
			// With the final repeat of the start point removed, PollyFill2D returns null.
			Assert.Null(Matrix.PollyFill2D(xs.Take(9).ToArray(), ys.Take(9).ToArray(), 40, 20));
		}

		[Fact]
		public void GetAllNeighborsFillsTheSeedsRegion()
		{
			// frame is [y, x], and column 3 is a wall of 2s. Seeding at 1, 2 fills the zero region
			// left of the wall with 1 and leaves the right side 0.
			byte[,] frame = new byte[4, 6];
			for (int y = 0; y < 4; y++)
				frame[y, 3] = 2;

			Matrix.GetAllNeighbors(frame, 1, 2);

			for (int y = 0; y < 4; y++)
			{
				Assert.Equal(new byte[] { 1, 1, 1, 2, 0, 0 }, Enumerable.Range(0, 6).Select(x => frame[y, x]));
			}
		}

		private static int[][] Trace(byte[,] frame)
		{
			int[] xs = null, ys = null;
			// Traces the outline of the pixels equal to 1 and returns it through the ref arrays,
			// with the start repeated at the end.
			Matrix.EdgeTracer(frame, 1, ref xs, ref ys);
			return new[] { xs, ys };
		}

		[Fact]
		public void EdgeTracerStopsBackAtTheStart()
		{
			byte[,] block = new byte[6, 6];
			block[2, 2] = block[3, 2] = block[2, 3] = block[3, 3] = 1;
			int[][] trace = Trace(block);
			Assert.Equal(new[] { 2, 2, 3, 3, 2 }, trace[0]);
			Assert.Equal(new[] { 2, 3, 3, 2, 2 }, trace[1]);

			// A 5x5 block has 16 border pixels. The trace has 17 points, 16 distinct, all on the
			// border.
			byte[,] big = new byte[9, 9];
			for (int x = 2; x < 7; x++)
				for (int y = 2; y < 7; y++)
					big[x, y] = 1;
			trace = Trace(big);
			Assert.Equal(17, trace[0].Length);
			Assert.Equal(16, trace[0].Zip(trace[1], (x, y) => x * 100 + y).Distinct().Count());
			Assert.True(trace[0].Zip(trace[1], (x, y) => x == 2 || x == 6 || y == 2 || y == 6).All(b => b));

			byte[,] l = new byte[6, 6];
			l[1, 1] = l[1, 2] = l[1, 3] = l[2, 3] = l[3, 3] = 1;
			trace = Trace(l);
			// For an L, the trace walks out along the arm, comes back over the same pixels and
			// ends at the start.
			Assert.Equal(new[] { 1, 1, 1, 2, 3, 2, 1, 1 }, trace[0]);
			Assert.Equal(new[] { 1, 2, 3, 3, 3, 3, 2, 1 }, trace[1]);
		}

		[Fact]
		public void CombineAndSplitIndices()
		{
			// x + y*512 with x clamped to 511 and negatives to 0: (600, 3) gives 511 + 1536 =
			// 2047, and (-4, -1) gives 0. GetXVal2D and GetYVal2D split 2047 back into 511 and 3.
			Assert.Equal(2047, Matrix.Combine2D(600, 3, 512, 512));
			Assert.Equal(0, Matrix.Combine2D(-4, -1, 512, 512));
			Assert.Equal(511, Matrix.GetXVal2D(2047, 512));
			Assert.Equal(3, Matrix.GetYVal2D(2047, 512));
		}

		[Fact]
		public void Matrix4x4TransformsAndOrientations()
		{
			// A new matrix is the identity and counts as axial. (1,0,0) scales to (2,0,0), rotates
			// to (0,2,0) and translates to (1,4,3), so scale applies first and translation last.
			Matrix4x4 m = new Matrix4x4();
			Assert.True(m.IsAxial());
			m.Translate(1, 2, 3);
			m.RotateZ(90);
			m.Scale(2, 1, 1);
			double[] p = m.GetPoint(1, 0, 0);
			Assert.Equal(new[] { 1.0, 4.0, 3.0 }, p.Select(v => System.Math.Round(v, 9)));
			Assert.False(m.IsAxial());

			Matrix4x4 coronal = new Matrix4x4();
			coronal.RotateX(90);
			// Rotating X by 90 makes the matrix coronal. A further Y rotation of 270 makes it
			// sagittal and sends (1,0,0) to (0,-1,0).
			Assert.True(coronal.IsCoronal());
			Assert.False(coronal.IsSagittal());
			coronal.RotateY(270);
			Assert.True(coronal.IsSagittal());
			Assert.Equal(new[] { 0.0, -1.0, 0.0 }, coronal.GetPoint(1, 0, 0).Select(v => System.Math.Round(v, 9)));
		}

		[Fact]
		public void ImageListReadsSetsSeparatedByHash()
		{
			// With no imageToLoad.txt the result is null. A line starting with "#" ends a set and
			// blank lines are dropped.
			Assert.Null(Read.ImageList());
			File.WriteAllLines("imageToLoad.txt", new[] { "a1", "a2", "# next", "", "b1" });
			string[][] sets = Read.ImageList();
			Assert.Equal(new[] { new[] { "a1", "a2" }, new[] { "b1" } }, sets);
		}

		[Fact]
		public void ArrayHelpers()
		{
			// A null array counts as empty, and removing the only element gives null.
			Assert.Equal(new[] { 5 }, Utility.Array.AppendToArray((int[])null, 5));
			Assert.Null(Utility.Array.RemoveFromArray(new[] { "a" }, 0));
			Assert.Equal(new[] { "a", "c" }, Utility.Array.RemoveFromArray(new[] { "a", "b", "c" }, 1));
			Assert.Equal(new[] { 1, 9, 2 }, Utility.Array.Insert(new[] { 1, 2 }, 1, 9));
			// GetSortIndex keeps equal keys in input order: the two 5s come out as 0 then 2.
			// Indgen(5) is 0 to 4, which totals 10.
			Assert.Equal(new[] { 1, 3, 0, 2 }, Utility.Array.GetSortIndex(new[] { 5, 1, 5, 2 }));
			Assert.Equal(new[] { "b", "a" }, Utility.Array.Sort(new[] { "a", "b" }, new[] { 1, 0 }));
			Assert.Equal(10, Utility.Array.Total(Utility.Array.Indgen(5)));
		}
	}
}

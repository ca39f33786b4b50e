/*
 * Provides 2D mask helpers over byte frames, a 4x4 transform matrix and a reader for grouped
 * image-path lists. Matrix converts between (x,y) and row-major indices, turns an ordered outline
 * into a filled mask by drawing its segments and seeding a native region grow, and follows the
 * outer boundary of a labelled region with an eight-direction chain trace. Its frames are indexed
 * [x,y] for tracing and for the filled mask it returns, but [y,x] or [slice,y,x] when handed to
 * the native routines. Matrix4x4 builds up rotations, translations and scales by post-multiplying,
 * so the transform added last acts first on a point. ImageList groups the lines of a text file
 * into sets split at '#' lines.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DORLELIO.CT.WELRADOR.Utility
{
	/// <summary>
	/// Used for Matrix operations
	/// </summary>
	public class Matrix
	{
		/// <summary>
		/// Entry points in a native library; the two-dimensional frames are passed as [y,x] and the
		/// three-dimensional one as [slice,y,x], matching the sizes the callers hand over.
		/// </summary>
		[DllImport("testDLL.dll", EntryPoint = "PolyFill2D")]
		static extern int PolyFill2D(Byte[,] frame, byte val, int x, int y, int xsize, int ysize);
		[DllImport("testDLL.dll", EntryPoint = "RG")]
		static extern void RG(Byte[,,] frame, Int32[] xbuffer, Int32[] ybuffer, Int32 xseed, Int32 yseed, Int32 xsize, Int32 ysize);
		/// <summary>
		/// Overload mapping the same RG entry point onto a flat frame array.
		/// </summary>
		[DllImport("testDLL.dll", EntryPoint = "RG")]
		static extern void RG(Byte[] frame, Int32[] xbuffer, Int32[] ybuffer, Int32 xseed, Int32 yseed, Int32 xsize, Int32 ysize);
		[DllImport("testDLL.dll", EntryPoint = "GetAllNeighbors")]
		static extern Byte GetAllNeighbors(Byte[,] frame, Int32[] xbuffer, Int32[] ybuffer, Int32 xseed, Int32 yseed, Int32 xsize, Int32 ysize);
		[DllImport("testDLL.dll", EntryPoint = "TestNeighbors")]
		static extern Byte TestNeighbors(Byte[,] frame, Int32 xseed, Int32 yseed, Int32 xsize, Int32 ysize);		

		/// <summary>
		/// Clamps x into 0..xsize-1 and y into 0..ysize-1, then returns the row-major index
		/// y*xsize+x; e.g. x=12, y=3 on a 10x5 frame clamps x to 9 and gives 39.
		/// </summary>
		public static int Combine2D(int x, int y, int xsize, int ysize)
		{
			if(x<0) { x=0; }
			if(x>xsize-1) { x=xsize-1; }
			if(y<0) { y=0; }
			if(y>ysize-1) { y=ysize-1; }
			return( y*xsize+x );
		}

		/// <summary>
		/// Inverse of Combine2D for an in-range index: 39 with xsize 10 gives column 9 here and row
		/// 3 from GetYVal2D.
		/// </summary>
		public static int GetXVal2D(int val, int xsize)
		{
			return(val%xsize);
		}
		public static int GetYVal2D(int val, int xsize)
		{
			return(val/xsize);
		}

		/// <summary>
		/// Reads dimension 0 as the row count and dimension 1 as the column count, so the frame
		/// must be indexed [y,x]; the native routine gets coordinate buffers as large as the frame,
		/// and the same array instance that was passed in is returned.
		/// </summary>
		public static Byte[,] GetAllNeighbors(Byte[,] maskFrame, int xseed, int yseed)
		{
			int ysize 									= maskFrame.GetUpperBound(0)+1;
			int xsize 									= maskFrame.GetUpperBound(1)+1;
			Int32[] xbuffer								= new Int32[maskFrame.Length];
			Int32[] ybuffer								= new Int32[maskFrame.Length];
			GetAllNeighbors(maskFrame,xbuffer,ybuffer,xseed,yseed,xsize,ysize);
			return(maskFrame); 
		} 

		/// <summary>
		/// Turns an ordered outline into a filled mask: joins consecutive points with rasterised
		/// segments, marks them in a single-slice frame, seeds a native region grow just inside the
		/// outline on a middle row, and transposes the result into an [x,y] array. Returns null for
		/// null input, fewer than 10 points, or when no seed is found on that row.
		/// </summary>
		public static Byte[,] PollyFill2D(Int32[] xvals, Int32[] yvals, int xsize, int ysize)
		{
			if(xvals == null) { return(null); }
			if(yvals == null) { return(null); }
			if(xvals.Length < 10) { return (null); }
			// Laid out [slice,y,x] for the native region grow; every point must lie inside xsize
			// by ysize or the marking loop throws.
			Byte[,,] mask						= new Byte[1,ysize,xsize];
			Int32 NumPnts  						= xvals.Length; 
			Int32[] xVals 						= (Int32[])xvals.Clone();
			Int32[] yVals 						= (Int32[])yvals.Clone();
			// Only consecutive pairs are joined; no segment is added from the last point back to
			// the first.
			for( int i1=0; i1 < NumPnts-1; i1++ )
			{
				int i2 							= i1+1;
				if( xvals[ i2 ]==xvals[ i1 ] && yvals[ i2 ]==yvals[ i1 ] ) { continue; }
				// If within 1 pixel, it is redundant
				if( xvals[i2]+1==xvals[i1] || xvals[i2]-1==xvals[i1] || xvals[i2]==xvals[i1] )
				{
					if( yvals[i2]+1==yvals[i1] || yvals[i2]-1==yvals[i1] || yvals[i2]==yvals[i1] )
					{
						// The two ends already touch, so only the start point is appended and no
						// segment is drawn.
						xVals 					= Array.AppendToArray(xVals,xvals[ i1 ]);
						yVals 					= Array.AppendToArray(yVals,yvals[ i1 ]);
						continue;
					}
				}
				#region draw line
				// A vertical segment divides by zero in double arithmetic, giving an infinite
				// slope rather than an exception; Atan then yields plus or minus pi/2, so the
				// points step only in y.
				double slope 					= (((double)yvals[ i2 ])-((double)yvals[ i1 ]))/(((double)xvals[ i2 ])-((double)xvals[ i1 ]));
				// Rounded length plus one, so each end gets a point.
				int pntsNeeded 					= (int)(Utility.Math.Distance(xvals[ i1 ],yvals[ i1 ],xvals[ i2 ],yvals[ i2 ])+0.5)+1;
				// Atan returns an angle within -pi/2..pi/2, so the direction from i1 to i2 does
				// not matter: the offsets are symmetric about the midpoint.
				double angle 					= System.Math.Atan(1.0*slope);
				// Centres the offsets on zero: 11 points give -5..5 and 6 points give -2.5..2.5, so
				// the first and last points fall on the segment's ends.
				double[] x 		   				= new double[pntsNeeded];
				for(int i=0; i<x.Length; i++) { x[i] 	= i-(pntsNeeded-1)/2.0; }
				// Points are laid out about the midpoint; for ends (0,0) and (4,3) the slope is
				// 0.75, six points are needed, and offsets -2.5 and 2.5 land on (0,0) and (4,3)
				// after rounding.
				double X1 						= (xvals[ i1 ] + xvals[ i2 ])/2.0;
				double Y1 						= (yvals[ i1 ] + yvals[ i2 ])/2.0;
				for( int j=0;j<pntsNeeded;j++ )
				{	
					// Adding 0.5 before the int cast rounds to nearest only for non-negative
					// values, since the cast truncates toward zero.
					xVals 						= Array.AppendToArray(xVals,(int)(x[j]*System.Math.Cos(angle)+X1+0.5));
					yVals 						= Array.AppendToArray(yVals,(int)(x[j]*System.Math.Sin(angle)+Y1+0.5));
				}
				#endregion
			}
			// Save into mask
			if(xVals == null) { xVals = xvals; yVals = yvals; }
			for(int i=0; i<xVals.Length; i++) { mask[0,yVals[i],xVals[i]] 	= 1; }
			// The seed row comes from the original y values only (their total over their count),
			// not from the added segment points.
			int startY						= Array.Total(yvals)/yvals.Length;
			int startX						= -1;
			// Seeds just right of the first marked pixel whose neighbour two columns on is
			// unmarked, so a boundary up to two pixels thick is stepped over: 0 1 1 0 seeds at the
			// final 0. The bound keeps i+2 within the row.
			for(int i=0; i<(xsize-2); i++)
			{
				bool x1 					= false;
				bool x2 					= false;
				if(mask[0,startY,i]==1) { x1 = true; }
				if(mask[0,startY,i+2]==0) { x2 = true; }
				if( x1 && x2 ) 
				{
					startX					= i+2;
					break;
				}
			}
			if(startX == -1) { return(null); }
			// Scratch buffers are sized to the whole mask; the filled region is read back from
			// mask after the call.
			Int32[] xbuffer					= new Int32[mask.Length];
			Int32[] ybuffer					= new Int32[mask.Length];

			#region Call Region Grow
			RG(mask,xbuffer,ybuffer,startX,startY,xsize,ysize);
			#endregion

			// return value
			Byte[,] rval					= new Byte[xsize,ysize];
			for(int y=0; y<ysize;y++)
			{
				for(int x=0; x<xsize; x++)
				{ rval[x,y]					= mask[0,y,x]; }
			}
			return(rval);
		}
		/// <summary>
		/// Wraps a direction into 0..7: Dir_inc(0,-2) gives 6 and Dir_inc(7,2) gives 1; a single +8
		/// suffices because callers step by at most 2.
		/// </summary>
		private static int Dir_inc( int s_dir, int inc )
		{
			int dir = s_dir + inc;
			if ( dir < 0 ) dir += 8;
			return ( dir%8 );
		}
		/// <summary>
		/// Looks one step from (x,y) in direction dir on an [x,y] frame, writing that step into
		/// nx,ny even when it fails, and returns true only if the pixel is inside the frame and
		/// equals traceValue.
		/// </summary>
		private static bool Neighbor( int dir, int x, int y, ref int nx, ref int ny, byte[,] frame, byte traceValue)
		{
			int xsize = frame.GetUpperBound(0)+1;
			int ysize = frame.GetUpperBound(1)+1;
			// Direction 0 steps +x and each increment turns 45 degrees toward -y, so 2 is -y, 4 is
			// -x and 6 is +y.
			int[,] dirs = {
					{1, 0},
					{1, -1},
					{0, -1},
					{-1, -1},
					{-1, 0},
					{-1, 1},
					{0, 1},
					{1, 1}};
			nx = x + dirs[dir,0];
			ny = y + dirs[dir,1];
			if(nx > -1 && nx < xsize && ny > -1 && ny < ysize && frame[nx,ny] == traceValue ) { return(true); }
			return(false);
		}
		/// <summary>
		/// Follows the outer boundary of the first traceValue region and returns its points in
		/// xbuffer and ybuffer, which are rebuilt from null whatever the caller passed. On
		/// returning to the start, the start is appended again, so a closed contour begins and ends
		/// with the same point.
		/// </summary>
		public static void EdgeTracer(Byte[,] frame, Byte traceValue, ref Int32[] xbuffer, ref Int32[] ybuffer)
		{
			int xsize = frame.GetUpperBound(0)+1;
			int ysize = frame.GetUpperBound(1)+1;
	
			int x0 				= 0;
			int y0 				= 0;
			int x 				= 0;
			int y 				= 0;
			int nx 				= 0;
			int ny 				= 0; 
			int dir 			= 6;
			bool finished 		= false;
			xbuffer				= null;
			ybuffer				= null;
			/* Fist find the starting points */
			/* Assume that the image is padded by at least one pixel around each edge */
			/* Thus starting x >=1 and y >= 1 */
	
			for( int i=0;i<ysize;i++ )
			{
				for( int j=0;j<xsize;j++ )
				{
					if( frame[j,i] == traceValue )
					{
						x = x0 = j;
						y = y0 = i;
						finished = true;
						break;
					}
				}
				if( finished ) { break; }
			}
			xbuffer							= Array.AppendToArray(xbuffer,x);
			ybuffer							= Array.AppendToArray(ybuffer,y);


			/* Uses Duda's Freeman Chain with some modification */
			/* Limitation of using this chain code is that child components are not picked up */
			/* i.e. the tracing follows the outside rim of the picture */
			/* Therefore if scilera is segmened, the size will be the size of the eye and not of the rim of the sclera only */

			do /* Use background pixels to help us search */
			{
				// The search tries the left-turn neighbour, then straight ahead, then the right
				// turn. If none of these matches, it rotates by 2 and retries, up to 3 times per
				// outer pass. It stops as soon as the trace is back at the start.
				for( int k=0;k<3;k++ )
				{
					// Each Neighbor call overwrites nx,ny, so the chain must stop at the first
					// match for the move below to go to that pixel; a match on this first test
					// also turns the heading back by 2.
					if ( Neighbor(Dir_inc(dir,-1),x,y,ref nx,ref ny,frame,traceValue) ) { dir = Dir_inc(dir,-2); }
					else if ( Neighbor(dir,x,y,ref nx,ref ny,frame,traceValue ) ) {Console.WriteLine("Do nothing"); }
					else if ( Neighbor(Dir_inc(dir,1),x,y,ref nx,ref ny,frame,traceValue) ) { Console.WriteLine("Do nothing"); }
					else 
					{
						// No candidate matched: turn by 2 and retry without moving or recording.
						dir = Dir_inc(dir,2);
						continue;
					}
					x = nx;
					y = ny;
					xbuffer							= Array.AppendToArray(xbuffer,x);
					ybuffer							= Array.AppendToArray(ybuffer,y);
					// Stops as soon as the start is reached, and the while test then ends the
					// trace. A lone pixel, or no match at all, leaves only the start point,
					// because the three rotations find nothing and the position never changes.
					if ( x == x0 && y == y0 ) { break; }
	 			}
			} while (x != x0 || y != y0 );
		}
		public void Help()
		{
		}

		/// <summary>
		/// Prints fixed attribution lines to the console.
		/// </summary>
		public void About()
		{
			Console.WriteLine("Author: Alex Morgan");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Example Imaging Group");
		}

	}

	/// <summary>
	/// 4x4 transform stored row-major, with the translation in elements 3, 7 and 11, applied by
	/// GetPoint to points as column vectors.
	/// </summary>
	public class Matrix4x4
	{
		/// <summary>
		/// Holds zeros until a constructor fills it; the default constructor sets the identity.
		/// </summary>
		double[] matrix = new Double[16];

		/// <summary>
		/// Raw row-major access; an index outside 0..15 throws from the array.
		/// </summary>
		public double this[int index] 
		{
			get { return(matrix[index]); }
			set { matrix[index] 	= value; }
		}

		/// <summary>
		/// Returns a copy, so changes to the result do not affect this matrix.
		/// </summary>
		public double[] Matrix 
		{
			get { return((double[])matrix.Clone()); }
		}

		// DEFAULT CONSTRUCTOR
		public Matrix4x4()
		{ SetToIdentity(); }
		// ARRAY CONSTRUCTOR
		public Matrix4x4(double[] values)
		{
			// Copies the first 16 values, so a shorter array throws and later changes to values
			// are not seen here.
			for(int i=0; i<16; i++) { matrix[i] = values[i]; }
		}
		// Clone
		public Matrix4x4 Clone()
		{
			// Deep copy built through the array constructor.
			double[] Values	= new double[16];
			for(int i=0; i<16; i++) { Values[i] 	= matrix[i]; }
			return(new Matrix4x4(Values));
		}

		/* GENERAL OPERATIONS */
		public void SetToIdentity()
		{
			matrix[0] 	= 1.0;
			matrix[1] 	= 0.0;
			matrix[2] 	= 0.0;
			matrix[3] 	= 0.0;

			matrix[4] 	= 0.0;
			matrix[5] 	= 1.0;
			matrix[6] 	= 0.0;
			matrix[7] 	= 0.0;

			matrix[8] 	= 0.0;
			matrix[9] 	= 0.0;
			matrix[10] 	= 1.0;
			matrix[11] 	= 0.0;

			matrix[12] 	= 0.0;
			matrix[13] 	= 0.0;
			matrix[14] 	= 0.0;
			matrix[15] 	= 1.0;
		}
		/// <summary>
		/// Post-multiplies a rotation about x by whole degrees, with rows (1,0,0), (0,cos,-sin),
		/// (0,sin,cos).
		/// </summary>
		public void RotateX(int degree)
		{
			double[] Values	= new double[16];
			Values[0] 	= 1.0;
			Values[1] 	= 0.0;
			Values[2] 	= 0.0;
			Values[3] 	= 0.0;

			Values[4] 	= 0.0;
			Values[5] 	= System.Math.Cos(Utility.Math.DegreeToRadian(degree));
			Values[6] 	= -1.0*System.Math.Sin(Utility.Math.DegreeToRadian(degree));
			Values[7] 	= 0.0;

			Values[8] 	= 0.0;
			Values[9] 	= System.Math.Sin(Utility.Math.DegreeToRadian(degree));
			Values[10] 	= System.Math.Cos(Utility.Math.DegreeToRadian(degree));
			Values[11] 	= 0.0;

			Values[12] 	= 0.0;
			Values[13] 	= 0.0;
			Values[14] 	= 0.0;
			Values[15] 	= 1.0;
			Multiply(Values);
		}
		/// <summary>
		/// Rotation about y by whole degrees, post-multiplied like RotateX.
		/// </summary>
		public void RotateY(int degree)
		{
			double[] Values	= new double[16];
			Values[0] 	= System.Math.Cos(Utility.Math.DegreeToRadian(degree));
			Values[1] 	= 0.0;
			Values[2] 	= System.Math.Sin(Utility.Math.DegreeToRadian(degree));
			Values[3] 	= 0.0;

			Values[4] 	= 0.0;
			Values[5] 	= 1.0;
			Values[6] 	= 0.0;
			Values[7] 	= 0.0;

			Values[8] 	= -1.0*System.Math.Sin(Utility.Math.DegreeToRadian(degree));
			Values[9] 	= 0.0;
			Values[10] 	= System.Math.Cos(Utility.Math.DegreeToRadian(degree));
			Values[11] 	= 0.0;

			Values[12] 	= 0.0;
			Values[13] 	= 0.0;
			Values[14] 	= 0.0;
			Values[15] 	= 1.0;
			Multiply(Values);
		}
		public void RotateZ(int degree)
		{
			double[] Values	= new double[16];
			Values[0] 	= System.Math.Cos(Utility.Math.DegreeToRadian(degree));
			Values[1] 	= -1.0*System.Math.Sin(Utility.Math.DegreeToRadian(degree));
			Values[2] 	= 0.0;
			Values[3] 	= 0.0;

			Values[4] 	= System.Math.Sin(Utility.Math.DegreeToRadian(degree));
			Values[5] 	= System.Math.Cos(Utility.Math.DegreeToRadian(degree));
			Values[6] 	= 0.0;
			Values[7] 	= 0.0;

			Values[8] 	= 0.0;
			Values[9] 	= 0.0;
			Values[10] 	= 1.0;
			Values[11] 	= 0.0;

			Values[12] 	= 0.0;
			Values[13] 	= 0.0;
			Values[14] 	= 0.0;
			Values[15] 	= 1.0;
			Multiply(Values);
		}
		/// <summary>
		/// Post-multiplied, so the translation acts after any transform added later; e.g.
		/// Translate(5,0,0) then Scale(2,2,2) maps (1,0,0) to (7,0,0).
		/// </summary>
		public void Translate(double x, double y, double z)
		{
			double[] Values	= new double[16];
			Values[0] 	= 1.0;
			Values[1] 	= 0.0;
			Values[2] 	= 0.0;
			Values[3] 	= x;

			Values[4] 	= 0.0;
			Values[5] 	= 1.0;
			Values[6] 	= 0.0;
			Values[7] 	= y;

			Values[8] 	= 0.0;
			Values[9] 	= 0.0;
			Values[10] 	= 1.0;
			Values[11] 	= z;

			Values[12] 	= 0.0;
			Values[13] 	= 0.0;
			Values[14] 	= 0.0;
			Values[15] 	= 1.0;
			Multiply(Values);
		}
		public void Scale(double sx, double sy, double sz)
		{
			double[] Values	= new double[16];
			Values[0] 	= sx;
			Values[1] 	= 0.0;
			Values[2] 	= 0.0;
			Values[3] 	= 0.0;

			Values[4] 	= 0.0;
			Values[5] 	= sy;
			Values[6] 	= 0.0;
			Values[7] 	= 0.0;

			Values[8] 	= 0.0;
			Values[9] 	= 0.0;
			Values[10] 	= sz;
			Values[11] 	= 0.0;

			Values[12] 	= 0.0;
			Values[13] 	= 0.0;
			Values[14] 	= 0.0;
			Values[15] 	= 1.0;
			Multiply(Values);
		}
		/// <summary>
		/// Applies the top three rows to (x,y,z,1) and returns x, y, z; the bottom row is ignored,
		/// so there is no perspective divide.
		/// </summary>
		public double[] GetPoint(double x, double y, double z)
		{
			double[] Values	= new double[3];
			Values[0] 	= matrix[0]*x+matrix[1]*y+matrix[2]*z+matrix[3];
			Values[1] 	= matrix[4]*x+matrix[5]*y+matrix[6]*z+matrix[7];
			Values[2] 	= matrix[8]*x+matrix[9]*y+matrix[10]*z+matrix[11];
			return(Values);
		}
		
		/// <summary>
		/// Replaces this matrix with this times b; the copy A is needed because entries are
		/// overwritten while later ones still read the old values.
		/// </summary>
		private void Multiply(double[] b)
		{
			double[] A 	= (double[])matrix.Clone();
			matrix[0] 	= A[0]*b[0]+A[1]*b[4]+A[2]*b[8]+A[3]*b[12];
			matrix[1] 	= A[0]*b[1]+A[1]*b[5]+A[2]*b[9]+A[3]*b[13];
			matrix[2] 	= A[0]*b[2]+A[1]*b[6]+A[2]*b[10]+A[3]*b[14];
			matrix[3] 	= A[0]*b[3]+A[1]*b[7]+A[2]*b[11]+A[3]*b[15];

			matrix[4] 	= A[4]*b[0]+A[5]*b[4]+A[6]*b[8]+A[7]*b[12];
			matrix[5] 	= A[4]*b[1]+A[5]*b[5]+A[6]*b[9]+A[7]*b[13];
			matrix[6] 	= A[4]*b[2]+A[5]*b[6]+A[6]*b[10]+A[7]*b[14];
			matrix[7] 	= A[4]*b[3]+A[5]*b[7]+A[6]*b[11]+A[7]*b[15];

			matrix[8] 	= A[8]*b[0]+A[9]*b[4]+A[10]*b[8]+A[11]*b[12];
			matrix[9] 	= A[8]*b[1]+A[9]*b[5]+A[10]*b[9]+A[11]*b[13];
			matrix[10] 	= A[8]*b[2]+A[9]*b[6]+A[10]*b[10]+A[11]*b[14];
			matrix[11] 	= A[8]*b[3]+A[9]*b[7]+A[10]*b[11]+A[11]*b[15];

			matrix[12] 	= A[12]*b[0]+A[13]*b[4]+A[14]*b[8]+A[15]*b[12];
			matrix[13] 	= A[12]*b[1]+A[13]*b[5]+A[14]*b[9]+A[15]*b[13];
			matrix[14] 	= A[12]*b[2]+A[13]*b[6]+A[14]*b[10]+A[15]*b[14];
			matrix[15] 	= A[12]*b[3]+A[13]*b[7]+A[14]*b[11]+A[15]*b[15];

		}
		/// <summary>
		/// Exact comparison of all 16 doubles, so a matrix matches a reference only if its entries
		/// are bit-identical.
		/// </summary>
		private bool SameAs(Matrix4x4 other)
		{
			for(int i=0; i<16; i++) { if(matrix[i] != other.matrix[i]) { return(false); } }
			return(true);
		}
		public bool IsAxial()
		{
			Matrix4x4 Test	= new Matrix4x4();
			if(SameAs(Test)) { return(true); }
			return(false);
		}
		/// <summary>
		/// Since the comparison is exact, only a matrix reached through the same call sequence,
		/// identity then RotateX(90), can be relied on to match.
		/// </summary>
		public bool IsCoronal()
		{
			Matrix4x4 Test	= new Matrix4x4();
			Test.RotateX(90);
			if(SameAs(Test)) { return(true); }
			return(false);
		}
		/// <summary>
		/// Reference is identity, then RotateX(90), then RotateY(270), in that order.
		/// </summary>
		public bool IsSagittal()
		{
			Matrix4x4 Test	= new Matrix4x4();
			Test.RotateX(90);
			Test.RotateY(270);
			if(SameAs(Test)) { return(true); }
			return(false);
		}
		/// <summary>
		/// Prints the four rows tab-separated between header and footer lines.
		/// </summary>
		public void Help()
		{
			Console.WriteLine("Help: Morgan.Utility.Matrix4x4");
			Console.WriteLine(""+matrix[0]+"\t"+matrix[1]+"\t"+matrix[2]+"\t"+matrix[3]);
			Console.WriteLine(""+matrix[4]+"\t"+matrix[5]+"\t"+matrix[6]+"\t"+matrix[7]);
			Console.WriteLine(""+matrix[8]+"\t"+matrix[9]+"\t"+matrix[10]+"\t"+matrix[11]);
			Console.WriteLine(""+matrix[12]+"\t"+matrix[13]+"\t"+matrix[14]+"\t"+matrix[15]);
			Console.WriteLine("End Help");
		}

		public void About()
		{
			Console.WriteLine("Author: Alex Morgan");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Example Imaging Group");
		}
	}

	public class Read
	{
		/// <summary>
		/// ImageList returns a two dimensional array of image lists
		/// </summary>
		public static string[][] ImageList()
		{
			// Stays null when no set is stored; a set is stored only when it has at least one
			// line, so two '#' lines in a row add nothing, and lines before the first '#' form a
			// set of their own.
			string[][] imageSets 	= null;
			string[] imageLists	 	= null;
			// Resolved against the current working directory; if the file is missing, null is
			// returned.
			System.IO.FileInfo file = new System.IO.FileInfo("imageToLoad.txt");
			if(file.Exists)
			{
				System.IO.StreamReader sr = file.OpenText();
				string data="";
				while((data=sr.ReadLine()) != null)
				{
					char[] a	= data.ToCharArray();
					if(a.Length == 0) { continue; }
					// A '#' line closes the current set and the rest of its text is ignored; any
					// other non-empty line joins the current set. For lines #, a, b, #, c the
					// result is {{a,b},{c}}.
					if(a[0] == '#') // New Image Set
					{
						// Store in Global String[][]
						if(imageLists != null)
						{
							imageSets = Array.AppendToArray(imageSets, imageLists);
						}
						imageLists = null;
					}
					else
					{
						imageLists = Array.AppendToArray(imageLists,data);
					}
				}
				// Stores the last set, which has no following '#' line to close it.
				if(imageLists != null)
					imageSets 		= Array.AppendToArray(imageSets, imageLists);
				imageLists = null;
				sr.Close();

			}
			return(imageSets);
		}
		public void Help()
		{
		}

		public void About()
		{
			Console.WriteLine("Author: Alex Morgan");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Example Imaging Group");
		}
	}
}

/*
 * Holds a 16-bit 3D volume indexed [z, y, x] together with per-axis spacing values called delta
 * and increment. Every constructor routes through a ChangeData overload, which stores the array,
 * reads the three sizes from its bounds and sets the spacing. Clone makes a deep copy of the
 * samples.
 */
using System;

namespace DORLELIO.CT.WELRADOR.DataDefinition
{
	public class DataRoot
	{
		protected ushort[,,] _data;
		// must be UInt16, 
		// because we should be compatible with GRAY_16
		public ushort[,,] Data
		{
			get	{return _data;}
		}
		/// <summary>
		/// Sizes start at -1, but every constructor overwrites them from the array.
		/// </summary>
		protected int
			_xSize = -1,
			_ySize = -1,
			_zSize = -1;
		public int XSize
		{
			get	{return _xSize;}
		}
		public int YSize
		{
			get	{return _ySize;}
		}
		public int ZSize
		{
			get	{return _zSize;}
		}
		protected double
			_deltaX = 1.0,
			_deltaY = 1.0,
			_deltaZ = 1.0;
		public double DeltaX
		{
			get { return _deltaX; }
		}
		public double DeltaY
		{
			get { return _deltaY; }
		}		
		public double DeltaZ
		{
			get { return _deltaZ; }
		}			
		protected double
			_incrementX = 1.0,
			_incrementY = 1.0,
			_incrementZ = 1.0;
		public double IncrementX
		{
			get { return _incrementX; }
		}
		public double IncrementY
		{
			get { return _incrementY; }
		}		
		public double IncrementZ
		{
			get { return _incrementZ; }
		}		

		public DataRoot(ushort[,,] data)
		{
			ChangeData(data);
		}

		public DataRoot(ushort[,,] data,
			            double deltaX,
					    double deltaY,
					    double deltaZ)
		{
			ChangeData(data,
					   deltaX,
					   deltaY,
					   deltaZ);
		}
		
		public DataRoot(ushort[,,] data, 
			            double deltaX,
						double deltaY,
						double deltaZ,
					    double incrementX,
						double incrementY,
						double incrementZ)
		{
			ChangeData(data,
					   deltaX,
					   deltaY,
					   deltaZ,
					   incrementX,
					   incrementY,
					   incrementZ);
		}		

		public void ChangeData(ushort[,,] data)
		{
			_data = data;
			// Dimension 2 is x, 1 is y and 0 is z: for new ushort[10,256,512] this gives XSize
			// 512, YSize 256, ZSize 10. A null array throws NullReferenceException here, after
			// _data has already been replaced.
			_xSize = data.GetUpperBound(2) + 1;
			_ySize = data.GetUpperBound(1) + 1;
			_zSize = data.GetUpperBound(0) + 1;
			// This overload resets all six spacing values to 1.0, so spacing from earlier calls
			// does not carry over.
			_deltaX = 1.0;
			_deltaY = 1.0;
			_deltaZ = 1.0;
			_incrementX = 1.0;
			_incrementY = 1.0;
			_incrementZ = 1.0;
		}
		public void ChangeData(ushort[,,] data,
							   double deltaX,
							   double deltaY,
							   double deltaZ)
		{
			_data = data;
			_xSize = data.GetUpperBound(2) + 1;
			_ySize = data.GetUpperBound(1) + 1;
			_zSize = data.GetUpperBound(0) + 1;
			// With only deltas given, each increment is set equal to its delta.
			_incrementX = _deltaX = deltaX;
			_incrementY = _deltaY = deltaY;
			_incrementZ = _deltaZ = deltaZ;
		}

		public void ChangeData(ushort[,,] data,
							   double deltaX,
							   double deltaY,
							   double deltaZ,
							   double incrementX,
							   double incrementY,
			                   double incrementZ)
		{
			_data = data;
			_xSize = data.GetUpperBound(2) + 1;
			_ySize = data.GetUpperBound(1) + 1;
			_zSize = data.GetUpperBound(0) + 1;
			_deltaX = deltaX;
			_deltaY = deltaY;
			_deltaZ = deltaZ;
			_incrementX = incrementX;
			_incrementY = incrementY;
			_incrementZ = incrementZ;
		}

		public DataRoot Clone()
		{
			// Copies element by element into a new array of the same shape, so the clone shares no
			// samples with this instance; the spacing passes through the seven-argument
			// constructor.
			ushort[,,] newData = new ushort[_zSize,_ySize,_xSize];
			for (int iz=0; iz<_zSize; iz++)
				for (int iy=0; iy<_ySize; iy++)
					for (int ix=0; ix<_xSize; ix++)
						newData[iz,iy,ix] = _data[iz,iy,ix];
			return new DataRoot(newData,
				_deltaX, _deltaY, _deltaZ, _incrementX, _incrementY, _incrementZ);
		}

		/// <summary>
		/// Writes the object, the array type and every size and spacing value to the console
		/// between marker lines.
		/// </summary>
		public void Help()
		{
			Console.WriteLine("####################################################");
			Console.WriteLine(this.ToString());
			Console.WriteLine("Data = " + _data.ToString());
			Console.WriteLine("XSize = " + _xSize.ToString());
			Console.WriteLine("YSize = " + _ySize.ToString());
			Console.WriteLine("ZSize = " + _zSize.ToString());
			Console.WriteLine("DeltaX = " + _deltaX.ToString());
			Console.WriteLine("DeltaY = " + _deltaY.ToString());
			Console.WriteLine("DeltaZ = " + _deltaZ.ToString());
			Console.WriteLine("IncrementX = " + _incrementX.ToString());
			Console.WriteLine("IncrementY = " + _incrementY.ToString());
			Console.WriteLine("IncrementZ = " + _incrementZ.ToString());
			Console.WriteLine("####################################################");
		}

	}
}

/*
 * Turns a three-dimensional byte mask, indexed [z, y, x], into 16-bit grayscale two-dimensional
 * slices for an image source consumer. A mode picks the plane (0 fixes z, 1 fixes y, 2 fixes x)
 * and a frame picks the slice. Refresh copies that slice into _image, and ImageSize reports its
 * width and height for the same mode. Lock pins _image and returns its address until Unlock, so
 * Bitmask must be set and a Refresh done first. ValidFrame clamps frame numbers to the extent
 * along the fixed axis.
 */
using System;
using System.Drawing;

namespace DORLELIO.CT.WELRADOR.Definition
{
	/// <summary>
	/// This class adapts a Bitmask (i.e., an RTDB) into an image source that
	/// can be used by the ImageBox control.
	/// </summary>
	public class OverlayImageSource : WELRADOR.Definition.IImageSource
	{
		/// <summary>
		/// The bitmask's extents along x, y and z.
		/// </summary>
		private int _xSize = -1, _ySize = -1, _zSize = -1;
		/// <summary>
		/// Indexed [z, y, x]; the Bitmask setter reads the three extents in that order.
		/// </summary>
		private byte[,,] _bitmask;
        private ushort[] _image;
		// keeps _image in place from Lock to Unlock
		private System.Runtime.InteropServices.GCHandle _pin;
		/// <summary>
		/// Last frame per mode, indexed by mode 0 to 2, reused by the parameterless Refresh.
		/// </summary>
		private int[] _currentFrame = new int[3];
		private DateTime _touched = DateTime.Now;
		private uint[] _lut = new uint[256];
		private int _suppendEvents, _mode;

		public DateTime Touched
		{
			get { return _touched; }
		}

		public byte[,,] Bitmask
		{
			get { return _bitmask; }
			set 
			{   
				_bitmask = value;
				_zSize = _bitmask.GetLength(0);
				_ySize = _bitmask.GetLength(1);
				_xSize = _bitmask.GetLength(2);
                Console.WriteLine(_zSize);
            }
		}

		public OverlayImageSource ()
		{
		}

		protected virtual void DrawAxial (int currentFrame)
		{
			// Row-major with x varying fastest. Each mask byte widens to a ushort, so values 0 to
			// 255 go out unchanged as 16-bit gray. Each Draw allocates a new array.
			this._image = new ushort[_xSize*_ySize];
			int ysize = _ySize;
			int xsize = _xSize;
            for (int y = 0; y < ysize; y++)
                for (int x = 0; x < xsize; x++)
                {
                    this._image[y * xsize + x] = _bitmask[currentFrame, y, x];
                }
        }

		protected virtual void DrawCoronal (int currentFrame)
		{
            // Rows run along z, each xSize wide, taken at y = currentFrame.
            this._image = new ushort[_xSize*_zSize];
			int zsize = _zSize;
			int xsize = _xSize;
			for (int z=0; z<zsize; z++)
				for (int x=0; x<xsize; x++)
                {   
                    this._image[z*xsize+x] = _bitmask[z,currentFrame,x];
                }
        }

		protected virtual void DrawSagittal (int currentFrame)
		{
            // Rows run along z, each ySize wide, taken at x = currentFrame.
            this._image = new ushort[_ySize * _zSize];
			int zsize = _zSize;
			int ysize = _ySize;
			for (int z=0;z<zsize;z++)
				for (int y=0;y<ysize;y++)
                {
                    this._image[z * ysize + y] = _bitmask[z,y,currentFrame];
                }
        }

        #region IImageSource Members

		public bool Valid
		{
			get { return false; }
			set {}
		}

		public uint[] LUT
		{
			get { return this._lut; }
		}

		public PointF Offset
		{
            get { return new System.Drawing.PointF(0, 0); }
            set { }
        }

        public SizeF PixelSize
        {
            get { return new SizeF(1, 1); }
        }

		public float Scale
		{
			get { return 0f; }
			set {}
		}

		public Size ImageSize
		{
			get
            {
                if (this._bitmask == null) return new Size();
                switch (_mode)
                {
                    case 0: return new Size(_xSize, _ySize);
                    case 1: return new Size(_xSize, _zSize);
                    case 2: return new Size(_ySize, _zSize);
                }
                return new Size();
            }
		}
    
		public PixelFormat Format
		{
			get { return PixelFormat.GRAY_16; }
		}

		public void Refresh ()
		{
			switch (this._mode)
			{
				case 0:
					this.DrawAxial(this._currentFrame[this._mode]);
					break;
				case 1:
					this.DrawCoronal(this._currentFrame[this._mode]);
					break;
				case 2:
					this.DrawSagittal(this._currentFrame[this._mode]);
					break;
				default:
					this._image = null;
					break;
			}
		}

		void IImageSource.Refresh (int mode, int currentFrame)
		{
			// Stores mode and frame before drawing, so the parameterless Refresh and
			// ValidFrame(frame) reuse them.
			this._mode = mode;
			this._currentFrame[this._mode] = currentFrame;
			switch (this._mode)
			{
				case 0:
                    this.DrawAxial(currentFrame);
					break;
				case 1:
                    this.DrawCoronal(currentFrame);
                    break;
				case 2:
                    this.DrawSagittal(currentFrame);
                    break;
				default:
					this._image = null;
					break;
			}
		}

		public int ValidFrame (int frame)
		{
			return ValidFrame(this._mode, frame);
		}

		/// <summary>
		/// Clamps to 0 through extent-1 along the fixed axis. In mode 0 with 40 z slices, frame 55
		/// gives 39 and -3 gives 0. No mask or an unknown mode gives 0.
		/// </summary>
		public int ValidFrame (int mode, int frame)
		{
			if (this._bitmask == null)
				return 0;
			if (frame<0)
				return 0;
			if (mode == 0)
			{
				if (frame >= this._zSize)
					return this._zSize-1;
				return frame;
			}
			else if (mode == 1)
			{
				if (frame >= this._ySize)
					return this._ySize-1;
				return frame;
			}
			else if (mode == 2)
			{
				if (frame >= this._xSize)
					return this._xSize-1;
				return frame;
			}
			return 0;
		}

		/// <summary>
		/// Assumes _image has already been filled by a Refresh. The array stays pinned until Unlock.
		/// </summary>
		public IntPtr Lock ()
		{
			// Frees any earlier pin first, because Refresh replaces _image and an old pin would
			// otherwise keep holding the previous array.
			Unlock();
			this._pin = System.Runtime.InteropServices.GCHandle.Alloc(this._image, System.Runtime.InteropServices.GCHandleType.Pinned);
			return this._pin.AddrOfPinnedObject();
		}

		public void Unlock ()
		{
			// The IsAllocated check makes repeated Unlock calls do nothing.
			if (this._pin.IsAllocated)
				this._pin.Free();
		}

		public void Touch ()
		{
			this._touched = DateTime.Now;
		}
		
		public void SuppendEvents ()
		{
			this._suppendEvents ++;
		}

		public void ResumeEvents ()
		{
			// Floored at zero, so extra Resume calls cannot push the count below zero.
			this._suppendEvents --;
			if (this._suppendEvents < 0)
				this._suppendEvents = 0;
		}

		#endregion
    }
}

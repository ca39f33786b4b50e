/*
 * Turns a stack of 16-bit DICOM slices into one 2D image at a time, in axial, coronal or sagittal
 * orientation, and supplies a window/level lookup table for display. Refresh picks the mode and
 * frame and fills _image from the slices; Lock then pins _image and returns its address until
 * Unlock. SetWindowCenter clamps its inputs, rebuilds the table and raises OnWindowLevelChange
 * unless events are suspended.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DORLELIO.CT.WELRADOR.Dicom;
using System.Runtime.InteropServices;

namespace DORLELIO.CT.WELRADOR.Definition
{
	public class CTImageSource : IImageSource
	{
		private int _window;
		private int _center;
		private int _maxWC;
		private int _minWC;
		private ushort[] _image;
		// keeps _image in place from Lock to Unlock
		private GCHandle _pin;
		private int _xSize;
		private int _ySize;
		private int _zSize;
		private Volume _volume;
		private int _mode;
		/// <summary>
		/// _currentFrame, _scale and _offset hold one entry per mode, so _mode must stay between 0
		/// and 2 whenever they are indexed.
		/// </summary>
		private int[] _currentFrame;
		private float[] _scale;
		private PointF[] _offset;
		private int _suppendEvents;
		private uint[] _LUT;
		private DateTime _touched;

		public DateTime Touched
		{
			get { return _touched; }
		}

		public event ViewWindowCenterChangeEventHandler OnWindowLevelChange;
		public void RaiseOnWindowLevelChange()
		{
			if (OnWindowLevelChange != null)
				OnWindowLevelChange(this,_window,_center);
		}
		public void SetWindowCenter(int window, int center)
		{
			_window = window;
			_center = center;
			// Example: SetWindowCenter(-5, 5000) stores window 0 and center 4000.
			if (_window < 0)		_window = 0;
			if (_window > 2000)		_window = 2000;
			if (_center < 0)		_center = 0;
			if (_center > 4000)		_center = 4000;
			BuildLUT();

            // SuppendEvents calls raise a counter, so the event fires only once each has been
            // matched by ResumeEvents.
            if (_suppendEvents == 0)
                RaiseOnWindowLevelChange();
        }
		public int Window
		{
			get	{ return _window; }
		}
		public int Center
		{
			get	{ return _center; }
		}
		public Volume Volume
		{
			get { return _volume; }
			set
			{
				_volume = value;
				if (_volume == null || _volume.Count == 0)
				{
					_xSize = 0;
					_ySize = 0;
					_zSize = 0;
				}
				else
				{
					// The first slice's metadata gives the column and row counts used for every
					// slice; the slice count is the z size.
					_xSize = Modules.GetColumns(_volume[0].MetaData);
					_ySize = Modules.GetRows(_volume[0].MetaData);
					_zSize = _volume.Count;
				}
			}
		}
		public CTImageSource()
		{
			_currentFrame = new int[3];
			_scale = new float[] { 1.0f, 1.0f, 1.0f };
			_offset = new PointF[] {new PointF(0.0f, 0.0f),
									new PointF(0.0f, 0.0f),
									new PointF(0.0f, 0.0f)};
			_touched = DateTime.Now;
			_window = 175;
			_center = 1040;
			_maxWC = _center + _window;
			_minWC = _center - _window;
			BuildLUT();
		}
		/// <summary>
		/// Maps each 16-bit value to an opaque gray ARGB entry: at or below center-window it is
		/// black, at or above center+window it is white, and linear in between. With the defaults
		/// the ramp runs from 865 to 1215, and 1040 gives 175/350*255 = 127, so 0xFF7F7F7F. With
		/// window 0, every value hits one of the first two branches, so the division never runs.
		/// </summary>
		private void BuildLUT()
		{
			int maxWC = _center + _window;
			int minWC = _center - _window;
			_LUT = new uint[65536];

			for (int i = 0; i < _LUT.Length; ++i)
			{
				if (i <= minWC)
					_LUT[i] = 0xFF000000;
				else	if (i >= maxWC)
					_LUT[i] = 0xFFFFFFFF;
				else
				{
					uint b = (uint)((float)(i - minWC) / (float)(maxWC - minWC) * 255f);
					_LUT[i] = 0xFF000000 | b << 16 | b << 8 | b;
				}	
			}
		}
		/// <summary>
		/// Copies len bytes as whole 4-byte words, then the leftover bytes one at a time; a 512 by
		/// 512 slice is 524288 bytes, which is 131072 words with no remainder.
		/// </summary>
		private unsafe static void Copy(IntPtr dest, IntPtr src, int len)
		{
			int* iPtrOrigin = (int*)src.ToPointer();
			int* iPtrTarget = (int*)dest.ToPointer();

			int remainder = len % 4;
		
			len >>= 2;
			for (int i=0;i<len;i++)
			{
				*iPtrTarget++ = *iPtrOrigin++;
			}
			
			byte* bPtrOrigin = (byte*)iPtrOrigin;
			byte* bPtrTarget = (byte*)iPtrTarget;

			for (int i = 0; i < remainder; i++)
			{
				*bPtrTarget = *bPtrOrigin;
				bPtrTarget++;
				bPtrOrigin++;
			}
		}

		protected virtual void DrawAxial(int currentFrame)
		{
			int sizeY = _ySize;
			int sizeX = _xSize;
			_image = new ushort[sizeY*sizeX];
			Dicom.Image slice = _volume[currentFrame];
			IntPtr ip = slice.Lock();
			// The target array is pinned only for the copy, so the garbage collector cannot move
			// it while raw memory is written into it.
			GCHandle pin = GCHandle.Alloc(_image, GCHandleType.Pinned);
			IntPtr op = pin.AddrOfPinnedObject();
			Copy(op, ip, sizeX*sizeY*2); //16 bit = word = 2 byte
			pin.Free();
			slice.Unlock();
		}

		protected virtual unsafe void DrawCoronal(int currentFrame)
		{
			int sizeZ = _zSize;
			int sizeX = _xSize;
			_image = new ushort[sizeZ * sizeX];
			IntPtr[] slices = _volume.Lock();
			for (int z = 0; z < sizeZ; z++)
				for (int x = 0; x < sizeX; x++)
				{
					ushort* p = (ushort*)slices[z].ToPointer();
					// Coronal image row z is row currentFrame of slice z, giving a z by x image.
					_image[z*sizeX+x] = p[currentFrame * _xSize + x];
				}
			_volume.Unlock();
		}

		protected virtual unsafe void DrawSagittal(int currentFrame)
		{
			int sizeZ = _zSize;
			int sizeY = _ySize;
			_image = new ushort[sizeZ * sizeY];
			IntPtr[] slices = _volume.Lock();
			for (int z = 0; z<sizeZ; z++)
				for (int y=0; y<sizeY; y++)
				{
					ushort* p = (ushort*)slices[z].ToPointer();
					// Sagittal image row z is column currentFrame of slice z, read with stride
					// _xSize, giving a z by y image.
					_image[z * sizeY + y]  = p[y * _xSize + currentFrame];
				}
			_volume.Unlock();
		}

		#region IImageSource Members
		public bool Valid
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		
		public uint[] LUT
		{
			get
			{
				return _LUT;
			}
		}
		
		public PointF Offset
		{
			get
			{
				return _offset[_mode];
			}
			set
			{
				_offset[_mode] = value;
			}
		}
		
		public SizeF PixelSize
		{
			get
			{
				if (_volume == null)
					return new SizeF(1, 1);
				return new SizeF(1,1);
			}
		}
		
		public float Scale
		{
			get
			{
				return _scale[_mode];
			}
			set
			{
				_scale[_mode] = value;
			}
		}
		
		public Size ImageSize
		{
			get
			{
				if (_volume == null)
					return new Size();
				// Width and height per mode: axial x by y, coronal x by z, sagittal y by z,
				// matching what each Draw method fills.
				switch (_mode)
				{
					case 0:
						return new Size(_xSize, _ySize);
					case 1:
						return new Size(_xSize, _zSize);
					case 2:
						return new Size(_ySize, _zSize);
				}
				return new Size();
			}
		}
		
		public void Refresh()
		{
			switch (_mode)
			{
				case 0:
					DrawAxial(_currentFrame[_mode]);
					break;
				case 1:
					DrawCoronal(_currentFrame[_mode]);
					break;
				case 2:
					DrawSagittal(_currentFrame[_mode]);
					break;
				default:
					_image = null;
					break;
			}
		}
		public void Refresh(int mode, int currentFrame)
		{
			_mode = mode;
			// The frame is stored for this mode, so the parameterless Refresh later redraws the
			// same slice.
			_currentFrame[_mode] = currentFrame;
			switch (_mode)
			{
				case 0: // x-y
					DrawAxial(currentFrame);
					break;
				case 1: // x-z
					DrawCoronal(currentFrame);
					break;
				case 2: // y-z
					DrawSagittal(currentFrame);
					break;
				default:
					_image = null;
					break;
			}
		}
		// CTVolume must return this PixelFromat to tell CTView rendering engine
		// that image is a CT volume.
		public PixelFormat Format
		{
			get
			{
				return PixelFormat.GRAY_16;
			}
		}
		
		public int ValidFrame(int frame)
		{
			return ValidFrame(_mode, frame);
		}
		/// <summary>
		/// Clamps frame into the axis the mode steps through: axial along z, coronal along y,
		/// sagittal along x. For axial with 120 slices, 150 becomes 119 and -3 becomes 0.
		/// </summary>
		public int ValidFrame(int mode, int frame)
		{
			if (_volume == null)
				return 0;
			if (frame < 0)
				return 0;
			if (mode == 0)
			{
				if (frame >= _zSize)
					return _zSize - 1;
				return frame;
			}
			if (mode == 1)
			{
				if (frame >= _ySize)
					return _ySize - 1;
				return frame;
			}
			if (mode == 2)
			{
				if (frame >= _xSize)
					return _xSize - 1;
				return frame;
			}
			return 0;
		}
		#endregion

		#region IDirectBitmap Members
		/// <summary>
		/// Points into _image, pinned until Unlock, so Refresh must have run first.
		/// </summary>
		public IntPtr Lock()
		{
			// Releases any earlier pin before pinning again, so repeated Lock calls hold only one
			// handle.
			Unlock();
			_pin = GCHandle.Alloc(_image, GCHandleType.Pinned);
			return _pin.AddrOfPinnedObject();
		}
		
		public void Unlock()
		{
			if (_pin.IsAllocated)
				_pin.Free();
		}
		#endregion

		#region IDirectBitmap Members
		
		public void Touch ()
		{
			_touched = DateTime.Now;
		}
		
		#endregion

        #region IImageSource Members

        public void SuppendEvents()
        {
            _suppendEvents++;
        }

        public void ResumeEvents()
        {
            _suppendEvents--;
            // Extra ResumeEvents calls stop at zero, so they cannot cancel out a later
            // SuppendEvents.
            if (_suppendEvents < 0)
                _suppendEvents = 0;
        }

        #endregion
    }
}

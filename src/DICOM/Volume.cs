using System;
using System.Collections;

namespace DORLELIO.CT.WELRADOR.Dicom
{
	/// <summary>
	/// The images of one series, one a slice, in the order they were added.
	/// </summary>
	public class Volume : CollectionBase
	{
		public void Add(Image image)
		{
			this.List.Add(image);
		}

		public Image this[int index]
		{
			get { return (Image)this.List[index]; }
		}

		/// <summary>
		/// One pixel address per slice.
		/// </summary>
		public IntPtr[] Lock()
		{
			IntPtr[] pixels = new IntPtr[Count];
			for (int i = 0; i < Count; i++)
				pixels[i] = this[i].Lock();
			return pixels;
		}

		public void Unlock()
		{
			foreach (Image image in this.List)
				image.Unlock();
		}
	}
}

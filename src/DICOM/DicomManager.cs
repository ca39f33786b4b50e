/*
 * Reads a list of image file-name groups, decodes every file and gathers each group's images into
 * a Volume held in this typed collection. All loading happens in the constructor, synchronously,
 * while a progress window advances once per file. The other public members only forward to the
 * base list.
 */
namespace DORLELIO.CT.WELRADOR.Dicom
{
	using System;
	using System.Collections;
	using System.Drawing;
	using DORLELIO.CT.WELRADOR.Dialogs;
	using DORLELIO.CT.WELRADOR.Utility;
	public class DicomManager : System.Collections.CollectionBase
	{
		public Volume Add(Volume value)
		{
			this.List.Add(value);
			return value;
		}

		public void AddRange(Volume[] values)
		{
			foreach(Volume v in values)
			{
				this.Add(v);
			}
		}

		public void Remove(Volume value)
		{
			this.List.Remove(value);
		}

		public void Insert(int index, Volume value)
		{
			this.List.Insert(index, value);
		}

		public bool Contains(Volume value)
		{
			return(this.List.Contains(value));
		}

		public Volume this[int index]
		{
			get
			{
				// The as cast yields null rather than throwing if an entry is not a Volume.
				return(this.List[index] as Volume);
			}
		}

		public int IndexOf(Volume value)
		{
			return(List.IndexOf(value));
		}

		public DicomManager()
		{
			string[][] list = Read.ImageList();

			// With a null list the collection stays empty and no progress window is shown.
			if(list != null)
			{
				// Totals files across all series, so series of 3 and 5 files give 8 steps.
				int steps = 0;
				foreach(string[] series in list)
				{
					steps += series.Length;
				}

				WorkingProgressBar wpb = new WorkingProgressBar();
				wpb.Steps = steps;
				wpb.Activate();
				wpb.TopLevel = true;
				wpb.Show();
				wpb.Refresh();

				foreach(string[] series in list)
				{
					Volume vol = new Volume();
					foreach(string fileName in series)
					{
						DicomImageReader reader = new DicomImageReader();
						Image image = reader.Read(fileName);
						vol.Add(image);
						wpb.Increment();
					}
					this.Add(vol);
				}
							
				wpb.Close();
			}
		}

		private static unsafe void Copy(IntPtr dest, IntPtr src, int len)
		{
			int* sp = (int *)(void *)src;
			int* dp = (int *)(void *)dest;
			// Leftover is len modulo 4, so len 10 copies two ints then two bytes.
			int leftover = len & 3;
			len >>= 2;
			for (int i = 0; i < len; i++)
				*dp++ = *sp++;
			byte* csp = (byte *)sp;
			byte* cdp = (byte *)dp;
			for (int i = 0; i < leftover; i++)
				*cdp++ = *csp++;
		}
	}
}

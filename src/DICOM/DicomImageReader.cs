/*
 * Loads one image from a DICOM file into an Image buffer. Read parses the file with DICOMParser
 * without pixel data, sizes the buffer from rows, columns, samples and bits stored, then reads the
 * pixel bytes straight from the file at the offset held in the pixel data element. Plain data is
 * copied with Copy, and data under the vendor compressed tag is decoded with RLE.
 */
using DORLELIO.CT.WELRADOR.Definition;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DORLELIO.CT.WELRADOR.Dicom
{
	/// <summary>
	/// A DICOM image reader
	/// </summary>
	public class DicomImageReader
	{
		public DicomImageReader ()
		{
		}

		public Image Read(string path)
		{
			DICOMParser parser = new DICOMParser();

			// open the stream
			FileInfo  fileInfo = new FileInfo(path);
			Stream stream = fileInfo.OpenRead();

			// Pixel data is not loaded and errors are ignored, so the pixel data element supplies
			// a file offset rather than the pixels.
			parser.ParseStream(stream, false, false, true);
			MetaData ds = parser.DataSet;

			// get image parameters
			int rows;
			ds.Get(DicomDictionary.ROWS, out rows);
			
			int columns;
			ds.Get(DicomDictionary.COLUMNS, out columns);
			
			int bitsStored;
			ds.Get(DicomDictionary.BITS_STORED, out bitsStored);
			
			int samplesPerPixel;
			ds.Get(DicomDictionary.SAMPLES_PER_PIXEL, out samplesPerPixel);

			int planarConfiguration = 0;
			ds.Get(DicomDictionary.PLANAR_CONFIGURATION, out planarConfiguration);

			int[] pixeldata;
			bool tamar = false;

			// The value is taken as an int array whose first entry is the pixel offset in the
			// file; the vendor compressed tag also carries the compressed length as its second
			// entry.
			if (! ds.Get(DicomDictionary.PIXEL_DATA, out pixeldata))
			{
				tamar = ds.Get(ZentevikDictionary.TAMAR_COMPRESSED_PIXEL_DATA, out pixeldata);
			}

			if (pixeldata == null)
				throw new ApplicationException("Unknown image file format - no pixel data");

			// create the Image			
			if (rows < 0 || columns < 0 || samplesPerPixel < 0 || bitsStored < 0)
				throw new ApplicationException("Invalid image dimensions");

			// Bits round up to whole bytes, so 512 rows, 512 columns, one sample and 12 bits
			// stored give 512*512*1*2 = 524288 bytes; long arithmetic keeps the product from
			// overflowing before the Int32 check.
			long size = (long) rows * columns * samplesPerPixel * ((bitsStored+7)/8);
			if (size > Int32.MaxValue)
				throw new ApplicationException("Invalid image dimensions");

			int length = (int) size;	// simple XA only
			Image image = new Image(length);

			// path, metadata
			image.Path = path;
			image.MetaData = ds;

			// get the internal buffer
			IntPtr dest = image.Lock();

			if (tamar)
			{
				// read the raw image data fromn the file
				int compressedLength = pixeldata[1];
				// The offset and length must be non-negative and the compressed block must end
				// inside the file.
				if (pixeldata[0] < 0 || compressedLength < 0 || compressedLength > stream.Length - pixeldata[0])
					throw new ApplicationException("Invalid compressed pixel data length");

				byte[] bytes = new byte[compressedLength];
 
				stream.Position = pixeldata[0];
				stream.Read(bytes, 0, compressedLength);
   
				// pin the array
				GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
				// The pinned array keeps a fixed address while the decoder reads through src, and
				// the handle is freed in finally even if decoding throws.
				try
				{
					IntPtr src = handle.AddrOfPinnedObject();

					string ct;
					if (! ds.Get(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, out ct))
						throw new ApplicationException("Unrecognized compressed format");

					// Only this compression type is decoded; any other value throws.
					if (ct.Equals("PMSCT_RLE1"))
					{
						// decompress the image data
						RLE codec = new RLE();
						codec.Decode(src, compressedLength, dest, length);
					}
					else
					{
						throw new ApplicationException("Unsupported compression format: "+ ct);
					}
				}
				finally
				{
					handle.Free();
				}
			}
			else
			{
				// read the raw image data fromn the file
				byte[] bytes = new byte[length];

				stream.Position = pixeldata[0];
				stream.Read(bytes, 0, length);
   
				// pin the array
				GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
				try
				{
					IntPtr src = handle.AddrOfPinnedObject();

					Copy(dest, src, length);
				}
				finally
				{
					handle.Free();
				}
			}

			// unlock the buffer
			image.Unlock();

			// close the stream
			stream.Close();

			// return the image
			return image;
		}
		
		/// <summary>
		/// copy len bytes from src to dest
		/// </summary>
		private static unsafe void Copy(IntPtr dest, IntPtr src, int len)
		{
			int* sp = (int*)src;
			int* dp = (int*) dest;

			// Four bytes are copied at a time through int pointers, then the remainder byte by
			// byte; len 10 gives 2 ints and 2 bytes.
			int quads = len >> 2;
			int bytes = len & 3;

			for (int i=0; i<quads; i++)
				*dp++ = *sp++;

			byte* sbp = (byte*)sp;
			byte* dbp = (byte*)dp;

			for (int i=0; i<bytes; i++)
				*dbp++ = * sbp++;
		}
	}
}

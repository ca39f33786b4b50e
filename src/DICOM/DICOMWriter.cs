namespace DORLELIO.CT.WELRADOR.Dicom
{
	using System;
	using System.IO;
	using DORLELIO.CT.WELRADOR.Definition;
	using DORLELIO.CT.WELRADOR.IO;

	/// <summary>
	/// ELement writer and translator for DICOM images to/from disk and memory.
	/// </summary>
	public sealed class DICOMWriter
	{
		/// <summary>
		/// 128 zero bytes form the preamble that precedes the "DICM" marker.
		/// </summary>
		static byte[] padbytes = new byte [128];
		

		/// <summary>
		/// Gets/sets the transfer syntax that represents the encoding context.
		/// </summary>
		/// <value>Must be a non-null setting.</value>
		/// <remarks>TransferSyntax objects can be found in standard dictionaries,
		/// </remarks>
		public TransferSyntax Tsn
		{
			get
			{
				return this.tsn;
			}
			set
			{
				this.tsn = value;
			}
		}

		private TransferSyntax tsn = null;
		
		/// <summary>
		/// Constructs a DICOM Writer with implicit VR little endian transfer syntax.
		/// </summary>
		public DICOMWriter()
		{
			this.tsn = TransferSyntax.WellKnownTSNs.ImplicitVrLittleEndian;
		}

		/// <summary>
		/// Saves meta dat aset as a DICOM file.
		/// </summary>
		/// <param name="filename">File name to save as.</param>
		/// <param name="dataSet">DICOM data set to write.</param>
		/// <exception cref="System.ArgumentNullException">
		/// A required setting was not provided or is otherwise out of range.
		/// </exception>
		public void SaveMetaDataAs(string filename, MetaData dataSet)		
		{
			using(Stream stm = new FileStream(filename, FileMode.Create, 
				FileAccess.ReadWrite)) 
			{
				TransferSyntax tsnNew;

				// save meta header with explicit little endian

				tsnNew = TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian;

				if (dataSet == null)
				{
				    throw new System.ArgumentNullException("dataSet",
						"Missing required data set for DICOMWriter");
				}
		    
				// The meta header is taken from the group 2 tags after the group length element,
				// which is recomputed below; its transfer syntax UID names the syntax written.
				MetaData mhdr = dataSet.GetRange(0x20001, 0x2FFFF);
				mhdr.Set(DicomDictionary.TRANSFER_SYNTAX_UID, tsnNew.ToString());
				StreamWriter wtr = new StreamWriter(stm, 
					TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian);
				wtr.EmitExpliciteSequenceLength = false;
				wtr.EmitPixelDataOffsetTable = false;
		    
				wtr.Write(padbytes);
				wtr.Write("DICM");

				// The group length covers the meta elements in explicit VR little endian, as
				// written just after.
				uint size = StreamWriter.CalculateGroupLength(mhdr,
					TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian,
					false, false);

				mhdr.Set(DicomDictionary.META_HEADER_GROUP_LENGTH, size);

				// The 0x20000 start includes the group length element just set.
				wtr.Write(mhdr, 0x20000);

				// now write data set

				wtr = new StreamWriter(stm, tsnNew);
				wtr.EmitExpliciteSequenceLength = false;
				wtr.EmitPixelDataOffsetTable = false;

				wtr.Write(dataSet, 0x30000); // all datasets begin at 3
		    
			} // using
		}


		/// <summary>
		/// Saves an image in a buffer in DICOM format.
		/// </summary>
		/// <param name="dataSet">Must be non-null set of values.</param>
		/// <param name="pixels">Must be non-null packet stream</param>
		/// <param name="compress">Toggles lossy compression.</param>
		/// <param name="storeThumb">Not used.</param>
		/// <param name="buffer">Must be non-null buffer handle.</param>
		/// <param name="bufSize"></param>
		/// <param name="outSize">Size of the buffer that was written.</param>
		/// <exception cref="System.ArgumentNullException">
		/// A required setting was not provided or is otherwise out of range.
		/// </exception>
		public void SaveImageToBuffer(MetaData dataSet, IntPtr pixels, 
			bool compress, bool storeThumb, IntPtr buffer, int bufSize, out int outSize)
		{
			if (dataSet == null)
			{
				throw new System.ArgumentNullException("dataSet",
					"Missing required data set for DICOMWriter");
			}

			// setup
			TransferSyntax tsnNew = TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian;

			MetaData mhdr = dataSet.GetRange(0x20001, 0x2FFFF);
			// Elements from group 3 up to, but not including, the pixel data tag are copied; pixel
			// data is written separately from the raw pointer.
			MetaData ds = dataSet.GetRange(0x30000, 0x7FE00000);

			ds.Clear(DicomDictionary.PIXEL_DATA);
			ds.Clear(DicomDictionary.ICON_IMAGE_SEQUENCE);
			ds.Clear(ZentevikDictionary.TAMAR_COMPRESSED_PIXEL_DATA);
			ds.Clear(ZentevikDictionary.TAMAR_COMPRESSION_TYPE);

			int rows;
			ds.Get(DicomDictionary.ROWS, out rows);

			int cols;
			ds.Get(DicomDictionary.COLUMNS, out cols);

			int bits;
			ds.Get(DicomDictionary.BITS_ALLOCATED, out bits);

			int samples;
			ds.Get(DicomDictionary.SAMPLES_PER_PIXEL, out samples);				

			int plan;
			ds.Get(DicomDictionary.PLANAR_CONFIGURATION, out plan);				

			// A missing or zero samples per pixel is treated as 1.
			if (samples < 1)
			{
				samples = 1;
			}

			// Byte size = samples * rows * cols * bytes per sample; 3 * 512 * 512 with 8 bits
			// gives 786432. The long product avoids int overflow before the range check.
			long pixelBytes = (long) samples * rows * cols * ((bits + 7) / 8);
			if (rows < 0 || cols < 0 || bits < 0 || pixelBytes > int.MaxValue)
			{
				throw new System.ArgumentOutOfRangeException("dataSet",
					"Image dimensions in data set are out of range for DICOMWriter");
			}

			int imgSize = (int) pixelBytes;

			// RLE compress only 16 bit images with limited abbreviations
			// because it really doesn't help much at all and may hurt
			// if less efficient 
			bool	doColor = compress && bits == 8 && samples == 3; 
			// RLE applies only to single-sample images of 9 to 16 bits; colour coding only to
			// 8-bit three-sample images. Other images are written uncompressed.
			compress = compress && bits > 8 &&  bits < 17 && samples == 1;

			// write out meta header

			mhdr.Set(DicomDictionary.TRANSFER_SYNTAX_UID,
				tsnNew.ToString());

			// The group length is computed after the transfer syntax UID is set, since that
			// value's length is part of it.
			uint size = StreamWriter.CalculateGroupLength(mhdr,
				TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian,
				false, false);

			mhdr.Set(DicomDictionary.META_HEADER_GROUP_LENGTH, size);
						
			BulkStream stm = new BulkStream(buffer, bufSize);

			try
			{
				StreamWriter wtr = new StreamWriter(stm, 
					TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian);

				wtr.EmitExpliciteSequenceLength = false;
				wtr.EmitPixelDataOffsetTable = false;
		    
				wtr.Write(padbytes);
				wtr.Write("DICM");

				wtr.Write(mhdr, 0x20000);

				// now write data set
				wtr = new StreamWriter(stm, tsnNew);

				wtr.EmitExpliciteSequenceLength = false;
				wtr.EmitPixelDataOffsetTable = false;

				bool wroteAsTamar = false;

				if (compress || doColor)
				{					
					if (compress)
					{
						ds.Set(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, 
							"PMSCT_RLE1");
					}
					else
					{
						ds.Set(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, 
							"PMSCT_RGB1");
					}

					uint offset = ds.ActualTag(
						ZentevikDictionary.TAMAR_COMPRESSED_PIXEL_DATA, true);
					// Elements before the compressed pixel tag are written first so the tags stay
					// in ascending order.
					MetaData before = ds.GetRange(0x3000, offset - 1);
					
					wtr.Write(before, 0);							
											
					// offset table
					long ptr = stm.Position;					

					// A placeholder header with length 0 reserves room; it is rewritten with the
					// real length once the encoded size is known.
					wtr.WritePreface(offset, 0, VR.OW);

					// Encoding writes straight into the buffer at the current position, so room
					// for the uncompressed size is checked first.
					if (stm.Position + imgSize > bufSize)
					{
						throw new System.ArgumentOutOfRangeException("bufSize",
							"Buffer is too small for the image in DICOMWriter");
					}

					int actual = 0;
					if (compress)
					{
						RLE coder = new RLE();

						// compress					
						actual = (int) coder.Encode(pixels, imgSize, stm.Data);
					}
					else
					{
						RGBCodec coder = new RGBCodec();

						actual = coder.Encode(pixels, imgSize,
							stm.Data, imgSize, plan == 1, rows * cols);
					}

					// Rewinding to the placeholder lets the header be rewritten without moving the
					// encoded bytes already in place.
					stm.Position = ptr;

					// Encoded output is kept only if smaller than the raw image; otherwise the
					// stream stays at the placeholder and the raw pixels are written after the
					// remaining elements.
					if (actual < imgSize)
					{						
						// write out 
						if ((actual & 1) != 0) // pad as needed
						{
							// Rounding up to even adds one byte past the encoded data, counted in
							// the length but not written by the encoder.
							++actual;
						}
						
						wtr.WritePreface(offset, (uint) actual, VR.OW);							
						stm.Position += actual;											
						wroteAsTamar = true; // was converted
					}
					else
					{
						// the raw pixels go out as standard pixel data, named by no compression type
						ds.Clear(ZentevikDictionary.TAMAR_COMPRESSION_TYPE);
					}

					// now write out the remaining elements
					wtr.Write(ds, offset + 1);					
				} // if compressed
				else
				{
					wtr.Write(ds, 0x30000);
				}

				// Raw pixels go last as standard pixel data: OW when samples exceed 8 bits, OB
				// otherwise.
				if (!wroteAsTamar) // handle fragmentation for the tamar pixel data
				{
					if (bits > 8)
					{
						wtr.WritePreface(DicomDictionary.PIXEL_DATA.Tag,
							(uint) imgSize, VR.OW);
					}
					else
					{
						wtr.WritePreface(DicomDictionary.PIXEL_DATA.Tag,
							(uint) imgSize, VR.OB);
					}

					if (stm.Position + imgSize > bufSize)
					{
						throw new System.ArgumentOutOfRangeException("bufSize",
							"Buffer is too small for the image in DICOMWriter");
					}

					unsafe
					{
						byte *src = (byte*) pixels;
						byte *dst = (byte*) stm.Data;

						// write out the data
						for(int k = 0; k < imgSize; k++)
						{
							*(dst + k) = *(src + k);
						}
					}
					stm.Position += imgSize;
				} // not wroteAsTamar

				int pos = (int) stm.Position;
				// Output is padded so its end falls on a multiple of the raw I/O block size.
				if (pos % RAWFileReader.RawIOGranularity != 0)
				{
					// The 12 bytes are the explicit-VR OB header of the trailing padding element,
					// so the element's bytes end on the boundary.
					pos += 12;// account for header

					int padding = 
						(pos 
						+ RAWFileReader.RawIOGranularity - 1)
						/ RAWFileReader.RawIOGranularity
						* RAWFileReader.RawIOGranularity - pos;

					wtr.WritePreface(DicomDictionary.DATA_SET_TRAILING_PADDING.Tag, 
						(uint) padding, VR.OB);

					// The padding bytes are skipped by seeking rather than written, so their
					// content is whatever the buffer held.
					stm.Seek(pos + padding, SeekOrigin.Begin);
				}
			} // try
			catch
			{
				// The stream is closed before rethrowing so outSize is never set on failure.
				stm.Close();
				throw;
			}

			// SetEndOfFile fixes the final length from the current position, so the seek past the
			// padding is included in outSize.
			stm.SetEndOfFile();			
			outSize = (int) stm.Length;		
		}		
	} // end class of DICOMWriter
} // end of namespace

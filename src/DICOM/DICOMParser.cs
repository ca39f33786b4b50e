/*
 * Reads a DICOM stream in two stages: an optional file meta header, found by the DICM marker after
 * a 128-byte preamble and always read as explicit VR little endian, then the main dataset, read
 * with the transfer syntax the header names or, without a header, the one already in Tsn.
 * ParseStream and every property take the instance lock, so a parse runs alone and callers never
 * see a half-reset result.
 */
using DORLELIO.CT.WELRADOR.DICOM;
using System;
using System.IO;

namespace DORLELIO.CT.WELRADOR.Dicom {	
	/// <summary>
	/// A DICOM dataset parser
	/// </summary>
	public sealed class DICOMParser
	{
		/// <summary>
		/// Meta header elements from the last parse, or null when the stream had no DICM marker.
		/// </summary>
		private DORLELIO.CT.WELRADOR.Definition.MetaData metadata;
		public DORLELIO.CT.WELRADOR.Definition.MetaData MetaData
		{
			get { lock(this) { return metadata; } }
			set { lock(this) { metadata = value; } }
		}

		private DORLELIO.CT.WELRADOR.Definition.MetaData dataset;
		public DORLELIO.CT.WELRADOR.Definition.MetaData DataSet
		{
			get { lock(this) { return dataset; } }
			set { lock(this) { dataset = value; } }
		}

		private TransferSyntax tsn;
		public TransferSyntax Tsn
		{
			get { lock(this) { return tsn; } }
			set { lock(this) { tsn = value; } }
		}

		private uint dataSetStartTag;
		/// <summary>
		/// Upper tag bound passed to the dataset deserializer, which is the pixel data tag unless
		/// changed.
		/// </summary>
		private uint dataSetEndTag = DicomDictionary.PIXEL_DATA.Tag;

		public DICOMParser ()
		{
			// This syntax is used for a stream without a DICM marker, unless it was set or an
			// earlier parse replaced it.
			tsn = TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian;
		}

		public uint DataSetStartTag
		{
			get { lock(this) { return dataSetStartTag; } }
			set { lock(this) { dataSetStartTag = value; } }
		}

		public uint DataSetEndTag
		{
			get { lock(this) { return dataSetEndTag; } }
			set { lock(this) { dataSetEndTag = value; } }
		}

		/// <summary>
		/// Parse the DICOM dataset from a stream
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="loadPixelData"></param>
		/// <param name="loadThumbnail"></param>
		/// <param name="ignoreErrors"></param>
		public void ParseStream(Stream stream, bool loadPixelData, bool loadThumbnail, bool ignoreErrors)
		{
			lock(this)
			{
				// reset previous results
				if (metadata != null)
				{
					// Clear runs before the reference is dropped, so a MetaData a caller still
					// holds from an earlier parse is emptied too.
					metadata.Clear();
					metadata = null;
				}

				if (dataset != null)
				{
					dataset.Clear();
					dataset = null;
				}

				// look for the DICM marker
				stream.Seek(128, SeekOrigin.Begin);
				BinaryReader reader = new BinaryReader(stream);

				// The DICM marker occupies bytes 128 to 131, right after the preamble.
				string dicm = new string(reader.ReadChars(4));

				if (dicm != "DICM")
				{
					// With no meta header the dataset is read from offset 0 with the current tsn.
					stream.Seek(0, SeekOrigin.Begin);
				}
				else
				{
					// read the meta header
					StreamReader sreader = new StreamReader(stream, TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian);
					
					sreader.LoadPixelData = false;
					sreader.LoadThumbnail = false;

					uint tag = 0, size = 0;
					uint vr = UInt32.MaxValue;
					
					// The first header element must be the meta header group length, checked
					// below, which tells how many header bytes follow it.
					sreader.GetPreface(ref tag, ref size, ref vr);
					
					metadata = new DORLELIO.CT.WELRADOR.Definition.MetaData();
					sreader.MakeElement(metadata, tag, size, (VR) vr);

					// meta header
					uint length;
					if (! metadata.Get(DicomDictionary.META_HEADER_GROUP_LENGTH, out length))
						throw new ApplicationException("Invalid file format");

					// The length must fit the int casts below and must not run past the end of the
					// stream.
					if (length > Int32.MaxValue || length > stream.Length - stream.Position)
						throw new ApplicationException("Invalid file format");

					byte[] bytes = new byte[length];
					
					stream.Read(bytes, 0, (int) length);
					MemoryStream memoryStream = new MemoryStream(bytes, 0, (int) length);
					
					sreader = new StreamReader(memoryStream, TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian);

					sreader.LoadPixelData = false;
					sreader.LoadThumbnail = false;				

					DORLELIO.CT.WELRADOR.Definition.MetaData ds = sreader.Deserialize(0, UInt32.MaxValue);
					
					metadata.Combine(ds);

					// but we need to check first
					string transferSyntaxUid;
					metadata.Get(DicomDictionary.TRANSFER_SYNTAX_UID, out transferSyntaxUid);

					// A missing UID leaves tsn null, which the next check turns into an exception.
					tsn = transferSyntaxUid == null ? null : TransferSyntax.WellKnownTSNs.Get(transferSyntaxUid);
				}

				if (tsn == null)
				{
					throw new ApplicationException("Invalid file format: unknown transfer syntax");
				}

				// now the dataset
				StreamReader dsreader = new StreamReader(stream, tsn);

				dsreader.LoadPixelData = loadPixelData;
				dsreader.LoadThumbnail = loadThumbnail;
				dsreader.IgnoreErrors = ignoreErrors;

				// Reading continues from the current stream position, just after the meta header
				// or at offset 0.
				dataset = dsreader.Deserialize(dataSetStartTag, dataSetEndTag);				
				
				// combine the data sets
				if (metadata != null)
					dataset.Combine(metadata);
			}
		}
	}
}

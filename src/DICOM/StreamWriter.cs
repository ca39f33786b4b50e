namespace DORLELIO.CT.WELRADOR.Dicom
{
	using System;
	using System.IO;
	using System.Net;
	using System.Collections;
	using DORLELIO.CT.WELRADOR.Definition;

	/// <summary>
	/// The StreamWriter class.
	/// </summary>
	/// <remarks>
	///		A StreamWriter normally exports DICOM information to a file in 
	///		stream mode and thus is known as a SDWriter.  However, the same 
	///		class will write to memory and is often used in SDWriter to format
	///		internal packets for TCP transmission or conversion to JPG or BMP 
	///		format.  In these cases the caller is required to resolve the 
	///		internal formatting tasks such as packet headers or offset 
	///		manuplation.
	/// 
	///		Use the provided methods to write formatted data to support 
	///		conversion between in memory and on disk formats.
	/// </remarks>
	/// <example>
	///		This example writes DICOM meta header information in MR Image 
	///		Storage packets to a file.  It assumes that ht elist and tsnCurrent
	///		are properly populated.
	///		
	///		stm = new FileStream(szFilename, FileMode.Create, 
	///			FileAccess.ReadWrite); 
	///		
	///		tsnNew = TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian;
	///		
	///	    elist.Iterate(new StreamEvent(this.WriteCallback));				
	///		foreach (DictionaryEntry de in elist)
	///		{			
	///			tag = (uint) de.Key;
	///			if (tag >= 196608)
	///			{
	///				break;
	///			}
	///			
	///			if (!tsnCurrent.Explicit)
	///			{
	///				WriteMetaHeaderAs(ref stm, de, de.Value, tag, 
	///					TransferSyntax.WellKnownTSNs.ImplicitVrLittleEndian, 
	///					tsnNew, null);
	///				continue;
	///			}
	///							
	///			WriteMetaHeaderAs(ref stm, de, de.Value, tag, 
	///				TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian,
	///				tsnNew, null);
	///	    }
	///	</example>
	public sealed class StreamWriter
	{
		/// <summary>
		/// Keeps track of offsets and relative sizes of the dicom packets.
		/// </summary>
		/// <remarks>
		///		This information may be useful to map events in raw daa to
		///		elements of the DICOM standard MetaData
		/// </remarks>
		public sealed class OffsetSize
		{
			/// <summary>
			/// Absolute offset of the packet.
			/// </summary>
			/// <value>Unsigned integer value in bytes.</value>
			/// <remarks>Use 0 as an invalid value.</remarks>
			public uint Offset;
			/// <summary>
			/// Relative size of the packet.
			/// </summary>
			/// <value>Unsigned integer value in bytes.</value>
			/// <remarks>Use 0 as an invalid vlaue.</remarks>
			public uint Size;
		}

		/// <summary>
		/// Shared dictionary used to recover the VR of elements whose stored VR is -1.
		/// </summary>
		private static readonly DicomDictionary publicDictionary = DicomDictionary.Instance;

		/// <summary>
		/// Provides direct access to the stream.
		/// </summary>
		/// <value>Returns a non-NULL value.</value>
		/// <remarks>
		///		HostToNetworkOrder will reverse the order of the bytes in the data for 
		///		little endian systems,  so very custom packets may be generated in a 
		///		portable way.
		///		
		///		<strong>ATTENTION BIG ENDIAN USERS:</strong> This code has un developed and
		///		untested logic to support big endian systems. 
		/// </remarks>
		/// <example>
		///		The foloowing example writes a DICOM packet in raw format:
		///		
		///		SDWriter sd = new SDWriter();
		///		Stream stm = new FileStream("testdata\\test.raw",
		///			FileMode.Create, FileAccess.ReadWrite); 
		///		
		///		sd.Tsn = TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian;
		///		sd.Write((ushort) 8, stm);
		///		sd.Write((ushort) 0, stm);
		///		sd.Write(VR.US.ToString(), stm);
		///		sd.Write((ushort) 2, stm);
		///		sd.Write((ushort) 0, stm);			
		///		
		///		stm.Close();
		/// </example>
		public Stream BaseStream
		{
			get
			{
				return this.writer.BaseStream;
			}
		}

		/// <summary>
		/// Gets/sets the transfer syntax to use to get/set the encoding context.
		/// </summary>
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

		/// <summary>
		/// Created once in the constructor; every Write overload goes through it, so all output
		/// lands on the stream given there.
		/// </summary>
		private BinaryWriter writer = null;
		private TransferSyntax tsn = null;
		/// <summary>
		/// Defaults to undefined-length sequences with item and sequence delimiters.
		/// </summary>
		private bool emitExpliciteSequenceLength = false;
		private bool emitPixelDataOffsetTable = true;

		/// <summary>
		///		Constructs a stream for writing DICOM packet information.
		/// </summary>
		/// <param name="stream">Any valid .Net stream object.</param>
		/// <param name="tsn">Tranafer syntax form specifies encoding context.</param>
		public StreamWriter(Stream stream, TransferSyntax tsn)
		{
			this.writer = new BinaryWriter(stream, 
				System.Text.Encoding.ASCII);
			this.tsn = tsn;
		}

		/// <summary>
		/// Toggles serialized size of sequence items, DELIMITITION items, etc.
		/// </summary>
		/// <remarks>
		///		Should be true when writing both packets and items for offsets, and
		///		false when writing items only to emit delimiters.
		/// </remarks>
		public bool EmitExpliciteSequenceLength
		{
			get
			{
				return this.emitExpliciteSequenceLength;
			}
			set
			{
				this.emitExpliciteSequenceLength = value;
			}
		}

		/// <summary>
		/// Toggles serialized presence of offset table for pixel data.
		/// </summary>
		/// <remarks>
		/// Should be false to save converted DICOM because offsets change and need
		/// to be recalculated.
		/// </remarks>
		public bool EmitPixelDataOffsetTable
		{
			get
			{
				return this.emitPixelDataOffsetTable;
			}
			set
			{
				this.emitPixelDataOffsetTable = value;
			}
		}

		/// <summary>
		/// Calculates the encoded size requirements for a given data set.
		/// </summary>		
		/// <param name="elist">The data set to calculate.</param>
		/// <param name="tsn">Transfer syntax specifies encoding context.</param>
		/// <param name="EmitExpliciteSequenceLength"></param>
		/// <param name="EmitPixelDataOffsetTable"></param>
		/// <returns>Total size in bytes.</returns>
		public static uint CalculateGroupLength(MetaData elist, TransferSyntax tsn, 
			bool EmitExpliciteSequenceLength, bool EmitPixelDataOffsetTable)
		{
			uint total = 0;
			
			foreach (DictionaryEntry de in elist)
			{
				total += CalculateEncodeSize(de, tsn, true, EmitExpliciteSequenceLength,
					EmitPixelDataOffsetTable);
			}

			return total;
		}

		/// <summary>
		/// Calculates the encoded size requirements for a given data set.
		/// </summary>		
		/// <param name="de">The data item to calculate.</param>
		/// <param name="banner">
		///		True if the banner size mjust be included in the calculation.
		///		The banner fields are required    when embedded in a sequence, 
		///		but is optional for the meta data packets.
		/// </param>
		/// <param name="tsn">Transfer syntax specifies encoding context.</param>
		/// <param name="EmitExpliciteSequenceLength"></param>
		/// <param name="EmitPixelDataOffsetTable"></param>
		/// <returns>Total size in bytes.</returns>
		public static uint CalculateEncodeSize(DictionaryEntry de, TransferSyntax tsn,
			bool banner, bool EmitExpliciteSequenceLength, bool EmitPixelDataOffsetTable)
		{
			uint total = 0;
			MetaData.MDItem mds = (MetaData.MDItem) de.Value;
			VR vr;

			int a = mds.VR;
			// A VR of -1 means "look it up by tag"; an element that is unknown to the dictionary
			// counts as zero bytes here and Write skips it, so the two stay consistent.
			if (a == -1)
			{
				IMetaTag tag = StreamWriter.publicDictionary.GetTag((uint) de.Key);
				if (tag != null)
				{
					vr = (VR) tag.VR;
				}
				else
				{
					return total;
				}
			}
			else
			{
				vr = (VR) a;
			}

			int vm = 1;
			// Array items give the value multiplicity; any other item counts as a single value.
			if (mds.Item is Array)
			{
				vm = ((Array) mds.Item).Length;
			}

			if (banner)
			{
				total += 4; // tag size
				
				// Explicit VR header: 4 tag + 2 VR + either 2 length bytes, or 2 reserved plus 4
				// length bytes for OB, OW, SQ, UN, OF and UT, giving 8 or 12 bytes in all;
				// implicit VR is always 4 tag + 4 length.
				if (tsn.Vr == TransferSyntax.TVR.Explicit)
				{
					total += 2; // size of vr
					if (vr == VR.OB || vr == VR.OW || vr == VR.SQ 
						|| vr == VR.UN || vr == VR.OF || vr == VR.UT)
					{
						total += 6; // reserved pad
					}
					else
					{
						total += 2; // short size
					}
				}
				else
				{
					total += 4; // length size for implicit vr
				}
			} 

			switch(vr)
			{
				case VR.SQ:
					// Undefined-length mode ends the sequence with one 8-byte sequence delimiter.
					if (!EmitExpliciteSequenceLength)
					{
						total += 8; // sequence delimitation
					}

					if (mds.Item is Array)
					{
						// Item contents are summed with banners on, since elements inside a
						// sequence always carry full headers. Each item has an 8-byte item tag and
						// length, and in undefined-length mode an 8-byte item delimiter.
						foreach(MetaData ml in (MetaData[]) mds.Item)
						{
							total += EmitExpliciteSequenceLength ? 8u : 16u;
							foreach(DictionaryEntry v in ml)
							{
								total += StreamWriter.CalculateEncodeSize(v, 
									tsn, true, EmitExpliciteSequenceLength,
									EmitPixelDataOffsetTable);
							}
						}		
					} // end if val is an array
					else
					{
						total += EmitExpliciteSequenceLength ? 8u : 16u;
						foreach(DictionaryEntry v in (MetaData) mds.Item)
						{
							total += StreamWriter.CalculateEncodeSize(v, 
								tsn, true, EmitExpliciteSequenceLength,
								EmitPixelDataOffsetTable);
						}		
					} // end else its single
				break;

				case VR.DT:
					// DT is counted as 21 characters ("yyyyMMddHHmmss.ffffff"); an odd running
					// total is padded to even.
					total += 21;
					// The parity test is on the running total, which includes the banner when one
					// is counted; the banner is always even, so the pad decision matches the value
					// alone.
					if (total % 2 > 0)
					{
						total +=1;
					}
				break;

				case VR.DA:
					// DA is counted as 8 characters ("yyyyMMdd").
					total += 8;
					if (total % 2 > 0)
					{
						total +=1;
					}
				break;
				
				case VR.TM:
					// TM is counted as 13 characters ("HHmmss.ffffff"), padded to 14.
					total += 13;
					if (total % 2 > 0)
					{
						total +=1;
					}
				break;

				case VR.LT:
				case VR.AE:
				case VR.AS:
				case VR.CS:
				case VR.DS:
				case VR.IS:
				case VR.LO:
				case VR.PN:
				case VR.SH:
				case VR.ST:
				case VR.UI:						
					// Multi-valued strings add one backslash between values, not after the last:
					// {"AB","C"} is 2+1+1 = 4 bytes.
					int testcount = vm;
					if (mds.Item is Array)
					{
						foreach(object o in (Array) mds.Item)
						{
							// Lengths are .NET character counts; they equal the written byte count
							// only because the writer encodes ASCII, one byte per character.
							total += (uint) Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture).Length;
							if (--testcount > 0)
							{
								total += 1; // \
							}
						}							
					}
					else
					{
						total += (uint) Convert.ToString(mds.Item, System.Globalization.CultureInfo.InvariantCulture).Length;
					}

					if (total % 2 > 0)
					{
						total +=1;
					}
				break;

				case VR.SS:
				case VR.US:
					// Binary VRs have fixed widths: 2 bytes for SS/US, 8 for FD, 4 for
					// SL/UL/AT/FL, each times the multiplicity.
					total += (uint) (vm * 2);
				break;

				case VR.FD:
					total += (uint) (vm * 8);
				break;

				case VR.SL:
				case VR.UL:
				case VR.AT:  
				case VR.FL:
					total += (uint) (vm * 4);
				break;
				
				// UT is neither padded to even length here nor padded when written.
				case VR.UT:
					if (mds.Item is Array)
					{
						foreach(string t in (Array) mds.Item)
						{
							total += (uint) t.Length;
						}
					}
					else
					{
						total += (uint) ((string) mds.Item).Length;
					}
				break;

				case VR.OB:
				case VR.OW:
				case VR.OF:
					// Encapsulated pixel data has no fixed size, so sizing it under a compressed
					// transfer syntax throws rather than returning a wrong length.
					if ((uint) de.Key == DicomDictionary.PIXEL_DATA.Tag && tsn.Compressed)
					{
						throw new NotImplementedException("DICOM Compressed pixel data"); 
					}
					else
					{
						total += (uint) ((byte[]) mds.Item).Length;
					}
				break;

				default:
					// Other VRs must hold a byte array; its length is used as is, with no
					// even-length padding.
					if (vm > 0)
					{
						total += (uint) ((byte[]) mds.Item).Length;
					}
				break;
			}
			return total;
		}

		/// <summary>
		/// The writer
		/// </summary>
		/// <param name="e">Standard Dictionary type for storing public tag info.</param>
		private void EncodeSequence(DictionaryEntry e)
		{
			// Explicit lengths come from the size calculation, so the calculation and the bytes
			// written here must stay in step or readers will misparse what follows.
			if (this.emitExpliciteSequenceLength)
			{
				WritePreface((uint) e.Key, 
					CalculateEncodeSize(e, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable),
					VR.SQ);
			}
			else
			{
				// 0xFFFFFFFF is the undefined length; the sequence must then end with a sequence
				// delimiter.
				WritePreface((uint) e.Key, 0xFFFFFFFF, VR.SQ);
			}

			MetaData.MDItem mds = (MetaData.MDItem) e.Value;
			MetaData[] els;

			// A single data set item is wrapped so that single and multi-item sequences share one
			// loop.
			if (mds.Item is MetaData)
			{
				els = new MetaData[1];
				els[0] = (MetaData) mds.Item;
			}
			else
			{
				els = (MetaData[]) mds.Item;
			}

			foreach(MetaData el in els)
			{
				uint val;
				// An item's explicit length is the sum of its elements with their headers.
				if (this.emitExpliciteSequenceLength)
				{
					val = 0;

					foreach(DictionaryEntry v in el)
					{
						val += CalculateEncodeSize(v, 
							tsn, true, 
							this.emitExpliciteSequenceLength,
							this.emitPixelDataOffsetTable);
					}

					// Item and delimiter tags pass through WritePreface's delimiter branch, so
					// they get tag plus a 4-byte length and never a VR, whatever the transfer
					// syntax.
					WritePreface(DicomDictionary.ITEM_DELIMITATION_TAG.Tag,
						val, VR.SQ);							
				}
				else
				{
					WritePreface(DicomDictionary.ITEM_DELIMITATION_TAG.Tag, 
						0xFFFFFFFF, VR.SQ);
				}

				foreach(DictionaryEntry v in el)
				{
					MetaData.MDItem it = (MetaData.MDItem) v.Value;

					// Nested item values are written as sequences even if their stored VR says
					// otherwise.
					if (it.Item is MetaData || it.Item is MetaData[])
					{
						this.EncodeSequence(v);
					}
					else
					{
						this.Write(v, null);
					}

				}

				// Each undefined-length item gets its own delimiter, matching the 8 bytes counted
				// per delimiter in the size calculation.
				if (!this.emitExpliciteSequenceLength)
				{
					WritePreface(DicomDictionary.ITEM_DELIMITATION_ITEM.Tag,
						0, VR.SQ);
				}

			}

			if (!this.emitExpliciteSequenceLength)
			{
				WritePreface(DicomDictionary.SEQUENCE_DELIMITATION_ITEM.Tag,
				0, VR.SQ);
			}
		}

		/// <summary>
		/// Records where an element's value starts; callers invoke it right after the header so
		/// Offset points at the value bytes.
		/// </summary>
		private void SetOffset(uint tag, uint size, IDictionary offsets)
		{
			if (offsets == null)
			{
				return;
			}
			OffsetSize info = new OffsetSize();
			info.Offset = (uint) this.writer.BaseStream.Position;
			info.Size = size;
			// Hashtable.Add throws on a duplicate tag, so one offsets table must not see the same
			// tag twice.
			offsets.Add(tag, info);
		}

		/// <summary>
		/// Writes a date set from an encoded element in stream mode.
		/// </summary>
		/// <remarks>
		///		This method performs the same actions as the Write methods, except 
		///		that it interprets an encoded direcory entry instead of several 
		///		parameters.
		///		
		///		See the remarks for the Write methods for technical details
		///		and usage notes.
		///		
		/// </remarks>
		/// <param name="de">Standard Dictionary type for storing public tag info.</param>
		/// <param name="offsets">Table of packets is created when not null.</param>
		public void Write(DictionaryEntry de, IDictionary offsets)
		{
			MetaData.MDItem mds = (MetaData.MDItem) de.Value;
			VR vr;

			int a = mds.VR;
			if (a == -1)
			{
				IMetaTag tag = StreamWriter.publicDictionary.GetTag((uint) de.Key);
				if (tag != null)
				{
					vr = (VR) tag.VR;
				}
				else
				{
					// Elements with no stored VR and no dictionary entry are skipped silently.
					return;
				}
			}
			else
			{
				vr = (VR) a;
			}

			int vm = 1;
			if (mds.Item is Array)
			{
				vm = ((Array) mds.Item).Length;
			}
			
			if (vr == VR.SQ)
			{
				this.EncodeSequence(de);
				return;
			}

			switch(vr)
			{
				case VR.DT:
					// Each case writes its header with the length from CalculateEncodeSize, so the
					// value bytes written below must add up to that length.
					uint sz = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz, vr);
					this.SetOffset((uint) de.Key, sz, offsets);

					uint i = 0;
					// This format produces exactly 21 characters, matching the size counted for
					// DT.
					string theDate = ((DateTime) mds.Item).ToString("yyyyMMddHHmmss.ffffff");
					this.Write(theDate);
					i += (uint) theDate.Length;

					if (i % 2 > 0)
					{
						this.Write((byte) 0);
					}
				break;

				case VR.DA:
					uint sz1 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz1, vr);
					this.SetOffset((uint) de.Key, sz1, offsets);

					uint j = 0;
					string theDate1 = ((DateTime) mds.Item).ToString("yyyyMMdd");
					this.Write(theDate1);
					j += (uint) theDate1.Length;

					if (j % 2 > 0)
					{
						this.Write((byte) 0);
					}
				break;
				
				case VR.TM:
					uint sz2 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz2, vr);
					this.SetOffset((uint) de.Key, sz2, offsets);

					uint k = 0;
					string theTime = ((DateTime) mds.Item).ToString(
						"HHmmss.ffffff");
					this.Write(theTime);
					k += (uint) theTime.Length;
					if (k % 2 > 0)
					{
						this.Write((byte) 0);
					}
				break;

				case VR.AE:
				case VR.CS:
				case VR.AS:
				case VR.DS:
				case VR.IS:
				case VR.LO:
				case VR.LT:
				case VR.PN:
				case VR.SH:
				case VR.ST:
				case VR.UI:
					uint sz3 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz3, vr);
					this.SetOffset((uint) de.Key, sz3, offsets);

					uint m = 0;

					int testcount = vm;
					if (mds.Item is Array)
					{
						foreach(object o in (Array) mds.Item)
						{
							string x = Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
							this.Write(x);
							m += (uint) x.Length;
							if (--testcount > 0)
							{
								this.Write("\\");
								m += 1;
							}
						}							
					}
					else
					{
						string x = Convert.ToString(mds.Item, System.Globalization.CultureInfo.InvariantCulture);
						this.Write(x);
						m += (uint) x.Length;
					}

					if (m % 2 > 0)
					{
						// Odd-length strings get one pad byte: NUL for UI, space for the other
						// text VRs; the calculated size already includes it.
						this.Write((vr == VR.UI) ? (byte) 0 : (byte) 0x20);
						// pad with space except for UIDs
					}
				break;

				case VR.US:
					uint sz4 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz4, vr);
					this.SetOffset((uint) de.Key, sz4, offsets);

					if (mds.Item is Array)
					{
						// US and SS values are unboxed as int before narrowing, so the items must
						// be boxed ints; a boxed ushort or short would throw on the cast.
						foreach(int v in (Array) mds.Item)
						{
							this.Write((ushort) v);
						}
					}	
					else
					{
						this.Write((ushort) (int) mds.Item);
					}

				break;

				case VR.SS:
					uint sz5 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz5, vr);
					this.SetOffset((uint) de.Key, sz5, offsets);

					if (mds.Item is Array)
					{
						foreach(int v in (Array) mds.Item)
						{
							this.Write((short) v);
						}
					}	
					else
					{
						this.Write((short) (int) mds.Item);
					}

				break;

				case VR.AT:
					uint sz6 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz6, vr);
					this.SetOffset((uint) de.Key, sz6, offsets);

					if (mds.Item is Array)
					{
						foreach(uint val in (Array) mds.Item)
						{
							// AT stores group in the high 16 bits and element in the low 16; each
							// half is written as a separate 16-bit value, group first.
							this.Write((ushort) (val >> 16));
							this.Write((ushort) ((val << 16) >> 16));
						}
					}	
					else
					{
						uint val = (uint) mds.Item;
						this.Write((ushort) (val >> 16));
						this.Write((ushort) ((val << 16)  >> 16));
					}
				break;

				case VR.FD:
					uint sz7 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz7, vr);
					this.SetOffset((uint) de.Key, sz7, offsets);

					if (mds.Item is Array)
					{
						foreach(double v in (Array) mds.Item)
						{
							this.Write(v);
						}
					}	
					else
					{
						this.Write((double) mds.Item);
					}

				break;

				case VR.FL:
					uint sz8 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz8, vr);
					this.SetOffset((uint) de.Key, sz8, offsets);

					if (mds.Item is Array)
					{
						// FL values are held as doubles and narrowed to 4-byte floats on output.
						foreach(double v in (Array) mds.Item)
						{
							this.Write((float) v);
						}
					}	
					else
					{
						this.Write((float) (double) mds.Item);
					}

				break;

				case VR.SL:
					uint sz9 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz9, vr);
					this.SetOffset((uint) de.Key, sz9, offsets);

					if (mds.Item is Array)
					{
						foreach(int v in (Array) mds.Item)
						{
							this.Write(v);
						}
					}	
					else
					{
						this.Write((int) mds.Item);
					}

				break;

				case VR.UL:
					uint sz10 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz10, vr);
					this.SetOffset((uint) de.Key, sz10, offsets);
					
					if (mds.Item is Array)
					{
						foreach(uint v in (Array) mds.Item)
						{
							this.Write(v);
						}
					}	
					else
					{
						this.Write((uint) mds.Item);
					}
				break;

				case VR.UT:
					uint sz11 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz11, vr);
					this.SetOffset((uint) de.Key, sz11, offsets);

					this.Write((string) mds.Item);
				break;

				case VR.OB:
				case VR.OW:
				case VR.OF:
					if ((uint) de.Key == DicomDictionary.PIXEL_DATA.Tag && tsn.Compressed)
					{
						// Encapsulated pixel data uses undefined length, then an empty
						// offset-table item, one fragment item holding all the bytes, and a
						// sequence delimiter.
						this.WritePreface((uint) de.Key, 0xFFFFFFFF, vr);

						// Only the empty offset table is supported; asking for a populated one
						// throws.
						if (!this.EmitPixelDataOffsetTable)
						{
							this.WritePreface(
								DicomDictionary.ITEM_DELIMITATION_TAG.Tag,
								0, vr);
						}							
						else
						{
							throw new NotImplementedException("DICOM Offset tables in DICOM Writer");
						}

						byte[] arr = (byte[]) mds.Item;
						this.WritePreface(
							DicomDictionary.ITEM_DELIMITATION_TAG.Tag,
							(uint) arr.Length, vr);
						this.Write(arr);

						// signal end
						this.WritePreface(
							DicomDictionary.SEQUENCE_DELIMITATION_ITEM.Tag,
							0, vr);
					}
					else
					{
						uint sz13 = CalculateEncodeSize(de, tsn, false,
							this.emitExpliciteSequenceLength,
							this.emitPixelDataOffsetTable);
						WritePreface((uint) de.Key, sz13, vr);
						this.SetOffset((uint) de.Key, sz13, offsets);

						byte[] arr = (byte[]) mds.Item;					
						this.Write(arr);				
					}
				break;

				default:
					uint sz14 = CalculateEncodeSize(de, tsn, false,
						this.emitExpliciteSequenceLength,
						this.emitPixelDataOffsetTable);
					WritePreface((uint) de.Key, sz14, vr);
					this.SetOffset((uint) de.Key, sz14, offsets);
					// Default VRs are written as raw bytes with no even-length padding.
					this.Write((byte[]) mds.Item);
				break;
			}
		}

		/// <summary>
		/// Writes selected Tags encodings from this to provided stream.
		/// </summary>
		/// <param name="elist">Standard Dictionary type for storing public tag info.</param>
		/// <param name="startTag">Use this tag value to skip any packet.</param>
		/// <param name="offsets">
		///		Offset table is created when this array is not null.
		/// </param>
		/// <example>
		///	This example was is the continuation of the SDWriter class example.
		/// 
		/// elist.Iterate(new StreamEvent(this.WriteCallback));
		/// 
		/// // write the special 0x1000 series out in original tsn format
		/// 
		/// tsnCurrent	= TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian;
		///	tsnNew		= TransferSyntax.WellKnownTSNs.ExplicitVrLittleEndian;
		///	       
		///	this.log("\r\nwriting 1000 series:");
		///	elist.Iterate(new StreamEvent(this.WriteCallback));		
		/// </example>
		public void Write(MetaData elist, uint startTag, out IDictionary offsets)
		{
			offsets = new Hashtable();
			foreach (DictionaryEntry de in elist)
			{
				if ((uint) de.Key >= startTag)
				{					
					Write(de, offsets);
				}
			}
		}

		/// <summary>
		/// Writes selected Tags encodings from this to provided stream.
		/// </summary>
		/// <param name="elist">Standard Dictionary type for storing public tag info.</param>
		/// <param name="startTag">Use this tag value to skip any packet.</param>
		public void Write(MetaData elist, uint startTag)
		{
			foreach (DictionaryEntry de in elist)
			{
				if ((uint) de.Key >= startTag)
				{					
					Write(de, null);
				}
			}
		}
		#region Type Stream Writers

		/// <summary>
		/// Writes a VR element from the standard DICOM enumeration.
		/// </summary>
		/// <param name="vr">
		///		A DICOM value representation represented as standard enumaeration.
		/// </param>
		public void Write(VR vr)
		{
			this.Write(vr.ToString());
		}

		/// <summary>
		/// Writes a DICOM package header.
		/// </summary>
		/// <param name="tag">DICOM Tag field.</param>
		/// <param name="size">Size of the package that follows.</param>
		/// <param name="vr">
		///		VR.XX enumeration value that represents the type of data package to follow.
		/// </param>
		/// <remarks>
		///		This method writes a package preffix to the stream.
		///		It follows the changes in the encoding context.</remarks>
		public void WritePreface(uint tag, uint size, VR vr)
		{
			ushort group = (ushort) (tag >> 16);
			this.Write(group);
			
			// Shifting left then right by 16 leaves only the low 16 bits, the element number.
			ushort element = (ushort) ((tag << 16) >> 16);
			this.Write(element);

			// Item and delimiter tags always take a 4-byte length with no VR, in both explicit and
			// implicit syntaxes.
			if ( tag == DicomDictionary.SEQUENCE_DELIMITATION_ITEM.Tag ||
				tag == DicomDictionary.ITEM_DELIMITATION_ITEM.Tag ||
				tag == DicomDictionary.ITEM_DELIMITATION_TAG.Tag)
			{
				this.Write(size);
			}
			else if (tsn.Vr == TransferSyntax.TVR.Explicit)
			{
				this.Write(vr.ToString());
				if (vr == VR.OB || vr == VR.OW || vr == VR.SQ || vr == VR.UN || vr == VR.OF || vr == VR.UT)
				{
					this.writer.Write((byte) 0);
					this.writer.Write((byte) 0);
					this.Write(size);
				}
				else
				{
					// Short-form explicit VRs store a 16-bit length, so any size above 65535 is
					// truncated here.
					this.Write((ushort) size);
				}
			}
			else
			{
				this.Write(size);
			}
		}

		/// <summary>
		/// Writes a 1 byte integer type value to the stream
		/// </summary>
		/// <param name="val">The 1 byte value.</param>		
		public void Write(byte val)
		{
			this.writer.Write(val);
		}

		/// <summary>
		/// Writes a 1 bool type value to the stream
		/// </summary>
		/// <param name="val">The 1 byte value.</param>
		/// <remarks>Writes 1 if true and 0 if false.</remarks>
		public void Write(bool val)
		{
			this.writer.Write(val);
		}

		/// <summary>
		/// Writes a 2 byte integer type value to the stream
		/// </summary>
		/// <param name="val">The 2 byte value.</param>
		/// <remarks>Performs an endian swap when needed.</remarks>
		public void Write(short val)
		{
			if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
			{
				this.writer.Write(val);
			}
			else
			{
				// Big-endian output swaps through IPAddress.HostToNetworkOrder, which yields
				// big-endian bytes only on a little-endian host.
				this.writer.Write(IPAddress.HostToNetworkOrder(val));
			}
		}

		/// <summary>
		///  Writes a 2 byte unsigned integer type value to the stream
		/// </summary>
		/// <param name="val">The 2 byte u-value.</param>
		/// <remarks>Performs an endian swap when needed.</remarks>
		public void Write(ushort val)
		{
			if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
			{
				this.writer.Write(val);
			}
			else
			{
				this.writer.Write(IPAddress.HostToNetworkOrder((short) val));
			}
		}

		/// <summary>
		/// Writes a 4 byte unsigned integer type value to the stream
		/// </summary>
		/// <param name="val">The 4 byte u-value.</param>
		/// <remarks>Performs an endian swap when needed.</remarks>
		public void Write(uint val)
		{
			if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
			{
				this.writer.Write(val);
			}
			else
			{
				this.writer.Write(IPAddress.HostToNetworkOrder((int) val));
			}
		}

		/// <summary>
		/// Writes a 4 byte integer type value to from the stream
		/// </summary>
		/// <param name="val">The 4 byte value.</param>
		/// <remarks>Performs an endian swap when needed.</remarks>
		public void Write(int val){
			if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
			{
				this.writer.Write(val);
			}
			else
			{
				this.writer.Write(IPAddress.HostToNetworkOrder(val));
			}
		}

		/// <summary>
		/// Writes a 8 byte integer type value from the stream
		/// </summary>
		/// <param name="val">The 8 byte value.</param>
		/// <remarks>Performs an endian swap when needed.</remarks>
		public void Write(ulong val){
			if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
			{
				this.writer.Write(val);
			}
			else
			{
				this.writer.Write(IPAddress.HostToNetworkOrder((long) val));
			}
		}

		/// <summary>
		/// Writes a 8 byte integer type addr to from the stream
		/// </summary>
		/// <param name="val">The 8 byte value.</param>
		/// <remarks>Performs an endian swap when needed.</remarks>
		public void Write(long val){
			if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
			{
				this.writer.Write(val);
			}
			else
			{
				this.writer.Write(IPAddress.HostToNetworkOrder(val));
			}
		}

			/// <summary>
			/// Writes a 8 byte double
			///  value from the stream
			/// </summary>
			/// <param name="val">The 8 byte value.</param>
			/// <remarks>Performs an endian swap when needed.</remarks>
			unsafe public void Write(double val){
				if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				{
					this.writer.Write(val);
				}
				else
				{
					// The double's bits are reinterpreted as a long and swapped;
					// NetworkToHostOrder gives the same swap as HostToNetworkOrder.
					long v = IPAddress.NetworkToHostOrder(*((long*) &val));
					this.writer.Write(v);
				}
			}

			/// <summary>
			/// Writes a 4 byte float
			///  value from the stream
			/// </summary>
			/// <param name="val">The 4 byte value.</param>
			/// <remarks>Performs an endian swap when needed.</remarks>
			unsafe public void Write(float val){
				if (tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				{
					this.writer.Write(val);
				}
				else
				{
						int v = IPAddress.NetworkToHostOrder(*((int*) &val));
						this.writer.Write(v);
				}
			}

			/// <summary>
			/// Writes an 8 bit char string to the stream
			/// </summary>
			/// <param name="val">8 bit char string to write</param>
			public void Write(string val){
        
				// The char array is encoded by the writer's ASCII encoding; the length prefix
				// BinaryWriter.Write(string) would add is avoided.
				this.writer.Write(val.ToCharArray());
			}

			/// <summary>
			/// Writes an 8 bit char array value to the stream
			/// </summary>
			/// <param name="chars">8 bit char array to write</param>
			public void Write(char[] chars){
				this.writer.Write(chars);
			}

			/// <summary>
			/// Writes a sequence of bytes to the stream.
			/// </summary>
			/// <param name="bytes">The byte array to write.</param>	
			public void Write(byte[] bytes){
				this.writer.Write(bytes);
			}

		/// <summary>
		/// Writes a range of bytes to the stream.
		/// </summary>
		/// <param name="bytes">The byte array to acquire.</param>
		/// <param name="offset">First element to write from.</param>
		/// <param name="count">Number of elements to write.</param>
		public void Write(byte[] bytes, int offset, int count)
		{
			this.writer.Write(bytes, offset, count);
		}
		#endregion
	} // end of StreamWriter class
} // end of namespace

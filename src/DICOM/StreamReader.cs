using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Net;
using System.Collections.Generic;
using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.Dicom
{
	/// <summary>
	/// Reads DICOM data elements from a stream. Tsn sets the byte order and whether VRs are
	/// explicit; a null Tsn reads as big-endian with implicit VR.
	/// </summary>
	public sealed class StreamReader
	{
		/// <summary>
		/// If true, it will skip the element if error occurs during reading that element
		/// Default is false;
		/// </summary>
		public bool IgnoreErrors
		{
			get{return ignoreErrors;}
			set{ignoreErrors = value;}
		}
		/// <summary>
		/// Supplies the VR whenever the stream does not carry one.
		/// </summary>
		private static readonly DicomDictionary publicDictionary = DicomDictionary.Instance;
		/// <summary>
		/// BaseStream of this StreamReader
		/// </summary>
		public Stream BaseStream
		{
			get{return reader.BaseStream;}
		}
		/// <summary>
		/// TransferSyntax to be used for this reading session
		/// </summary>
		public TransferSyntax Tsn
		{
			get{return tsn;}
			set{tsn = value;}
		}
		/// <summary>
		/// true if thumbnail is to be loaded while reading
		/// default value is false
		/// </summary>
		public bool LoadThumbnail
		{
			get{return this.loadThumbnail;}
			set{this.loadThumbnail = value;}
		}
		/// <summary>
		/// Load pixel data while reading from stream
		/// Default value is false
		/// </summary>
		public bool LoadPixelData
		{
			get{return this.loadPixelData;}
			set{this.loadPixelData = value;}
		}
		System.IO.BinaryReader reader;
		bool ignoreErrors = false;
		TransferSyntax tsn = null;
		private DicomTextEncoding textEncoding = new DicomTextEncoding();
		bool loadThumbnail = false;
		bool loadPixelData = false;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="stream">Any open .NET Stream</param>
		/// <param name="tsn">Transfer Syntax</param>
		public StreamReader(Stream stream, TransferSyntax tsn)
		{
			// The ASCII encoding applies to ReadChars only.
			this.reader = new BinaryReader(stream, System.Text.Encoding.ASCII);
			this.tsn = tsn;
		}
		#region reading methods

		/// <summary>
		/// Very low level method used to read numeric values
		/// It takes endian ordering into consideration
		/// </summary>
		public ushort ReadUInt16()
		{
			// BinaryReader always reads little-endian. For a big-endian syntax, or a null Tsn,
			// NetworkToHostOrder swaps the bytes on a little-endian host: bytes 01 02 read as
			// 0x0201 and become 0x0102.
			if(tsn!=null && tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				return reader.ReadUInt16();
			return (ushort)IPAddress.NetworkToHostOrder((short)reader.ReadUInt16());
		}
		/// <summary>
		/// Very low level method used to read numeric values
		/// It takes endian ordering into consideration
		/// </summary>
		public short ReadInt16()
		{
			if(tsn!=null && tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				return reader.ReadInt16();
			return IPAddress.NetworkToHostOrder(reader.ReadInt16());
		}
		/// <summary>
		/// Very low level method used to read numeric values
		/// It takes endian ordering into consideration
		/// </summary>
		public int ReadInt32()
		{
			if(tsn!=null &&  tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				return reader.ReadInt32();
			return IPAddress.NetworkToHostOrder(reader.ReadInt32());
		}
		/// <summary>
		/// Very low level method used to read numeric values
		/// It takes endian ordering into consideration
		/// </summary>
		public uint ReadUInt32()
		{
			if(tsn!=null && tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				return reader.ReadUInt32();
			return (uint)IPAddress.NetworkToHostOrder((int)reader.ReadUInt32());
		}
		/// <summary>
		/// Very low level method used to read numeric values
		/// It takes endian ordering into consideration
		/// </summary>
		public float ReadSingle()
		{
			if(tsn!=null && tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				return reader.ReadSingle();
			float value = reader.ReadSingle();
			unsafe
			{
				// IPAddress has no float overload, so the float's bits are swapped as an int and
				// then reinterpreted.
				int i_value = IPAddress.NetworkToHostOrder(*(int*)&value);
				return *(float*)&i_value;
			}
		}
		/// <summary>
		/// Very low level method used to read numeric values
		/// It takes endian ordering into consideration
		/// </summary>
		public double ReadDouble()
		{
			if(tsn!=null && tsn.Endian == TransferSyntax.ENDIAN.LittleEndian)
				return reader.ReadDouble();
			double value = reader.ReadDouble();
			unsafe
			{
				long i_value = IPAddress.NetworkToHostOrder(*(long*)&value);
				return *(double*)&i_value;
			}

		}
		
		/// <summary>
		/// Low level method used for reading bytes
		/// </summary>
		public byte ReadByte()
		{
			return reader.ReadByte();
		}
		/// <summary>
		/// Low level method used for reading bytes
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			return reader.ReadBytes(count);
		}
		/// <summary>
		/// low level method used for reading chars
		/// </summary>
		public char[] ReadChars(int count)
		{
			// Decodes with the reader's ASCII encoding, not the specific character set.
			return reader.ReadChars(count);
		}
		/// <summary>
		/// Low level method used for reading plain strings
		/// </summary>
		public string ReadString(int count)
		{
			string str;
            byte[] bytes = reader.ReadBytes(count);
            unsafe
            {
                fixed (byte* pBytes = bytes)
                {
                    // Decodes with the current specific character set rather than the reader's
                    // ASCII encoding.
                    str = new string((sbyte*)pBytes, 0, bytes.Length, textEncoding.Encoding);
                }
            }
			return str;
		}
		private void CheckRemaining(uint count)
		{
			Stream s = reader.BaseStream;
			// Only seekable streams are checked.
			if(s.CanSeek && count > s.Length - s.Position)
			{
				throw new ApplicationException("Invalid size:" + count + " would exceed stream length. current stream position:" + s.Position);
			}
		}
		private MetaData[] DecodeSequence(uint size)
		{
			// A Specific Character Set inside an item changes textEncoding. The outer set is
			// restored on exit so that elements after the sequence decode as before.
			string oldDcs = textEncoding.DicomCharacterSet;

			try
			{
				// each item of a Sequence is a MetaData
				ArrayList items = new ArrayList();
				uint nitem = 0;
				uint itag = 0;
				uint ivr = uint.MaxValue;
				uint temp;
				MetaData item;
				// size counts down in unsigned arithmetic. With an undefined length it starts at
				// uint.MaxValue, so only the sequence delimitation tag stops the loop.
				while(size>0)
				{
					temp = GetPreface(ref itag, ref nitem, ref ivr);
					size -= temp;
					if(itag == DicomDictionary.SEQUENCE_DELIMITATION_ITEM.Tag)
					{
						break;
					}
					// Each item must open with the item tag, and nitem then holds that item's
					// length.
					if(itag != DicomDictionary.ITEM_DELIMITATION_TAG.Tag)
					{
						throw new ApplicationException("Invalid sequence item: missing item delimitation tag");
					}
					item = new MetaData();
					while(nitem > 0)
					{
						uint t_size = 0;
						temp = GetPreface(ref itag, ref t_size, ref ivr);
						long valueStart = reader.BaseStream.Position;
						// A sequence delimiter inside an item ends the whole sequence.
						if(itag == DicomDictionary.SEQUENCE_DELIMITATION_ITEM.Tag)
						{
							size = 0;
							break;
						}
						// Header bytes come off both the item budget and the sequence budget. The
						// value bytes are deducted after they are read.
						nitem -= temp;
						size -= temp;
						if(itag == DicomDictionary.ITEM_DELIMITATION_ITEM.Tag)
						{
							break;
						}
						// A tag unknown under implicit syntax keeps its raw bytes as UN rather
						// than failing.
						if(ivr == uint.MaxValue)
						{
							if(reader.BaseStream.Position + t_size > reader.BaseStream.Length)
							{
								throw new ApplicationException("Unknown tag:" + itag + ":With invalid size that would exceed stream lenght. current stream position:" + reader.BaseStream.Position);
							}
							item.SetUnsafe(itag, ReadBytes((int)t_size), (int)VR.UN);
						}
						else
						{
							MakeElement(item, itag, t_size, (VR)ivr);
						}

						// the bytes read, which an undefined length does not tell
						t_size = (uint)(reader.BaseStream.Position - valueStart);
						nitem -= t_size;
						size -= t_size;
					}
					items.Add(item);
				}

				MetaData[] innerret = new MetaData[items.Count];
				items.CopyTo(innerret, 0);
				return innerret;
			} 
			finally
			{
				textEncoding.DicomCharacterSet = oldDcs;
			}
		}
		/// <summary>
		/// Makes a DICOM elemet from this streamreader's internal stream data
		/// </summary>
		/// <param name="pse">destination collection</param>
		/// <param name="tag">tag of the element</param>
		/// <param name="size">size of the element</param>
		/// <param name="vr">value representation</param>
		public void MakeElement(MetaData pse, uint tag, uint size, VR vr)
		{
			if(vr == VR.SQ)
			{
				// The sequence is always decoded to move the stream past it. An icon image
				// sequence is kept only when LoadThumbnail is set.
				MetaData[] mda =  DecodeSequence(size);
				if(tag != DicomDictionary.ICON_IMAGE_SEQUENCE.Tag || this.loadThumbnail)
					pse.SetUnsafe(tag, mda, (int)vr);
				return;
			}
			try
			{
				// A zero length stores nothing.
				if(size>0)
				{
					// uint.MaxValue means undefined length, which has no byte count to check.
					if(size != uint.MaxValue)
					{
						CheckRemaining(size);
					}
					// value is not sequence, read values which are all primitives
					switch (vr)
					{
					case VR.AT:	//array of enums for tags
						if((size % 4) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for AT element");
						}
						uint[] tags = new uint[size/4];
						for (int i=0; i < (size/4); i++)
						{
							uint group = ReadUInt16();
							uint element = ReadUInt16();
							// Group and element each follow the stream's byte order. Group 0x0028
							// with element 0x0010 gives 0x00280010.
							tags[i] = (group << 16) | element;
						}
						pse.SetUnsafe(tag, tags, (int)vr);
						break;
					case VR.FL:
						if((size % 4) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for FL element");
						}
						// FL values are widened to double for storage.
						double[] ft  = new double[size/4];
						for (int i=0; i<(size/4); i++)
						{
							ft[i] = ReadSingle();
						}
						pse.SetUnsafe(tag, ft, (int)vr);
						break;
					case VR.OF:
						if((size % 4) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for FL element");
						}
						// OF is kept as raw bytes in stream order, without byte swapping.
						pse.SetUnsafe(tag, reader.ReadBytes((int)size), (int)vr);
						break;
					case VR.FD:
						if((size % 8) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for FD element");
						}
						double[] ds = new double[size/8];
						for (int i=0; i<(size/8); i++)
						{
							ds[i] = ReadDouble();
						}
						pse.SetUnsafe(tag, ds, (int)vr);
						break;
					case VR.OB:	//array of bytes
					case VR.OW:
						if(size == uint.MaxValue)
						{
							// Value has undefined length
							// MUST be PixelData tag
							ushort value_1;				
							ushort value_2;				
							value_1 = ReadUInt16();
							value_2 = ReadUInt16();
							uint item_size = ReadUInt32();
							uint item_tag_value = ((uint)value_1 << 16) | value_2;
							// BASIC OFFSET TABLE
							if(item_size > 0)
							{	
								// The first item is the basic offset table. Its 4-byte entries are
								// read and discarded; a 16-byte table holds 4 offsets.
								uint value_count = item_size /4;
								for(int i=0; i < value_count; i++)
								{
									ReadUInt32();
								}

							}
							// Each following item is one fragment, up to the sequence delimitation
							// tag.
							while(true)
							{
								value_1 = ReadUInt16();
								value_2 = ReadUInt16();
								item_size = ReadUInt32();
								item_tag_value = ((uint)value_1 << 16) | value_2;
								if(item_tag_value == DicomDictionary.SEQUENCE_DELIMITATION_ITEM.Tag)
								{
									// OK read to end
									break;
								}
								else if (item_tag_value != DicomDictionary.ITEM_DELIMITATION_TAG.Tag)
								{
									throw new ApplicationException("Tag must be ITEM_DELIMITATION_TAG");
								}
								// Unless LoadPixelData is set, pixel data is not read. Its start
								// position and length are stored with VR -1 and the stream seeks
								// past it. Both are cast to int, so they must stay below 2^31.
								if(loadPixelData || (!pse.CompareActualTag(tag, DicomDictionary.PIXEL_DATA) 
								 && !pse.CompareActualTag(tag, ZentevikDictionary.TAMAR_COMPRESSED_PIXEL_DATA)))
								{
									CheckRemaining(item_size);
									pse.SetUnsafe(tag, reader.ReadBytes((int)item_size), (int)vr);
								}
								else
								{
									//pack pixeldata start and length info into
									//memory of length 2 (int[2];),
									int[] ret = new int[]{(int)reader.BaseStream.Position, (int)item_size};
									pse.SetUnsafe(tag, ret, -1);
									reader.BaseStream.Seek(item_size, SeekOrigin.Current);
								}
							}

						}
						else
						{
							if((size % 2) >0)
							{
								throw new ApplicationException("Invalid size:" + size + " for " + vr + " element");
							}
							// The same rule applies to pixel data with a defined length.
							if(loadPixelData || (!pse.CompareActualTag(tag, DicomDictionary.PIXEL_DATA) 
							 && !pse.CompareActualTag(tag, ZentevikDictionary.TAMAR_COMPRESSED_PIXEL_DATA)))
							{
								pse.SetUnsafe(tag, reader.ReadBytes((int)size), (int)vr);
							}
							else
							{
								int[] ret = new int[]{(int)reader.BaseStream.Position, (int)size};
								pse.SetUnsafe(tag, ret, -1);
								reader.BaseStream.Seek(size, SeekOrigin.Current);
							}
						}
						break;
					case VR.SL:
						if((size % 4) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for SL element");
						}
						int[] isl = new int[size/4];
						for (int i=0; i<(size/4); i++)
						{
							isl[i] = (ReadInt32());
						}
						pse.SetUnsafe(tag, isl, (int)vr);
						break;
					case VR.SS:
						if((size %2) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for SS element");
						}
						int[] iss = new int[size/2];
						for (int i=0; i<(size/2); i++)
						{
							iss[i] = (ReadInt16());
						}
						pse.SetUnsafe(tag,iss, (int)vr);
						break;
					case VR.UT:
						if((size %2) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for UT element");
						}
						pse.SetUnsafe(tag, this.ReadString((int)size), (int)vr);
						break;
					case VR.UL:
						if((size %4) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for UL element");
						}
						uint[] iuit = new uint[size/4];
						for (int i=0; i<(size/4); i++)
						{
							iuit[i] = this.ReadUInt32();
						}
						pse.SetUnsafe(tag,iuit, (int)vr);
						break;
					case VR.UN:	//byte array
						if((size % 2)>0)
						{
							throw new ApplicationException("Invalid size:" + size + " for " + vr + " element");
						}
						pse.SetUnsafe(tag, reader.ReadBytes((int)size), (int)vr);
						break;
					case VR.US:
						if((size % 2) >0)
						{
							throw new ApplicationException("Invalid size:" + size + " for US element");
						}
						int[] iusa = new int[size/2];
						for (int i=0; i<(size/2); i++)
						{
							iusa[i] = (ReadUInt16());
						}
						
						pse.SetUnsafe(tag, iusa, (int)vr);
						break;
					case VR.DS:
						string str_value = new string(this.ReadChars((int)size));
						// A backslash separates multiple values, so "1.5\2" gives {1.5, 2}.
						string[] ssr = str_value.Trim().Split(new char[]{'\\'});
						double[] db_values = new double[ssr.Length];
						for(int i=0; i < ssr.Length; ++i)
						{
							db_values[i] = double.Parse(ssr[i], System.Globalization.CultureInfo.InvariantCulture);
						}
						pse.SetUnsafe(tag, db_values, (int)vr);
						break;
					case VR.IS:
						string str_value1 = new string(this.ReadChars((int)size));
						string[] ssr1 = str_value1.Trim().Split(new char[]{'\\'});
						int[] int_values = new int[ssr1.Length];
						for(int i=0; i < ssr1.Length; ++i)
						{
							int_values[i] = int.Parse(ssr1[i]);
						}
						pse.SetUnsafe(tag, int_values, (int)vr);
						break;

					case VR.UI:
						string str_value2 = new string(this.ReadChars((int)size));
						// UIDs are padded to even length with a trailing NUL, which is dropped
						// here.
						if(str_value2[(int)size-1] == '\0') // to fix for chars which have '\0' in the end of the data stream
							str_value2 = str_value2.Remove((int)size-1, 1);
						pse.SetUnsafe(tag, str_value2.Split(new char[]{'\\'}), (int)vr);
						break;
					case VR.LT:
					case VR.ST:
						string text = this.ReadString((int)size);
						pse.SetUnsafe(tag, text.TrimEnd(new char[]{}), (int)vr);
						break;
					case VR.AE:
					case VR.AS:
					case VR.CS:
						// ReadString decodes with whatever character set is current, so this
						// element must come before the text elements that depend on it. A
						// multi-valued set is passed as the whole backslash-joined string.
						string str_value3 = new string(this.ReadChars((int)size)).Trim();
						pse.SetUnsafe(tag, str_value3.Split(new char[]{'\\'}), (int)vr);
						if(tag == DicomDictionary.SPECIFIC_CHARACTER_SET.Tag) // to set character set
						{
								// set the character set properly
							textEncoding.DicomCharacterSet = str_value3;
						}
						break;
					case VR.LO:
					case VR.SH:
						string str_value5 = (this.ReadString((int)size)).Trim();
						pse.SetUnsafe(tag, str_value5.Split(new char[]{'\\'}), (int)vr);
						break;
					case VR.DA:
						string sda = new string(this.ReadChars((int)size));
                        // Text containing ':' or '.' is left to DateTime.Parse.
                        if (sda.IndexOf(":") > 0 || sda.IndexOf(".")>0)
                        {
                            DateTime dt = DateTime.Parse(sda);
                            pse.SetUnsafe(tag, dt, (int)vr);
                        }
                        else
                        {
                            // The compact form is read by fixed offsets as YYYYMMDD.
                            int year = int.Parse(sda.Substring(0, 4));
                            int month, day;
                            if (sda[4] == '.')
                            {
                                month = int.Parse(sda.Substring(5, 2));
                                day = int.Parse(sda.Substring(7, 2));
                            }
                            else
                            {
                                month = int.Parse(sda.Substring(4, 2));
                                day = int.Parse(sda.Substring(6, 2));
                            }
                            DateTime date = new DateTime(year, month, day);
                            pse.SetUnsafe(tag, date, (int)vr);
                        }
						break;
					case VR.DT:
						string sdt = new string(this.ReadChars((int)size));
                        // Text with repeated separators is left to DateTime.Parse.
                        if (sdt.IndexOf(":") > 0 && sdt.LastIndexOf(":") > sdt.IndexOf(":"))
						{
							DateTime ddt = DateTime.Parse(sdt);
							pse.SetUnsafe(tag, ddt, (int)vr);
						}
                        else if (sdt.IndexOf(".") > 0 && sdt.LastIndexOf(".") > sdt.IndexOf("."))
                        {
                            DateTime ddt = DateTime.Parse(sdt);
                            pse.SetUnsafe(tag, ddt, (int)vr);
                        }
						else
						{
							// The fixed layout is YYYYMMDDHHMMSS, and all fourteen characters are
							// required.
							int dyear = int.Parse(sdt.Substring(0, 4));
							int dmonth = int.Parse(sdt.Substring(4, 2));
							int dday = int.Parse(sdt.Substring(6,2));
							int hour = int.Parse(sdt.Substring(8,2));
							int minute = int.Parse(sdt.Substring(10,2));
							int second = int.Parse(sdt.Substring(12,2));
							int milisecond = 0;
							// The fraction is cut or padded to three digits: ".5" gives 500 ms and
							// ".123456" gives 123 ms. Any timezone offset is dropped.
							if (sdt.Length > 15 && sdt[14] == '.')
							{
								// the fraction ends at padding or at a timezone offset
								milisecond = int.Parse(sdt.Substring(15).Split(' ', '+', '-')[0].PadRight(3, '0').Substring(0, 3));
							}
							DateTime ddt = new DateTime(dyear, dmonth, dday, hour, minute, second, milisecond);
							pse.SetUnsafe(tag, ddt, (int)vr);
						}
						break;
					case VR.TM:
						string stm = new string(this.ReadChars((int)size));
						if (stm == null || stm.Length == 0)
						{
							DateTime ddt = new DateTime(1, 1, 1, 0, 0, 0, 0);
							pse.SetUnsafe(tag, ddt, (int)vr);
						}
						if(stm.IndexOf(":")>0 )
						{
							DateTime dtm = DateTime.Parse(stm);	
							pse.SetUnsafe(tag, dtm, (int)vr);
						}
						else
						{
							// In the compact form HHMMSS.FFFFFF, minutes need more than 3
							// characters and seconds more than 5. Milliseconds take the first
							// three fraction digits, only when the length exceeds 10.
							int hour = int.Parse(stm.Substring(0,2));
							int minute = 0;
							if(stm.Length > 3)
							minute = int.Parse(stm.Substring(2,2));
							int second = 0;
							if(stm.Length > 5)
								second = int.Parse(stm.Substring(4,2));
							int milisecond = 0;
							if(stm.Length > 10)
							milisecond = int.Parse(stm.Substring(7,3));
							DateTime ddt = new DateTime(1, 1, 1, hour,minute,second,milisecond);
							pse.SetUnsafe(tag, ddt, (int)vr);
						}
						break;
					case VR.PN:
						string str = this.ReadString((int)size).TrimEnd(new char[]{});
						pse.SetUnsafe(tag, str.Split('\\'), (int)vr);
						break;
					default:	//throw exception on unknown VR type
						// An unknown VR throws, and IgnoreErrors can suppress the throw.
						throw new ApplicationException("Unknown VR Type " + vr);
					}
				}
			}
			catch(IOException)
			{
				throw;
			}
			catch(OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				if(!ignoreErrors)
					throw;
			}
		}
		public uint GetPreface(ref uint tag, ref uint size, ref uint vr)
		{
			uint read_size = 0;
			ushort p1 = this.ReadUInt16();
			ushort p2 = this.ReadUInt16();
			tag = ((uint)p1 << 16) | p2;
			read_size+=4;
			
			if(tag == DicomDictionary.SEQUENCE_DELIMITATION_ITEM.Tag 
				|| tag == DicomDictionary.ITEM_DELIMITATION_ITEM.Tag
				|| tag == DicomDictionary.ITEM_DELIMITATION_TAG.Tag)
			{
				// Delimiter and item tags never carry a VR, even in explicit syntax. They are the
				// tag plus a 4-byte length, 8 bytes in all.
				size = this.ReadUInt32();
				read_size += 4;
				return read_size;
			}
			if(tsn != null && tsn.Vr == TransferSyntax.TVR.Explicit)
			{
				// An explicit VR header carries a two-character VR after the tag. It is counted
				// here before MakeVR reads it, which the fallback below relies on.
				read_size+=2;
				try
				{
					VR v = MakeVR();
					vr = (uint)v;
					switch(v)
					{
						// 4 byte size fields
					case VR.OW:
					case VR.OB:
					case VR.SQ:
					case VR.UN:
					case VR.OF:
					case VR.UT:
						// These VRs have two reserved bytes and then a 4-byte length, a 12-byte
						// header in all. Every other VR uses a 2-byte length and an 8-byte header.
						this.ReadBytes(2);
						read_size += 2;
						size = this.ReadUInt32();
						read_size += 4;
						break;
						// 2 byte size fields
					default:
						size = this.ReadUInt16();
						read_size +=2;
						break;
					}
				}
				catch(ApplicationException)
				{
                    // may be implicit transfer syntax: the four bytes after the tag hold the length
					reader.BaseStream.Position-=2;
					size = this.ReadUInt32();
					// Two of the four length bytes were already counted for the VR above, so only
					// two more are added. The implicit header totals 8 bytes.
					read_size += 2;
					IMetaTag t_dict_tag = publicDictionary.GetTag(tag);
					if(t_dict_tag == null)
					{
						vr = uint.MaxValue;
					}
					else
					{
						vr = (uint)t_dict_tag.VR;
					}
				}
				
			}
			else
			{
				// Implicit VR puts a 4-byte length straight after the tag, and the VR comes from
				// the dictionary. uint.MaxValue marks a tag the dictionary does not know.
				size = this.ReadUInt32();
				read_size+=4;
				IMetaTag dict_tag = publicDictionary.GetTag(tag);
				if(dict_tag == null)
				{
					vr = uint.MaxValue;
				}
				else
				{
					vr = (uint)dict_tag.VR;
				}
			}
			return read_size;
		}

		/// <summary>
		/// Attempts to make a VR from this streamreader's internal stream data
		/// </summary>
		public VR MakeVR()
		{
			// A VR is two ASCII characters. An unknown pair throws ApplicationException, which
			// GetPreface takes as a sign of implicit syntax.
			char c1 = (char)this.ReadByte();
			char c2 = (char)this.ReadByte();
			
			// Real VR
			switch(c1)
			{
					// order is from all VR descriptions in part 5 in alphabetical order
				case 'A':
					switch(c2)
					{
						case 'E':
							return VR.AE;
						case 'S':
							return VR.AS;
						case 'T':
							return VR.AT;
					}
					break;
				case 'C':
					switch(c2)
					{
						case 'S':
							return VR.CS;
					}
					break;
				case 'D':
					switch(c2)
					{
						case 'A':
							return VR.DA;
						case 'S':
							return VR.DS;
						case 'T':
							return VR.DT;
					}
					break;
				case 'F':
					switch(c2)
					{
						case 'D':
							return VR.FD;
						case 'L':
							return VR.FL;
					}
					break;
				case 'O':
					switch(c2)
					{
						case 'B':
							return VR.OB;
						case 'F':
							return VR.OF;
						case 'W':
							return VR.OW;
					}
					break;
				case 'I':
					switch(c2)
					{
						case 'S':
							return VR.IS;
					}
					break;
				case 'L':
					switch(c2)
					{
						case 'O':
							return VR.LO;
						case 'T':
							return VR.LT;
					}
					break;
				case 'P':
					switch(c2)
					{
						case 'N':
							return VR.PN;
					}
					break;
				case 'S':
					switch(c2)
					{
						// short string (SH) vs short value (SS)
						case 'H':
							return VR.SH;
						case 'L':
							return VR.SL;
						case 'Q':
							return VR.SQ;
						case 'S':
							return VR.SS;
						case 'T':
							return VR.ST;
					}
					break;
				case 'T':
					switch(c2)
					{
						case 'M':
							return VR.TM;
					}
					break;
				case 'U':
					switch(c2)
					{
						case 'I':
							return VR.UI;
						case 'L':
							return VR.UL;
						case 'N':
							return VR.UN;
						case 'S':
							return VR.US;
						case 'T':
							return VR.UT;
					}
					break;
			}
			throw new ApplicationException("Unknown VR");
			
		}

		/// <summary>
		/// Deserializes only Dicom Tags which are within the range of "from" and "to"
		/// thus saving time for big Dicom Streams and if you need to load only certain elements
		/// of the dicom, you can do it using this method. assumes that stream parameters are set
		/// before this call
		/// </summary>
		public MetaData Deserialize(uint from, uint to)
		{
			
			MetaData ret = new MetaData();
			uint tag = 0;
			uint size = 0;
			uint vr = uint.MaxValue;
			uint nread = this.GetPreface(ref tag, ref size, ref vr);
			while(tag < from)
			{
				// An undefined length cannot be skipped by seeking, so the element is parsed into
				// a throwaway set to reach its delimiter.
				if(size == uint.MaxValue && vr != uint.MaxValue)
					this.MakeElement(new MetaData(), tag, size, (VR)vr);	// read to its delimiter
				else
					reader.BaseStream.Seek(size, SeekOrigin.Current);
				if(reader.BaseStream.Position >= reader.BaseStream.Length)
				{
					return ret;
				}
				nread = this.GetPreface(ref tag, ref size, ref vr);
			}
			// Rewind to the header of the first tag at or above from and read it again, so the
			// second loop starts with that header consumed.
			reader.BaseStream.Position -= nread;
			nread = this.GetPreface(ref tag, ref size, ref vr);
			while(tag <= to)
			{
				if(vr == uint.MaxValue)
				{
						// store as bytes;
					if((reader.BaseStream.Position + (long)size) > reader.BaseStream.Length)
					{
						throw new ApplicationException("Unknown tag:" + tag + ":With invalid size that would exceed stream lenght. current stream position:" + reader.BaseStream.Position);
					}
					ret.SetUnsafe(tag, ReadBytes((int)size), (int)VR.UN);
				}
				else
				{
					// now, read the value as given and store it properly
					this.MakeElement(ret, tag, size, (VR)vr);
				}

				if(reader.BaseStream.Position == reader.BaseStream.Length)
				{
					return ret;
				}
				nread = this.GetPreface(ref tag, ref size, ref vr);
			}
			// Rewind over the header of the first tag beyond to, so the stream is left at that
			// element for a later read.
			reader.BaseStream.Position -= nread;
			return ret;
		}
		#endregion
	}
}

/*
 * Compresses 16-bit samples into a byte stream of signed 8-bit deltas and expands them back. A
 * delta outside -128..127, or whose byte equals WND_SIG, is replaced by WND_SIG and the sample's
 * two bytes. Runs of one byte are folded into RLE_SIG, count, value triples. The fields last,
 * count, rle_ptr and rle_end hold the run state that the helper methods and Decode or Encode
 * change together, so an instance serves one call at a time.
 */
using System;

namespace DORLELIO.CT.WELRADOR.Dicom {
	/// <summary>
	/// Description of RLE.
	/// </summary>
	public sealed class RLE
	{
		/// <summary>
		/// RLE_SIG, count, value stands for count+1 copies of value; a lone 0xA5 byte is always
		/// written in this form so it is never read as a signature.
		/// </summary>
		const byte RLE_SIG = 0xA5;
		const byte WND_SIG = 90;
		byte last;
		/// <summary>
		/// While encoding, -1 means no byte is pending; otherwise it holds the repeats after the
		/// first copy of last.
		/// </summary>
		int   count;
		unsafe byte *rle_ptr; 
		unsafe byte *rle_end;
		
		public RLE() {}
		
		void RLEStart() {
			last  = 0;
			count = 0;
		}
		
		unsafe void ERLEEnd() {
		    if (count == 0 && last != RLE_SIG)	{
			    *rle_ptr++ = last;
			}
		    else if (count >= 0) {
				*rle_ptr++ = RLE_SIG;
				*rle_ptr++ = (byte)count;
				*rle_ptr++ = last;
			}
		}
		
		void ERLEWrite(byte c) {
			if (count == -1) {
			    count = 0; last = c;
			}
			else if (c == last) {
				// At 255 repeats the run is written out, since the count must fit one byte.
				if ((++count) == 255) {
			        ERLEEnd();
					count = -1;
				}
			}
			else {
				ERLEEnd();
				last = c;
				count = 0;
			}
		}
		
		/// <summary>
		/// Returns 0 once the input is used up or a signature is cut short.
		/// </summary>
		unsafe byte DRLERead() {
			if (count > 0) {
				--count;
				return last;
			}
			if (rle_ptr >= rle_end)
				return 0;
			last = *rle_ptr++;
			if (last == RLE_SIG) {
				if (rle_end - rle_ptr < 2) {
					rle_ptr = rle_end;
					return 0;
				}
				count = *rle_ptr++;
				last = *rle_ptr++;
			}
			return last;
		}

		/// <summary>
		/// Copies whole 4-byte words first and then the leftover bytes; for l=10 that is two words
		/// and bytes 8 and 9.
		/// </summary>
		internal static unsafe void Copy(void* src, void* dest, int l) {
			for (int i = 0; i < l/4; i++)
				((uint*)dest)[i] = ((uint *)src)[i]; 
						
			for (int i = l&~3; i < l; i++)
				((byte*)dest)[i] = ((byte*)src)[i]; 
		}

		public unsafe void Decode(IntPtr source, long sourceLength, IntPtr dest, long destLength) {		  			
			// Equal sizes mean Encode stored the samples uncompressed.
			if (sourceLength == destLength) {
				Copy(source.ToPointer(), dest.ToPointer(), (int)sourceLength);
				return;
			}	
			RLEStart();
			ushort *pOut = (ushort*)dest.ToPointer();
			rle_ptr = (byte*)source.ToPointer();
			rle_end = rle_ptr + sourceLength;
			int i = (int)destLength / 2;
			int val = 0;
			while (i-- != 0) { // Decoding RLE.
				// DRLERead CODE SHOW ONLY HERE
				if (count > 0) 
					--count;
				else {
					if (rle_ptr >= rle_end)
						break;
					last = *rle_ptr++;
					if (last == RLE_SIG) {
						if (rle_end - rle_ptr < 2)
							break;
						count = *rle_ptr++;
						last = *rle_ptr++;
					}
				}

				// WND_SIG means the next two bytes hold the absolute sample, low byte first.
				if (last == WND_SIG) {
					val  = DRLERead();
					val |= DRLERead() << 8;
				}
				else 
					val += unchecked((sbyte)last);
				*pOut++ = unchecked((ushort)val);
			}
		}
		
		public unsafe long Encode(IntPtr source, long sourceLength, IntPtr dest) {
			long destLength = sourceLength;
			if (sourceLength != destLength) {
				throw new ArgumentException(
					"RLE Codec encode must have same size source and destination buffer");
			}
			RLEStart();
			ushort*psrc = (ushort*)source.ToPointer();
			byte*	pdst = (byte*)dest.ToPointer();
			
			rle_ptr = pdst;
			int val = 0;
			count = -1;
			for (int i = (int)sourceLength/2; i > 0; i--) {
				// When the output comes within 10 bytes of the input size, the raw samples are
				// copied instead and the returned size equals the input size.
				if (rle_ptr - pdst >= destLength - 10) {
					Copy(source.ToPointer(), dest.ToPointer(), (int)sourceLength);
					return sourceLength;
				}	
				int n = (*psrc++);
				// For example, samples 100,101,101,101 give deltas 100,1,0,0 and the bytes 100, 1,
				// 0xA5, 1, 0.
				int delta = n - val;
				// Difference delta can only be on 8 bits value (-128..+127)
				if (delta > 127 || delta < -128 || unchecked((byte)delta) == WND_SIG) {
					// Out of range, WND delta encoding mode activated
					ERLEWrite(WND_SIG);
					ERLEWrite(unchecked((byte)n));
					ERLEWrite(unchecked((byte)(n >> 8)));
				}
				else {
					if (count == -1) {
					    count = 0; last = unchecked((byte)delta);
					}
					else if (unchecked((byte)delta) == last) {
						if ((++count) == 255) {
							ERLEEnd();
							count = -1;
						}
					}
					else if (count == 0 && last != RLE_SIG)	{
					    *rle_ptr++ = last;
					    last = unchecked((byte)delta);
					}
					else if (count == 1 && last != RLE_SIG) {
					    *rle_ptr++ = last;
					    *rle_ptr++ = last;
					    // A pair of equal bytes is written as two plain bytes, which is shorter
					    // than a three-byte signature.
					    count = 0;
					    last = unchecked((byte)delta);
					}
					else {
						*rle_ptr++ = RLE_SIG;
						*rle_ptr++ = (byte)count;
						*rle_ptr++ = last;
						count = 0;
					    last = unchecked((byte)delta);
					}
				}
				val = n;
			}
			// flush
			ERLEEnd();
			
			return rle_ptr - pdst;
		}
	}
}

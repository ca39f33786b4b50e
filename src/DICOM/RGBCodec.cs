/*
 * Compresses and expands 8-bit three-channel pixels into one byte stream that switches between a
 * gray mode, where one delta byte sets all three channels, and a color mode, where three delta
 * bytes set each channel on its own. Encode writes marker bytes only where a matching Decode
 * branch reads them, so both must keep the same marker values, escape rules and run limits. Each
 * method keeps its own running values and no state is shared between calls. The planar flag and
 * planeSize choose how channel bytes are laid out in the pixel buffer.
 */
using System;

namespace DORLELIO.CT.WELRADOR.Dicom {

	/// <summary>
	/// Description of RGBCodec.
	/// </summary>
	public sealed class RGBCodec
	{
		/// <summary>
		/// These marker bytes share the stream with delta bytes, so a delta equal to any of them is
		/// written behind ESC; Decode adds the byte after ESC without testing it.
		/// </summary>
		const byte MODE	= 0x81; // 10000001
		const byte ESC	= 0x82; // 10000010
		const byte REP	= 0x83; // 10000011
	
		public RGBCodec()
		{
		}
		
		public unsafe void Decode(IntPtr source, int sourceLength, IntPtr dest, int destLength, bool planar, int planeSize) {
			byte *sp = (byte *)source.ToPointer();
			byte *spEnd = sp + sourceLength;
			byte *dp = (byte *)dest.ToPointer();
			bool mode = true;
			byte p = 0;
			byte p0 = 0, p1 = 0, p2 = 0;
			// pl is the distance between channels and pi the step between pixels: interleaved
			// pixels are 3 adjacent bytes, while planar channels lie planeSize bytes apart and
			// pixels advance by one.
			int pl = 1, pi = 3;
			if (planar) {
				pl = planeSize;
				pi = 1;
			}
			// The loop counts pixels, not bytes, and takes that count from planeSize, so planeSize
			// must be set for interleaved data too.
			destLength = planeSize;
			
			while (destLength > 0) { // new line
				if (mode) {
					while (destLength > 0) {
						// Running out of input ends decoding early and leaves the rest of the
						// output unwritten.
						if (sp >= spEnd)
							return;
						byte v = *sp++;
						if (v == ESC) {
							if (sp >= spEnd)
								return;
							p += *sp++;
							*dp = p;
							dp[pl] = p;
							dp[pl+pl] = p;
							dp += pi;
							--destLength;
							continue;
						}
						if (v == REP) { // Manage the ESC expansion
							if (sp >= spEnd)
								return;
							v = *sp++;
							// A repeat count larger than the remaining pixels is cut down so the
							// output is never overrun.
							if (v > destLength)
								v = (byte)destLength;
							destLength -= v;
							while (v-- > 0) {
								*dp = p;
								dp[pl] = p;
								dp[pl+pl] = p;
								dp += pi;
							}
							continue;
						}
						if (v == MODE) {
							// The channel values restart from zero because Encode writes absolute
							// bytes right after MODE.
							mode = false;
							p0 = 0;
							p1 = 0;
							p2 = 0;
							break;
						}
						p += v;
						*dp = p;
						dp[pl] = p;
						dp[pl+pl] = p;
						dp += pi;
						--destLength;
					}
					continue;
				}
				while (destLength > 0) {
					if (sp >= spEnd)
						return;
					byte v = *sp++;
					if (v == ESC) {
						// An escaped color pixel needs all three delta bytes; fewer left ends
						// decoding.
						if (spEnd - sp < 3)
							return;
						p0 += *sp++;
						p1 += *sp++;
						p2 += *sp++;
						*dp = p0;
						dp[pl] = p1;
						dp[pl+pl] = p2;
						dp += pi;
						--destLength;
						continue;
					}
					if (v == REP) { // Manage the ESC expansion
						if (sp >= spEnd)
							return;
						v = *sp++;
						if (v > destLength)
							v = (byte)destLength;
						destLength -= v;
						while (v-- > 0) {
							*dp = p0;
							dp[pl] = p1;
							dp[pl+pl] = p2;
							dp += pi;
						}
						continue;
					}
					if (v == MODE) {
						mode = true;
						p = 0;
						break;
					}
					// A plain color pixel uses v for channel 0 and two more bytes for channels 1
					// and 2.
					if (spEnd - sp < 2)
						return;
					p0 += v;
					p1 += *sp++;
					p2 += *sp++;
					*dp = p0;
					dp[pl] = p1;
					dp[pl+pl] = p2;
					dp += pi;
					--destLength;
				}
			}
		}
		
		public unsafe int Encode(IntPtr source, int srcLen, IntPtr dest, int destLen, bool planar, int planeSize) {
			byte*	psrc = (byte*)source.ToPointer(), pdst  = (byte*)dest.ToPointer();
			int		inIdx = 0;
			bool	mode  = true;
			byte	p0 = 0, p1 = 0, p2 = 0, c0 = 0;
			int		pl = 1, pi = 3;
			
			if (planar) {
				pl = planeSize;
				pi = 1;
			}
			
			while (inIdx < srcLen) { // Line Loop
				if (mode) { // Gray level mode
					while (inIdx < srcLen) {
						byte b0 = *psrc;
						byte b1 = psrc[pl];
						byte b2 = psrc[pl+pl];
						psrc += pi;
						// inIdx grows by 3 per pixel, so srcLen is the byte count of all three
						// channels.
						inIdx += 3;
						
						if (b0 == b1 && b0 == b2) {
							byte d0 = unchecked((byte)(b0 -p0));
							// Equal gray levels become a run; for example, gray pixels 10,10,10,12
							// give 0x0A, REP, 2, 2. The 0xFF cap keeps the count in one byte.
							if (d0 == 0 && c0 < 0xFF)
								++c0;
							else {
								if (c0 > 0) {
									*pdst++ = REP;
									*pdst++ = c0;
									c0 = 0;
								}
								if (d0==MODE || d0==ESC || d0==REP)
									*pdst++ = ESC;
								*pdst++ = d0;
								p0 = b0;
							}
						} else {
							if (c0 > 0) {
								*pdst++ = REP;
								*pdst++ = c0;
								c0 = 0;
							}
							*pdst++ = MODE; // Color mode
							mode = false;
							if ( b0 == MODE || b0 == ESC || b0 == REP)
								*pdst++ = ESC;
							*pdst++ = b0;
							p0 = b0;
							*pdst++ = b1;
							p1 = b1;
							*pdst++ = b2;
							p2 = b2;
							break;
						}
					}
					continue;
				}
				while (inIdx < srcLen) {
					// Color mode
					byte b0 = *psrc;
					byte b1 = psrc[pl];
					byte b2 = psrc[pl+pl];
					psrc += pi;
					inIdx += 3;
					
					if ( b0 ==  b1 && b0 == b2) {
						if (c0 > 0) {
							*pdst++ = REP;
							*pdst++ = c0;
							c0 = 0;
						}
						*pdst++ = MODE; // Gray level mode
						mode  = !mode;
						if ( b0 == MODE || b0 == ESC || b0 == REP)
							*pdst++ = ESC;
						*pdst++ = b0;
						p0 = b0;
						break;
					} else {
						// Byte arithmetic wraps, so any change between two pixels fits one delta
						// byte per channel.
						byte d0 = unchecked ((byte)(b0-p0));
						byte d1 = unchecked ((byte)(b1-p1));
						byte d2 = unchecked ((byte)(b2-p2));
						if ((d0|d1|d2) == 0 && c0 < 0xFF)
							++c0;
						else {
							if (c0 > 0) {
								*pdst++ = REP;
								*pdst++ = c0;
								c0 = 0;
							}
							// Only d0 needs escaping because Decode tests only the first byte of a
							// color pixel for markers.
							if ( d0 == MODE || d0 == ESC || d0 == REP) {
								*pdst++ = ESC;
							}
							*pdst++ = d0;	*pdst++ = d1;	*pdst++ = d2;
							p0 = b0;	p1 = b1;	p2 = b2;
						}
					}
				}
			}
			// A run still pending when input ends would otherwise be lost.
			if (c0 > 0) {
				*pdst++ = REP;
				*pdst++ = c0;
				c0 = 0;
			}
			// The result is the number of bytes written to dest.
			return (int)(pdst - (byte*)dest.ToPointer())/sizeof(byte);
		}

	}
}

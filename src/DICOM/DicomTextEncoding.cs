namespace DORLELIO.CT.WELRADOR.Dicom
{
	using System;
	using System.Collections;
	using System.Text;

	/// <summary>
	/// A tool to encode and decode text strings according to the DCIOM specifications.
	/// </summary>
	public class DicomTextEncoding
	{
		/// <summary>
		/// Constructs a DicomTextEncoding(0 to encode/decode text.
		/// </summary>
		public DicomTextEncoding()
		{
		}

		/// <summary>
		/// Provides access to the underlying encoder/decoder.
		/// </summary>
		/// <value>An encoding object that follows DICOM chacracter set conventions</value>
		public Encoding Encoding 
		{
			get	
			{
				return this.encoding;
			}
		}

		/// <summary>
		/// Follows DICOM Chacter Set controls to keep encoding state.
		/// </summary>
		public string DicomCharacterSet	
		{
			get	
			{
				return this.dicomCharSet;
			}
			set	
			{
				// Lookup keys are upper-cased and trimmed; a null value throws here.
				this.dicomCharSet = value.ToUpper().Trim();
				this.encoding = coders[this.dicomCharSet] as Encoding;
				if (this.encoding == null)
				{
					// Unmapped character sets fall back to ASCII rather than failing.
					this.encoding = Encoding.ASCII;
				}
			}
		}
		
		private string	dicomCharSet	= String.Empty;
		private Encoding encoding		= Encoding.ASCII;

		/// <summary>
		/// Contains mappings of DICOM &lt;-&gt; Win32/.Net Character sets.
		/// </summary>
		/// <remarks>
		/// DICOM officially supports:
		/// 
		///	ISO_IR 100	ISO Latin Alphabet No. 1, Supplementary Set (i.e. Western Europe)
		///	ISO_IR 101	ISO Latin Alphabet No. 2, Supplementary Set	(i.e. Central Europe)
		/// ISO_IR 109	ISO Latin Alphabet No. 3, Supplementary Set	(i.e. Southern Europe)
		/// ISO_IR 110	ISO Latin Alphabet No. 4, Supplementary Set (i.e. Northern Europe)
		/// ISO_IR 144	ISO Latin/Cyrillic
		/// ISO_IR 127	ISO Latin/Arabic
		/// ISO_IR 126	ISO Latin/Greek
		/// ISO_IR 138	ISO Latin/Hebraic
		/// ISO_IR 148	ISO Latin Alphabet No. 5, Supplementary Set	(i.e. Turkish)
		/// 
		///	but will receive ASCII character set when internal mappings 
		///	are not defined.
		/// </remarks>
		static Hashtable	coders = new Hashtable();

		/// <summary>
		/// Encodings this runtime does not provide are left out, so those character sets fall back
		/// to ASCII.
		/// </summary>
		private static void AddCoder(string charset, string enc)
		{
			try 
			{
				coders.Add(charset, Encoding.GetEncoding(enc));
			}
			catch 
			{
				// skip unknown encoding types
			}
		}
		static DicomTextEncoding()
		{
			// An empty character set, the default, maps to ASCII.
			coders.Add(string.Empty, Encoding.ASCII);
			AddCoder("ISO_IR 100", "iso-8859-1");
			AddCoder("ISO_IR 101", "iso-8859-2");
			AddCoder("ISO_IR 109", "iso-8859-3");
			AddCoder("ISO_IR 110", "iso-8859-4");
			AddCoder("ISO_IR 144", "iso-8859-5");
			AddCoder("ISO_IR 127", "iso-8859-6");
			AddCoder("ISO_IR 126", "iso-8859-7");
			AddCoder("ISO_IR 138", "iso-8859-8");
			AddCoder("ISO_IR 148", "iso-8859-9");
		}
	}
}

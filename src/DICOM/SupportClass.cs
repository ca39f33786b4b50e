using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Configuration;
using System.Collections;

namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// Contains conversion support elements such as classes, interfaces and static methods.
	/// </summary>
	public class SupportClass
	{
		/// <summary>
		///  The Tokenizer class provides tokenizer of the string 
		/// </summary>
		public class Tokenizer
		{
			/// <summary> 
			/// Tokens
			/// </summary>
			private ArrayList elements;

			/// <summary> 
			/// Returns the source string
			/// </summary>
			private string source;

			/// <summary> 
			/// Current token position
			/// </summary>
			private int position = -1;

			/// <summary>
			/// Constructor for the Tokenizer class
			/// </summary>
			/// <param name="source">A System.String that represents the source </param>
			public Tokenizer(string source)
			{
				elements = new ArrayList();
				// Empty tokens from leading, trailing or repeated whitespace are removed, as in the
				// other constructor.
				elements.AddRange(source.Split(new char[]{' ', '\t', '\n', '\r'}));
				RemoveEmptyStrings();
				this.source = source;
			}

			/// <summary>
			/// Constructor for the Tokenizer class
			/// </summary>
			/// <param name="source">A System.String that represents the source string</param>
			/// <param name="delimiters">A System.String that contains the delimiters</param>  
			public Tokenizer(string source, string delimiters)
			{
				elements = new ArrayList();
				elements.AddRange(source.Split(delimiters.ToCharArray()));
				// Empty tokens are removed, so adjacent delimiters give no empty entries.
				RemoveEmptyStrings();
				this.source = source;
			}

			/// <summary>
			/// Gets the number of elements that remain in the source string
			/// </summary>
			public int Count
			{
				get
				{
					// The number of tokens not yet returned by NextToken.
					return (elements.Count - (position + 1));
				}
			}

			/// <summary>
			/// Returns true if more tokens are present in the string or false if not
			/// </summary>
			/// <returns>true if more tokens are present in the string or false if not</returns>
			public bool HasMoreTokens()
			{
				if (position < elements.Count - 1)
					return true;
				return false;
			}

			/// <summary>
			/// Returns the next element in the source string as a System.String
			/// </summary>
			/// <returns>the next element in the source string as a System.String</returns>
			public string NextToken()
			{
				if (position + 1 < elements.Count)
				{
					position++;
					return (string)elements[position];
				}
				else
					throw new System.Exception();
			}

			/// <summary>
			/// Returns the next element in the source string as a System.String
			/// </summary>
			/// <param name="delimiters">A System.String that contains the new delimiters apply to the string</param>
			/// <returns>the next element in the source string as a System.String</returns>
			public string NextToken(string delimiters)
			{
				// Splits the whole source again with the new delimiters. position is not reset, so
				// the next token is taken by index from the new list.
				elements = new ArrayList();
				elements.AddRange(source.Split(delimiters.ToCharArray()));
				RemoveEmptyStrings();

				return NextToken();
			}

			/// <summary>
			/// Remove empty strings in the string tokenizer
			/// </summary>
			private void RemoveEmptyStrings()
			{
				for (int i = 0; i < elements.Count; i++)
				{
					// i steps back after each removal so the element that moved into slot i is
					// still checked.
					if ((string)elements[i] == "")
					{
						elements.RemoveAt(i);
						i--;
					}
				}
			}
		}

		/// <summary>
		/// Converts a System.Byte array to a System.Sbyte array
		/// </summary>
		/// <param name="byteArray">A System.Byte array</param>
		/// <returns>The System.Sbyte array resulting from the conversion</returns>
		public static sbyte[] ToSByteArray(byte[] byteArray)
		{
			sbyte[] sbyteArray = new sbyte[byteArray.Length];
			for(int index=0; index < byteArray.Length; index++)
				sbyteArray[index] = (sbyte) byteArray[index];
			return sbyteArray;
		}

		/// <summary>
		/// Converts a System.Sbyte array to a System.Byte array
		/// </summary>
		/// <param name="sbyteArray">A System.Sbyte array</param>
		/// <returns>The System.Byte array resulting from the conversion</returns>		
		public static byte[] ToByteArray(sbyte[] sbyteArray)
		{
			byte[] byteArray = new byte[sbyteArray.Length];
			for(int index=0; index < sbyteArray.Length; index++)
				byteArray[index] = (byte) sbyteArray[index];
			return byteArray;
		}

		/// <summary>
		/// Performs an unsigned bitwise right shift with the specified number
		/// </summary>
		/// <param name="number">Number to operate on</param>
		/// <param name="bits">Ammount of bits to shift</param>
		/// <returns>The resulting number from the shift operation</returns>
		public static int URShift(int number, int bits)
		{
			// Emulates an unsigned shift. For negative numbers, 2 << ~bits equals 1 << (32 - bits)
			// because C# masks shift counts. For example, URShift(-1, 28) = -1 + 16 = 15.
			if (number >= 0)
				return number >> bits;
			else
				return (number >> bits) + (2 << ~bits);
		}

		/// <summary>
		/// Performs an unsigned bitwise right shift with the specified number
		/// </summary>
		/// <param name="number">Number to operate on</param>
		/// <param name="bits">Ammount of bits to shift</param>
		/// <returns>The resulting number from the shift operation</returns>
		public static int URShift(int number, long bits)
		{
			return URShift(number, (int)bits);
		}

		/// <summary>
		/// Performs an unsigned bitwise right shift with the specified number
		/// </summary>
		/// <param name="number">Number to operate on</param>
		/// <param name="bits">Ammount of bits to shift</param>
		/// <returns>The resulting number from the shift operation</returns>
		public static long URShift(long number, int bits)
		{
			// Same as the int version with a 64-bit mask: 2L << ~bits equals 1L << (64 - bits).
			if (number >= 0)
				return number >> bits;
			else
				return (number >> bits) + (2L << ~bits);
		}

		/// <summary>
		/// Performs an unsigned bitwise right shift with the specified number
		/// </summary>
		/// <param name="number">Number to operate on</param>
		/// <param name="bits">Ammount of bits to shift</param>
		/// <returns>The resulting number from the shift operation</returns>
		public static long URShift(long number, long bits)
		{
			return URShift(number, (int)bits);
		}
	
		/// <summary>
		/// Returns the length of the given file
		/// </summary>
		/// <param name="file">A System.IO.File object</param>
		/// <returns>The length of the file</returns>
		public static long FileLength(FileInfo file)
		{
			// A path that is a directory reports length 0 instead of being read as a file.
			if(Directory.Exists(file.FullName))
				return 0;
			return file.Length;
		}

		/// <summary>
		/// Returns the app setting from the App.Settings file
		/// </summary>
		/// <param name="key">The app setting to get</param>
		/// <param name="defaultValue">The value to return if the key is not found</param>
		/// <returns></returns>
		public static string GetValue(string key,string defaultValue)
		{
			AppSettingsReader settings = new AppSettingsReader();
			try
			{
				// Any failure, including a missing key, returns defaultValue.
				return (string)settings.GetValue(key,typeof(string));
			}
			catch(Exception)
			{
				return defaultValue;
			}
		}
	}
}

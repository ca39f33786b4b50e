using System;
using System.Runtime.InteropServices;

namespace DORLELIO.CT.WELRADOR.Dicom
{
	/// <summary>
	/// Summary description for UID.
	/// </summary>
	public class Uid : IComparable
	{
		private string uid;

		/// <summary>
		/// Generates and instance of the UID class
		/// </summary>
		/// <param name="root">Unique root number to indentify MxView</param>
		/// <returns></returns>
		public static Uid Generate(byte root)
		{
			// The 16 GUID bytes are read as four big-endian unsigned words.
			byte[] i = Guid.NewGuid().ToByteArray();
			
			uint
				l1 =  (uint)i[0] <<24 | (uint)i[1] << 16 | (uint)i[2] << 8 | i[3],
				l2 =  (uint)i[4] <<24 | (uint)i[5] << 16 | (uint)i[6] << 8 | i[7],
				l3 =  (uint)i[8] <<24 | (uint)i[9] << 16 | (uint)i[10]<< 8 | i[11],
				l4 =  (uint)i[12]<<24 | (uint)i[13]<< 16 | (uint)i[14]<< 8 | i[15];


			// Each pair of words is joined as two decimal strings with no separator, so each of
			// the last two parts is up to 20 digits long.
			return new Uid("1.3.46.670589.33." + root +"."+ l1 + l2 + "." + l3 + l4);
		}

		/// <summary>
		/// Constructs an instance of the UID class with a given uid
		/// </summary>
		/// <param name="uid"></param>
		public Uid(string uid)
		{

			// Surrounding whitespace and one trailing NUL padding byte are removed before
			// validation.
			this.uid = uid.Trim();
			if( this.uid.Length > 0 && this.uid[this.uid.Length -1] == '\0')
				this.uid = this.uid.Substring(0,this.uid.Length -1);

			// Accepted identifiers are 1 to 64 characters long and contain only digits and dots.
			if(this.uid.Length > 64)
			{
				throw new OverflowException(uid);
			}

			if (this.uid.Length == 0)
			{
				throw new UnderflowException(uid);
			}

			foreach (char c in this.uid.ToCharArray())
			{
				if (!Char.IsDigit(c) && c != '.')
				{
					throw new InvalidCharException(uid);
				}
			}

			if (this.uid[this.uid.Length - 1] == '.')
			{
				throw new OrphanedPeriodException(uid);
			}
		}

		/// <summary>
		/// Returns the value of this object as a string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return uid;
		}

		/// <summary>
		/// Return length of this UID
		/// </summary>
		public ushort Length
		{
			get
			{
				return (ushort)(uid.Length);
			}
		}

		#region IComparable Members

		public int CompareTo(Object obj)
		{
			lock(this)
			{
                if (obj == null)
				{
					return 1;
				}

				// Comparing with a different type throws. null sorts before any Uid.
				if (obj.GetType() != GetType())
				{
					throw new System.ArgumentException("Invalid Element Comparison");
				}

				Uid elem = obj as Uid;

                return uid.CompareTo(elem.uid);
			}
		}

		#endregion

		/// <summary>
		/// Inherited method Equals
		/// </summary>
		/// <param name="a"></param>
		/// <returns></returns>
		public override bool Equals(object a)
		{
			if(a == null) return false;
			// Compares against ToString of any object, so a plain string with the same text counts
			// as equal.
			return uid == a.ToString();
		}

		/// <summary>
		/// Inherited method GetHashCode
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return uid.GetHashCode();
		}

		/// <summary>
		/// Allows implicit converstion from Uid to string
		/// </summary>
		/// <param name="uid">UID object</param>
		/// <returns>UID object as a string</returns>
		public static implicit operator string(Uid uid)
		{
			if(uid == null)
			{
				// A null Uid converts to "0", never to null.
				return "0";
			}
			return uid.uid;
		}

		/// <summary>
		///   Raised when a UID has more than 64 characters.
		/// </summary>
		public class OverflowException : ApplicationException
		{
			public OverflowException(String uid)
				: base("Invalid Uid size > 64 " + uid)
			{ }
		}

		/// <summary>
		///   Raised when a UID has 0 characters.
		/// </summary>
		public class UnderflowException : ApplicationException
		{
			public UnderflowException(String uid)
				: base("Invalid Uid size = 0 " + uid)
			{ }
		}

		/// <summary>
		///   Raised for invalid character encountered while parsing a UID.
		///   Valid characters are [0-9.].
		/// </summary>
		public class InvalidCharException : ApplicationException
		{
			public InvalidCharException(String uid)
				: base("Invalid UID character must be digit or '.' " + uid)
			{ }
		}

		/// <summary>
		///   Raised when a period is the last element of a UID.
		/// </summary>
		public class OrphanedPeriodException : ApplicationException
		{
			public OrphanedPeriodException(String uid)
				: base("Invalid UID orphaned period " + uid)
			{ }
		}
	}
}

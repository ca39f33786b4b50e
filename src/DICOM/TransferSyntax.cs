/*
 * Describes DICOM transfer syntaxes by pairing a UID with a display name, byte order, VR encoding
 * and a compression flag, and keeps a static registry of the standard ones. Each well-known syntax
 * is one shared instance built by a static field initializer. The static constructor then files
 * each instance under its UID string in a Hashtable. Callers look a UID up with Exists or Get,
 * which trim the argument first, and can register more syntaxes with Add.
 */
using System;
using System.Collections;

namespace DORLELIO.CT.WELRADOR.Dicom {
	/// <summary>
	/// Extends Uid with the encoding properties of one transfer syntax. Every property is fixed at
	/// construction except Signed.
	/// </summary>
	public sealed class TransferSyntax : Uid
	{
		/// <summary>
		/// The constructor does not set this, so it starts false and changes only through the
		/// Signed setter.
		/// </summary>
		private bool signed;
		private bool compressed;
		private String name;
		private TransferSyntax.ENDIAN endian;
		private TransferSyntax.TVR vr;

		/// <summary>
		/// The UID is trimmed before it reaches the base class, so a null uid throws
		/// NullReferenceException here. The name is stored as given.
		/// </summary>
		public TransferSyntax(String uid, String name, TransferSyntax.ENDIAN endian, bool compressed, TransferSyntax.TVR vr) : base(uid.Trim())
		{
			this.name = name;
			this.endian = endian;
			this.compressed = compressed;
			this.vr = vr;
		}

		public bool Signed
		{
			get {
				return signed;
			}
			// The well-known instances are shared static objects, so setting Signed on one changes
			// it for every caller that got that instance through WellKnownTSNs.
			set {
				signed = value;
			}
		}

		/// <summary>
		/// True for the deflated, RLE and JPEG entries in WellKnownTSNs, and false for the four
		/// uncompressed ones: implicit little endian, both explicit little endian entries and
		/// explicit big endian.
		/// </summary>
		public bool Compressed
		{
			get {
				return compressed;
			}
		}

		public String Name
		{
			get {
				return name;
			}
		}

		/// <summary>
		/// Among the registered entries, only ExplicitVrBigEndian is BigEndian; all the others are
		/// LittleEndian.
		/// </summary>
		public TransferSyntax.ENDIAN Endian
		{
			get {
				return endian;
			}
		}

		/// <summary>
		/// Among the registered entries, only ImplicitVrLittleEndian is Implicit.
		/// </summary>
		public TransferSyntax.TVR Vr
		{
			get {
				return vr;
			}
		}

		public sealed class WellKnownTSNs
		{
			/// <summary>
			/// Declared before the TransferSyntax fields, so the table already exists when the
			/// static constructor fills it. Keys are UID strings and values are the matching
			/// instances. The Hashtable indexer returns null for a missing key, and Add throws on a
			/// duplicate key.
			/// </summary>
			private static readonly Hashtable knownTSNs = new Hashtable();

			/// <summary>
			/// Static readonly initializers run in textual order, each building one shared
			/// instance. A new field here is not findable through Exists or Get until the static
			/// constructor also adds it.
			/// </summary>
			public static readonly TransferSyntax ImplicitVrLittleEndian = new TransferSyntax("1.2.840.10008.1.2", "Implicit Vr Little Endian", TransferSyntax.ENDIAN.LittleEndian, false, TransferSyntax.TVR.Implicit);
			public static readonly TransferSyntax ExplicitVrLittleEndian = new TransferSyntax("1.2.840.10008.1.2.1", "Explicit Vr Little Endian", TransferSyntax.ENDIAN.LittleEndian, false, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax LittleEndianExplicit = new TransferSyntax("1.3.46.670589.33.1.4.1", "LittleEndianExplicit", TransferSyntax.ENDIAN.LittleEndian, false, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax DeflatedExplicitVRLittleEndian = new TransferSyntax("1.2.840.10008.1.2.1.99", "Deflated Explicit VR Little Endian", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax ExplicitVrBigEndian = new TransferSyntax("1.2.840.10008.1.2.2", "Explicit Vr Big Endian", TransferSyntax.ENDIAN.BigEndian, false, TransferSyntax.TVR.Explicit);

			public static readonly TransferSyntax RleLossless = new TransferSyntax("1.2.840.10008.1.2.5", "RLE Lossless", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);

			public static readonly TransferSyntax Jpeg_1 = new TransferSyntax("1.2.840.10008.1.2.4.50", "Jpeg_1", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_2_4 = new TransferSyntax("1.2.840.10008.1.2.4.51", "Jpeg_2_4", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_14 = new TransferSyntax("1.2.840.10008.1.2.4.57", "Jpeg_14", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_14_1 = new TransferSyntax("1.2.840.10008.1.2.4.70", "Jpeg_14_1", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_Lossless = new TransferSyntax("1.2.840.10008.1.2.4.80", "Jpeg Lossless", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_Lossy = new TransferSyntax("1.2.840.10008.1.2.4.81", "Jpeg Lossy", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);

			public static readonly TransferSyntax JPEG2000Lossless = new TransferSyntax("1.2.840.10008.1.2.4.90", "JPEG 2000 Lossless", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax JPEG2000 = new TransferSyntax("1.2.840.10008.1.2.4.91", "JPEG 2000", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);

			// RETIRED
			public static readonly TransferSyntax Jpeg_3_5 = new TransferSyntax("1.2.840.10008.1.2.4.52", "Jpeg_3_5 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_6_8 = new TransferSyntax("1.2.840.10008.1.2.4.53", "Jpeg_6_8 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_7_9 = new TransferSyntax("1.2.840.10008.1.2.4.54", "Jpeg_7_9 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_10_12 = new TransferSyntax("1.2.840.10008.1.2.4.55", "Jpeg_10_12 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_11_13 = new TransferSyntax("1.2.840.10008.1.2.4.56", "Jpeg_11_13 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_15 = new TransferSyntax("1.2.840.10008.1.2.4.58", "Jpeg_15 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_16_18 = new TransferSyntax("1.2.840.10008.1.2.4.59", "Jpeg_16_18 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_17_19 = new TransferSyntax("1.2.840.10008.1.2.4.60", "Jpeg_17_19 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_20_22 = new TransferSyntax("1.2.840.10008.1.2.4.61", "Jpeg_20_22 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_21_23 = new TransferSyntax("1.2.840.10008.1.2.4.62", "Jpeg_21_23 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_24_26 = new TransferSyntax("1.2.840.10008.1.2.4.63", "Jpeg_24_26 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_25_27 = new TransferSyntax("1.2.840.10008.1.2.4.64", "Jpeg_25_27 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_28 = new TransferSyntax("1.2.840.10008.1.2.4.65", "Jpeg_28 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);
			public static readonly TransferSyntax Jpeg_29 = new TransferSyntax("1.2.840.10008.1.2.4.66", "Jpeg_29 RETIRED", TransferSyntax.ENDIAN.LittleEndian, true, TransferSyntax.TVR.Explicit);

			/// <summary>
			/// Runs after every static field initializer above, so each instance is already built
			/// when it is added. Keys are written as literals rather than read from the instance,
			/// so a literal and its field's UID must be kept equal by hand. A repeated key throws
			/// ArgumentException, and the type then fails with TypeInitializationException on every
			/// later use.
			/// </summary>
			static WellKnownTSNs()
			{
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2", WellKnownTSNs.ImplicitVrLittleEndian);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.1", WellKnownTSNs.ExplicitVrLittleEndian);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.2", WellKnownTSNs.ExplicitVrBigEndian);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.1.99", WellKnownTSNs.DeflatedExplicitVRLittleEndian);

				// RLE
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.5", WellKnownTSNs.RleLossless);

				// JPEG
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.50", WellKnownTSNs.Jpeg_1);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.51", WellKnownTSNs.Jpeg_2_4);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.57", WellKnownTSNs.Jpeg_14);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.70", WellKnownTSNs.Jpeg_14_1);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.80", WellKnownTSNs.Jpeg_Lossless);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.81", WellKnownTSNs.Jpeg_Lossy);

				// JPEG 2000
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.90", WellKnownTSNs.JPEG2000Lossless);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.91", WellKnownTSNs.JPEG2000);

				// RETIRED JPEG
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.52", WellKnownTSNs.Jpeg_3_5);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.53", WellKnownTSNs.Jpeg_6_8);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.54", WellKnownTSNs.Jpeg_7_9);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.55", WellKnownTSNs.Jpeg_10_12);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.56", WellKnownTSNs.Jpeg_11_13);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.58", WellKnownTSNs.Jpeg_15);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.59", WellKnownTSNs.Jpeg_16_18);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.60", WellKnownTSNs.Jpeg_17_19);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.61", WellKnownTSNs.Jpeg_20_22);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.62", WellKnownTSNs.Jpeg_21_23);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.63", WellKnownTSNs.Jpeg_24_26);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.64", WellKnownTSNs.Jpeg_25_27);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.65", WellKnownTSNs.Jpeg_28);
				WellKnownTSNs.knownTSNs.Add("1.2.840.10008.1.2.4.66", WellKnownTSNs.Jpeg_29);

				WellKnownTSNs.knownTSNs.Add("1.3.46.670589.33.1.4.1", WellKnownTSNs.LittleEndianExplicit);
			}

			/// <summary>
			/// Trims before the lookup, so " 1.2.840.10008.1.2 " still matches
			/// ImplicitVrLittleEndian. A null tsn throws NullReferenceException.
			/// </summary>
			public static bool Exists(String tsn)
			{
				return knownTSNs.ContainsKey(tsn.Trim());
			}

			/// <summary>
			/// Returns null for an unknown UID instead of throwing, because the Hashtable indexer
			/// yields null for a missing key. Callers should check the result or call Exists first.
			/// The cast succeeds for every value stored by the static constructor or by Add.
			/// </summary>
			public static TransferSyntax Get(String tsn)
			{
				return (TransferSyntax)knownTSNs[tsn.Trim()];
			}

			/// <summary>
			/// Stores uid exactly as given, while Exists and Get trim their argument, so a uid with
			/// surrounding spaces is never found. Nothing checks that uid equals the instance's own
			/// UID. A key that is already present, including any built-in one, throws
			/// ArgumentException. The table is static, so an entry added here is visible to every
			/// later lookup in the process.
			/// </summary>
			public static void Add(String uid, TransferSyntax tsn)
			{
				knownTSNs.Add(uid, tsn);
			}
		}

		/// <summary>
		/// Byte order of multi-byte values in data encoded with this syntax. LittleEndian is the
		/// first member, so a default ENDIAN value is LittleEndian.
		/// </summary>
		public enum ENDIAN {
			LittleEndian,
			BigEndian
		}

		/// <summary>
		/// Tells whether elements carry an explicit value representation. Explicit is 0, so a
		/// default or uninitialised TVR reads as Explicit.
		/// </summary>
		public enum TVR {
			Explicit  = 0x00,
			Implicit  = 0x01
		}
	}
}

/*
 * Builds a fixed table of tag descriptors for one implementor ID. It consists of a single
 * dictionary object plus one static readonly IMetaTag field per tag. Each field is built from that
 * object, a 32-bit unsigned tag value written in hex, a VR member and a name string. All work
 * happens during type initialization: the runtime runs the static field initializers in textual
 * order, so Instance is created first and is then passed to every DictionaryTag constructor
 * declared after it. The one override, ImplementorID, returns a constant string. After
 * initialization nothing here changes state, because every field is readonly and the getter reads
 * no field.
 */
#region Using directives

using System;

using DORLELIO.CT.WELRADOR.Definition;

#endregion

namespace DORLELIO.CT.WELRADOR.Dicom
{
    /// <summary>
    /// The Zentevik dictionary, including ImplID = ELSCINT1.
    /// </summary>
    public sealed class ZentevikDictionary : DicomDictionaryBase
    {
        /// <summary>
        /// This must stay the first static field in the class. C# runs static field initializers in
        /// the order they appear in the source, and every tag initializer below passes Instance as
        /// its owner argument. A tag field declared above this line would be constructed while
        /// Instance still holds null. Because the field is static readonly, it is assigned once
        /// during type initialization and cannot be replaced later, so callers and tags all share
        /// this one object.
        /// </summary>
        public static readonly ZentevikDictionary Instance = new ZentevikDictionary();

        /// <summary>
        /// The constructor is private so that Instance remains the only object of this sealed type.
        /// It runs inside Instance's initializer, before any tag field below has been assigned, so
        /// each of those fields still holds null at that moment. Code added here must not read
        /// them. The implicit call to the DicomDictionaryBase constructor also happens at this
        /// point, while the tag fields are still unset.
        /// </summary>
        private ZentevikDictionary()
        {
        }

        /// <summary>
        /// Implementor ID of this dictionary.
        /// </summary>
        public override System.String ImplementorID
        {
            // The getter reads no field and returns a string literal. Every call yields an equal
            // value, and because C# interns literals it is the same reference each time.
            // System.String is the same type as the string keyword, so an override written with
            // either spelling matches.
            get
            {
                // Every tag below holds Instance as its owner, so any code that reaches this ID
                // through a tag's owner sees this literal.
                return "ELSCINT1";
            }
        }

        # region Tags

        /// <summary>
        /// Every entry follows one pattern: the owner Instance, a uint tag value in hex, a VR
        /// member, and a name string that repeats the field identifier. Renaming a field therefore
        /// means editing the string as well, since nothing here derives one from the other. The
        /// values are plain numbers; for example, 0x00030001u splits into 0x0003 in its upper 16
        /// bits and 0x0001 in its lower 16 bits. This entry has the smallest value, and the entries
        /// that follow rise in strictly ascending order to the last one.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_OFSET_LIST_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x00030001u, VR.OW, "ELSCINTCT_OFSET_LIST_STRUCT");
        /// <summary>
        /// This starts the longest run in the table: values with 0x00E1 in the upper 16 bits, the
        /// lower 16 bits counting up from 0x0001. From here to 0x00E1003E the lower part rises by
        /// exactly one per entry, so no value in that stretch is free. A new tag placed in this run
        /// needs a value past the stretch or in one of the gaps that follow it.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_ELSCINT1_DICTIONARY_VERSION = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10001u, VR.US, "ELSCINT1_ELSCINT1_DICTIONARY_VERSION");
        /// <summary>
        /// These three consecutive entries at 0x00E10002 through 0x00E10004 share VR.SH. The VR is
        /// passed separately for each entry, so neighbouring tags are not tied to a common VR by
        /// anything in this code.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_PATIENT_AGE_STRING = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10002u, VR.SH, "ELSCINT1_PATIENT_AGE_STRING");
        public readonly static IMetaTag ELSCINT1_PATIENT_WEIGHT_STRING = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10003u, VR.SH, "ELSCINT1_PATIENT_WEIGHT_STRING");
        public readonly static IMetaTag ELSCINT1_PATIENT_SELECTED_GROUP = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10004u, VR.SH, "ELSCINT1_PATIENT_SELECTED_GROUP");
        /// <summary>
        /// These three flag-named entries take consecutive values 0x00E10005, 0x00E10006 and
        /// 0x00E10007, and each is given VR.IS.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_IS_FILMED = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10005u, VR.IS, "ELSCINT1_IS_FILMED");
        public readonly static IMetaTag ELSCINT1_IS_READ = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10006u, VR.IS, "ELSCINT1_IS_READ");
        public readonly static IMetaTag ELSCINT1_IS_SAVED = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10007u, VR.IS, "ELSCINT1_IS_SAVED");
        /// <summary>
        /// A VR.UI entry, like the two list-named entries at 0x00E1000A and 0x00E1000B just after
        /// the CS entry that follows. Another VR.UI entry, ELSCINT1_REFERENCED_SERIES_UID, appears
        /// further on at 0x00E10030.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_REPRESENTATIVE_IMAGE_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10008u, VR.UI, "ELSCINT1_REPRESENTATIVE_IMAGE_UID");
        public readonly static IMetaTag ELSCINT1_SERIES_CATEGORY = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10009u, VR.CS, "ELSCINT1_SERIES_CATEGORY");
        public readonly static IMetaTag ELSCINT1_STUDY_UID_LIST = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1000Au, VR.UI, "ELSCINT1_STUDY_UID_LIST");
        public readonly static IMetaTag ELSCINT1_SERIES_UID_LIST = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1000Bu, VR.UI, "ELSCINT1_SERIES_UID_LIST");
        /// <summary>
        /// The name ends in SEQUENCE and the VR argument is SQ. Across the whole table, every entry
        /// whose name ends in SEQUENCE or SEQ is given VR.SQ. TAMAR_SEND_ITEM_LIST is the one other
        /// entry given VR.SQ. Following the same pairing when adding entries keeps the table
        /// consistent with itself.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_STATES_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1000Cu, VR.SQ, "ELSCINT1_STATES_SEQUENCE");
        public readonly static IMetaTag ELSCINT1_STATE_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1000Du, VR.LT, "ELSCINT1_STATE_NAME");
        public readonly static IMetaTag ELSCINT1_APPLICATION_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1000Eu, VR.LT, "ELSCINT1_APPLICATION_NAME");
        public readonly static IMetaTag ELSCINT1_APPLICATION_ID = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1000Fu, VR.IS, "ELSCINT1_APPLICATION_ID");
        /// <summary>
        /// Four VR.DS entries at 0x00E10010 to 0x00E10013 form two centre/width pairs by name, each
        /// centre directly followed by its width. The next entry, at 0x00E10014, switches to VR.CS.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_DUAL_WINDOW_CENTER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10010u, VR.DS, "ELSCINT1_DUAL_WINDOW_CENTER");
        public readonly static IMetaTag ELSCINT1_DUAL_WINDOW_WIDTH = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10011u, VR.DS, "ELSCINT1_DUAL_WINDOW_WIDTH");
        public readonly static IMetaTag ELSCINT1_HIGHLIGHT_WINDOW_CENTER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10012u, VR.DS, "ELSCINT1_HIGHLIGHT_WINDOW_CENTER");
        public readonly static IMetaTag ELSCINT1_HIGHLIGHT_WINDOW_WIDTH = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10013u, VR.DS, "ELSCINT1_HIGHLIGHT_WINDOW_WIDTH");
        public readonly static IMetaTag ELSCINT1_INVERSE_WINDOW = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10014u, VR.CS, "ELSCINT1_INVERSE_WINDOW");
        public readonly static IMetaTag ELSCINT1_UPDATE_SERIES_STATUS = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10015u, VR.CS, "ELSCINT1_UPDATE_SERIES_STATUS");
        /// <summary>
        /// These two count-named entries sit at 0x00E10016 and 0x00E10017, both with VR.IS. The
        /// sequence-named entry that follows takes 0x00E10018.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_NUM_OF_ORIGINAL_IN_SERIES = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10016u, VR.IS, "ELSCINT1_NUM_OF_ORIGINAL_IN_SERIES");
        public readonly static IMetaTag ELSCINT1_NUM_OF_DERIVED_IN_SERIES = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10017u, VR.IS, "ELSCINT1_NUM_OF_DERIVED_IN_SERIES");
        public readonly static IMetaTag ELSCINT1_SOURCE_SERIES_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10018u, VR.SQ, "ELSCINT1_SOURCE_SERIES_SEQUENCE");
        public readonly static IMetaTag ELSCINT1_REPRESENTATIVE_IMAGE_PATH = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10019u, VR.ST, "ELSCINT1_REPRESENTATIVE_IMAGE_PATH");
        public readonly static IMetaTag ELSCINT1_APPLICATION_VIEW_PORT = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1001Au, VR.ST, "ELSCINT1_APPLICATION_VIEW_PORT");
        /// <summary>
        /// This bookmark block occupies 0x00E1001B to 0x00E1001F: this VR.SQ entry, then NAME, ID,
        /// DATE and TIME with VR.LT, VR.IS, VR.DA and VR.TM. A sixth bookmark-named entry,
        /// ELSCINT1_BOOKMARK_PATH, sits apart at 0x00E10033, because placement follows the numeric
        /// value rather than the name.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_BOOKMARK_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1001Bu, VR.SQ, "ELSCINT1_BOOKMARK_SEQUENCE");
        public readonly static IMetaTag ELSCINT1_BOOKMARK_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1001Cu, VR.LT, "ELSCINT1_BOOKMARK_NAME");
        public readonly static IMetaTag ELSCINT1_BOOKMARK_ID = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1001Du, VR.IS, "ELSCINT1_BOOKMARK_ID");
        public readonly static IMetaTag ELSCINT1_BOOKMARK_DATE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1001Eu, VR.DA, "ELSCINT1_BOOKMARK_DATE");
        public readonly static IMetaTag ELSCINT1_BOOKMARK_TIME = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1001Fu, VR.TM, "ELSCINT1_BOOKMARK_TIME");
        public readonly static IMetaTag ELSCINT1_SURVIEW_IMAGE_SEQ = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10020u, VR.SQ, "ELSCINT1_SURVIEW_IMAGE_SEQ");
        public readonly static IMetaTag ELSCINT1_DLP_TOTAL = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10021u, VR.DS, "ELSCINT1_DLP_TOTAL");
        public readonly static IMetaTag ELSCINT1_PRESENTATION_RELATIVE_CENTER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10022u, VR.DS, "ELSCINT1_PRESENTATION_RELATIVE_CENTER");
        public readonly static IMetaTag ELSCINT1_PRESENTATION_RELATIVE_PART = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10023u, VR.DS, "ELSCINT1_PRESENTATION_RELATIVE_PART");
        public readonly static IMetaTag ELSCINT1_PRESENTATION_HORIZONTAL_INVERT = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10024u, VR.CS, "ELSCINT1_PRESENTATION_HORIZONTAL_INVERT");
        public readonly static IMetaTag ELSCINT1_PRESENTATION_VERTICAL_INVERT = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10025u, VR.CS, "ELSCINT1_PRESENTATION_VERTICAL_INVERT");
        public readonly static IMetaTag ELSCINT1_SLICE_DIRECTION = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10026u, VR.CS, "ELSCINT1_SLICE_DIRECTION");
        public readonly static IMetaTag ELSCINT1_REPRESENTATIVE_IMAGE_POSITION = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10027u, VR.DS, "ELSCINT1_REPRESENTATIVE_IMAGE_POSITION");
        public readonly static IMetaTag ELSCINT1_MPR_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10028u, VR.SQ, "ELSCINT1_MPR_SEQUENCE");
        /// <summary>
        /// ELSCINT1_COMMANDS at 0x00E10029 and ELSCINT1_COMMANDS_PARAMS at 0x00E1002B are separated
        /// by the zoom entry at 0x00E1002A. This is another case where value order, not name order,
        /// fixes the layout. The two command entries also differ in VR, LO and LT.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_COMMANDS = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10029u, VR.LO, "ELSCINT1_COMMANDS");
        public readonly static IMetaTag ELSCINT1_PREVIOUS_ZOOM_FACTOR = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1002Au, VR.DS, "ELSCINT1_PREVIOUS_ZOOM_FACTOR");
        public readonly static IMetaTag ELSCINT1_COMMANDS_PARAMS = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1002Bu, VR.LT, "ELSCINT1_COMMANDS_PARAMS");
        /// <summary>
        /// Three VR.IS entries follow at 0x00E1002C, 0x00E1002D and 0x00E1002E, with the volume
        /// entry between the two series-description entries.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_SERIES_DESCRIPTION_HEADER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1002Cu, VR.IS, "ELSCINT1_SERIES_DESCRIPTION_HEADER");
        public readonly static IMetaTag ELSCINT1_ALL_VOLUME = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1002Du, VR.IS, "ELSCINT1_ALL_VOLUME");
        public readonly static IMetaTag ELSCINT1_SERIES_DESCRIPTION_TRAILER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1002Eu, VR.IS, "ELSCINT1_SERIES_DESCRIPTION_TRAILER");
        public readonly static IMetaTag ELSCINT1_RENDERING_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1002Fu, VR.LO, "ELSCINT1_RENDERING_TYPE");
        public readonly static IMetaTag ELSCINT1_REFERENCED_SERIES_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10030u, VR.UI, "ELSCINT1_REFERENCED_SERIES_UID");
        public readonly static IMetaTag ELSCINT1_MULTI_FORMAT_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10031u, VR.CS, "ELSCINT1_MULTI_FORMAT_TYPE");
        /// <summary>
        /// ELSCINT1_MULTI_FORMAT_GRID sits here at 0x00E10032, while ELSCINT1_MULTI_FORMAT_SEQUENCE
        /// lies near the end of the table at 0x70FF0010. Entries with a shared name prefix are not
        /// kept together.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_MULTI_FORMAT_GRID = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10032u, VR.US, "ELSCINT1_MULTI_FORMAT_GRID");
        public readonly static IMetaTag ELSCINT1_BOOKMARK_PATH = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10033u, VR.ST, "ELSCINT1_BOOKMARK_PATH");
        public readonly static IMetaTag ELSCINT1_STATES_SELECTION_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10034u, VR.SQ, "ELSCINT1_STATES_SELECTION_SEQUENCE");
        public readonly static IMetaTag ELSCINT1_STATE_PATH = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10035u, VR.ST, "ELSCINT1_STATE_PATH");
        public readonly static IMetaTag ELSCINT1_ACS = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10036u, VR.CS, "ELSCINT1_ACS");
        public readonly static IMetaTag ELSCINT1_TOTAL_SAVING_DOSE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10037u, VR.DS, "ELSCINT1_TOTAL_SAVING_DOSE");
        public readonly static IMetaTag ELSCINT1_APPLICATION_STATE_PATH = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10038u, VR.ST, "ELSCINT1_APPLICATION_STATE_PATH");
        /// <summary>
        /// The split block covers 0x00E10039 to 0x00E1003E: a VR.SQ entry followed by five VR.IS
        /// entries. The names SURIVEW in these identifiers and strings are used exactly as written,
        /// and lookups by name must use the same spelling.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_SPLIT_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10039u, VR.SQ, "ELSCINT1_SPLIT_SEQUENCE");
        public readonly static IMetaTag ELSCINT1_SPLIT_SURIVEW_90_IMAGE_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1003Au, VR.IS, "ELSCINT1_SPLIT_SURIVEW_90_IMAGE_NUMBER");
        public readonly static IMetaTag ELSCINT1_SPLIT_SURIVEW_90_SEQUENCE_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1003Bu, VR.IS, "ELSCINT1_SPLIT_SURIVEW_90_SEQUENCE_NUMBER");
        public readonly static IMetaTag ELSCINT1_SPLIT_SURIVEW_180_IMAGE_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1003Cu, VR.IS, "ELSCINT1_SPLIT_SURIVEW_180_IMAGE_NUMBER");
        public readonly static IMetaTag ELSCINT1_SPLIT_SURIVEW_180_SEQUENCE_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1003Du, VR.IS, "ELSCINT1_SPLIT_SURIVEW_180_SEQUENCE_NUMBER");
        public readonly static IMetaTag ELSCINT1_SPLIT_IS_DUAL_SURVIEW = new DicomDictionaryBase.DictionaryTag(Instance, 0xE1003Eu, VR.IS, "ELSCINT1_SPLIT_IS_DUAL_SURVIEW");
        /// <summary>
        /// Here the lower part jumps from 0x003E to 0x0040, the first break in the 0x00E1 run. No
        /// entry in the table takes the value 0x00E1003F.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_IMAGE_LABEL = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10040u, VR.SH, "ELSCINT1_IMAGE_LABEL");
        public readonly static IMetaTag ELSCINT1_SLICE_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10041u, VR.DS, "ELSCINT1_SLICE_NUMBER");
        /// <summary>
        /// A larger jump follows, from 0x00E10041 to 0x00E10050. The run continues with two entries
        /// at 0x0050 and 0x0051.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_ACQUISITION_DURATION = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10050u, VR.DS, "ELSCINT1_ACQUISITION_DURATION");
        public readonly static IMetaTag ELSCINT1_SERIES_LABEL = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10051u, VR.SH, "ELSCINT1_SERIES_LABEL");
        /// <summary>
        /// This is the last stretch of the 0x00E1 run: five consecutive values, 0x00E10060 to
        /// 0x00E10064. The VRs are CS, LO, CS, SH and CS.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_PEDIATRIC = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10060u, VR.CS, "ELSCINT1_PEDIATRIC");
        public readonly static IMetaTag ELSCINT1_PROTOCOL_FILE_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10061u, VR.LO, "ELSCINT1_PROTOCOL_FILE_NAME");
        public readonly static IMetaTag ELSCINT1_COMPRESSED_FLAG = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10062u, VR.CS, "ELSCINT1_COMPRESSED_FLAG");
        public readonly static IMetaTag ELSCINT1_PATIENT_LANGUAGE = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10063u, VR.SH, "ELSCINT1_PATIENT_LANGUAGE");
        public readonly static IMetaTag ELSCINT1_PATIENT_DATA_INFO = new DicomDictionaryBase.DictionaryTag(Instance, 0xE10064u, VR.CS, "ELSCINT1_PATIENT_DATA_INFO");
        /// <summary>
        /// This two-entry run has 0x00E3 in its upper half, and both entries use VR.OB. Here the
        /// lower part is 0x0000, the only entry in the table whose lower 16 bits are zero. Its
        /// partner at 0x00E3001F follows.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_SEG_HEADER = new DicomDictionaryBase.DictionaryTag(Instance, 0xE30000u, VR.OB, "ELSCINT1_SEG_HEADER");
        public readonly static IMetaTag ELSCINT1_SEG_GRAPH = new DicomDictionaryBase.DictionaryTag(Instance, 0xE3001Fu, VR.OB, "ELSCINT1_SEG_GRAPH");
        /// <summary>
        /// This run has 0x01E1 in its upper half. The lower part rises by one from 0x0001 to 0x0017
        /// with no gaps, and every entry in the run uses VR.OW except ELSCINTCT_ECG_REF at
        /// 0x01E10017, which uses VR.UI.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_SEG_DET1 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10001u, VR.OW, "ELSCINTCT_SEG_DET1");
        public readonly static IMetaTag ELSCINTCT_SEG_DET2 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10002u, VR.OW, "ELSCINTCT_SEG_DET2");
        public readonly static IMetaTag ELSCINTCT_SEG_BIAS1 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10003u, VR.OW, "ELSCINTCT_SEG_BIAS1");
        public readonly static IMetaTag ELSCINTCT_SEG_BIAS2 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10004u, VR.OW, "ELSCINTCT_SEG_BIAS2");
        public readonly static IMetaTag ELSCINTCT_SEG_AIR1 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10005u, VR.OW, "ELSCINTCT_SEG_AIR1");
        public readonly static IMetaTag ELSCINTCT_SEG_AIR2 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10006u, VR.OW, "ELSCINTCT_SEG_AIR2");
        public readonly static IMetaTag ELSCINTCT_SEG_MULTI_POINT1 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10007u, VR.OW, "ELSCINTCT_SEG_MULTI_POINT1");
        public readonly static IMetaTag ELSCINTCT_SEG_MULTI_POINT2 = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10008u, VR.OW, "ELSCINTCT_SEG_MULTI_POINT2");
        public readonly static IMetaTag ELSCINTCT_SEG_DT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10009u, VR.OW, "ELSCINTCT_SEG_DT");
        public readonly static IMetaTag ELSCINTCT_SEG_DR = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E1000Au, VR.OW, "ELSCINTCT_SEG_DR");
        public readonly static IMetaTag ELSCINTCT_SEGMENTS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E1000Bu, VR.OW, "ELSCINTCT_SEGMENTS");
        /// <summary>
        /// The raw-header and parameter entries from 0x01E1000C to 0x01E10012 continue the same
        /// VR.OW pattern. They are ordered only by the single-step value sequence of this run.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_HEADER_RAW = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E1000Cu, VR.OW, "ELSCINTCT_HEADER_RAW");
        public readonly static IMetaTag ELSCINTCT_SCAN_PARM_INTERF = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E1000Du, VR.OW, "ELSCINTCT_SCAN_PARM_INTERF");
        public readonly static IMetaTag ELSCINTCT_SCAN_PARM_HARD = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E1000Eu, VR.OW, "ELSCINTCT_SCAN_PARM_HARD");
        public readonly static IMetaTag ELSCINTCT_SCAN_PARM_OTHER = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E1000Fu, VR.OW, "ELSCINTCT_SCAN_PARM_OTHER");
        public readonly static IMetaTag ELSCINTCT_REC_PARM_OPT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10010u, VR.OW, "ELSCINTCT_REC_PARM_OPT");
        public readonly static IMetaTag ELSCINTCT_REC_PARM_GEN = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10011u, VR.OW, "ELSCINTCT_REC_PARM_GEN");
        public readonly static IMetaTag ELSCINTCT_REC_PARM_INTERF = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10012u, VR.OW, "ELSCINTCT_REC_PARM_INTERF");
        public readonly static IMetaTag ELSCINTCT_ASIC_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10013u, VR.OW, "ELSCINTCT_ASIC_TABLE");
        public readonly static IMetaTag ELSCINTCT_SPECTRUM_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10014u, VR.OW, "ELSCINTCT_SPECTRUM_TABLE");
        public readonly static IMetaTag ELSCINTCT_ECG_DATA = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10015u, VR.OW, "ELSCINTCT_ECG_DATA");
        public readonly static IMetaTag ELSCINTCT_ECG_DUMMY = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10016u, VR.OW, "ELSCINTCT_ECG_DUMMY");
        public readonly static IMetaTag ELSCINTCT_ECG_REF = new DicomDictionaryBase.DictionaryTag(Instance, 0x1E10017u, VR.UI, "ELSCINTCT_ECG_REF");
        /// <summary>
        /// This run has 0x01F1 in its upper half and mixes VRs freely: CS, DS, US, LO, SH, IS, FL
        /// and OW all appear. The first stretch, 0x0001 to 0x000D, is contiguous.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_CT_ACQUISITION_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10001u, VR.CS, "ELSCINTCT_CT_ACQUISITION_TYPE");
        public readonly static IMetaTag ELSCINTCT_FOCAL_SPOT_RESOLUTION = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10002u, VR.CS, "ELSCINTCT_FOCAL_SPOT_RESOLUTION");
        public readonly static IMetaTag ELSCINTCT_CONCURRENT_SLICES_GENERATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10003u, VR.CS, "ELSCINTCT_CONCURRENT_SLICES_GENERATION");
        public readonly static IMetaTag ELSCINTCT_ANGULAR_SAMPLING_DENSITY = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10004u, VR.CS, "ELSCINTCT_ANGULAR_SAMPLING_DENSITY");
        public readonly static IMetaTag ELSCINTCT_RECONSTRUCTION_ARC = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10005u, VR.DS, "ELSCINTCT_RECONSTRUCTION_ARC");
        public readonly static IMetaTag ELSCINTCT_TABLE_SWIVEL = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10006u, VR.DS, "ELSCINTCT_TABLE_SWIVEL");
        public readonly static IMetaTag ELSCINTCT_TABLE_VELOCITY = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10007u, VR.DS, "ELSCINTCT_TABLE_VELOCITY");
        public readonly static IMetaTag ELSCINTCT_ACQUISITION_LENGTH = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10008u, VR.DS, "ELSCINTCT_ACQUISITION_LENGTH");
        public readonly static IMetaTag ELSCINTCT_RECONSTRUCTION_ZOOM_FACTOR = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10009u, VR.DS, "ELSCINTCT_RECONSTRUCTION_ZOOM_FACTOR");
        public readonly static IMetaTag ELSCINTCT_EDGE_ENHANCEMENT_WEIGHT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1000Au, VR.US, "ELSCINTCT_EDGE_ENHANCEMENT_WEIGHT");
        public readonly static IMetaTag ELSCINTCT_POSITION_IN_SCANNER = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1000Bu, VR.CS, "ELSCINTCT_POSITION_IN_SCANNER");
        public readonly static IMetaTag ELSCINTCT_SCANNER_RELATIVE_CENTER = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1000Cu, VR.DS, "ELSCINTCT_SCANNER_RELATIVE_CENTER");
        public readonly static IMetaTag ELSCINTCT_ROTATION_ANGLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1000Du, VR.DS, "ELSCINTCT_ROTATION_ANGLE");
        /// <summary>
        /// The lower part jumps from 0x000D to 0x0026 here. The next three entries take 0x0026,
        /// 0x0027 and 0x0028, all with VR.DS.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_PITCH = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10026u, VR.DS, "ELSCINTCT_PITCH");
        public readonly static IMetaTag ELSCINTCT_ROTATION_TIME = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10027u, VR.DS, "ELSCINTCT_ROTATION_TIME");
        public readonly static IMetaTag ELSCINTCT_TABLE_INCREMENT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10028u, VR.DS, "ELSCINTCT_TABLE_INCREMENT");
        /// <summary>
        /// A new contiguous stretch runs from 0x01F10030 to 0x01F10039. After it the value jumps to
        /// 0x01F10040, so no entry takes 0x01F1003A through 0x01F1003F.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_AXIAL_DETECTOR_LINE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10030u, VR.US, "ELSCINTCT_AXIAL_DETECTOR_LINE");
        public readonly static IMetaTag ELSCINTCT_PARTIAL_RECON = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10031u, VR.CS, "ELSCINTCT_PARTIAL_RECON");
        public readonly static IMetaTag ELSCINTCT_IMAGE_VIEW_CONV = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10032u, VR.CS, "ELSCINTCT_IMAGE_VIEW_CONV");
        public readonly static IMetaTag ELSCINTCT_CYCLE_TIME = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10033u, VR.DS, "ELSCINTCT_CYCLE_TIME");
        public readonly static IMetaTag ELSCINTCT_CONTRAST_CONCENTRATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10034u, VR.DS, "ELSCINTCT_CONTRAST_CONCENTRATION");
        public readonly static IMetaTag ELSCINTCT_INJECTION_RATE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10035u, VR.DS, "ELSCINTCT_INJECTION_RATE");
        public readonly static IMetaTag ELSCINTCT_INJECTION_MODE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10036u, VR.CS, "ELSCINTCT_INJECTION_MODE");
        public readonly static IMetaTag ELSCINTCT_TRIGGER_DELAY = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10037u, VR.DS, "ELSCINTCT_TRIGGER_DELAY");
        public readonly static IMetaTag ELSCINTCT_TRIGGER_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10038u, VR.CS, "ELSCINTCT_TRIGGER_TYPE");
        public readonly static IMetaTag ELSCINTCT_GATING = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10039u, VR.LO, "ELSCINTCT_GATING");
        /// <summary>
        /// This starts the stretch 0x01F10040 to 0x01F10047. It is followed by single-value breaks:
        /// 0x01F10048 and 0x01F1004D are not taken by any entry.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_ORIGINAL_SCAN_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10040u, VR.CS, "ELSCINTCT_ORIGINAL_SCAN_TYPE");
        public readonly static IMetaTag ELSCINTCT_GATING_DELAY = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10041u, VR.LO, "ELSCINTCT_GATING_DELAY");
        public readonly static IMetaTag ELSCINTCT_ULTRA_IMAGE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10042u, VR.SH, "ELSCINTCT_ULTRA_IMAGE");
        public readonly static IMetaTag ELSCINTCT_CONTRAST_AGENT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10043u, VR.LO, "ELSCINTCT_CONTRAST_AGENT");
        /// <summary>
        /// This entry shares its base name with the very first entry in the table,
        /// ELSCINTCT_OFSET_LIST_STRUCT at 0x00030001. It carries a different value and the same
        /// VR.OW. The two are separate fields and separate DictionaryTag objects, and nothing here
        /// links them.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_OFSET_LIST_STRUCT_ALTERNATIVE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10044u, VR.OW, "ELSCINTCT_OFSET_LIST_STRUCT_ALTERNATIVE");
        public readonly static IMetaTag ELSCINTCT_HEART_RATE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10045u, VR.IS, "ELSCINTCT_HEART_RATE");
        /// <summary>
        /// This entry is the first one in the 0x01F1 run passed VR.FL.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_COLLIMATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10046u, VR.FL, "ELSCINTCT_COLLIMATION");
        public readonly static IMetaTag ELSCINTCT_3DBP = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10047u, VR.SH, "ELSCINTCT_3DBP");
        /// <summary>
        /// The value here is 0x01F10049, one past the break after 0x01F10047.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_PLANNED_MAS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F10049u, VR.DS, "ELSCINTCT_PLANNED_MAS");
        public readonly static IMetaTag ELSCINTCT_DOSE_MODULATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1004Au, VR.SH, "ELSCINTCT_DOSE_MODULATION");
        public readonly static IMetaTag ELSCINTCT_THICKNESS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1004Bu, VR.SH, "ELSCINTCT_THICKNESS");
        public readonly static IMetaTag ELSCINTCT_DOSE_RIGHT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1004Cu, VR.SH, "ELSCINTCT_DOSE_RIGHT");
        /// <summary>
        /// This identifier and its name string are spelled ELCSINTCT, unlike the ELSCINTCT prefix
        /// around it. Code that finds the tag by name has to use this exact spelling. Its value,
        /// 0x01F1004E, closes the 0x01F1 run.
        /// </summary>
        public readonly static IMetaTag ELCSINTCT_ORGAN_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F1004Eu, VR.SH, "ELCSINTCT_ORGAN_TYPE");
        /// <summary>
        /// This run has 0x01F3 in its upper half. It opens with an ES block at 0x0001 to 0x0004: a
        /// VR.SQ entry, a VR.SS index, and two VR.FL values.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_ES_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30001u, VR.SQ, "ELSCINTCT_ES_SEQUENCE");
        public readonly static IMetaTag ELSCINTCT_ES_LINE_INDEX = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30002u, VR.SS, "ELSCINTCT_ES_LINE_INDEX");
        public readonly static IMetaTag ELSCINTCT_ES_LINE_ORIGIN = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30003u, VR.FL, "ELSCINTCT_ES_LINE_ORIGIN");
        public readonly static IMetaTag ELSCINTCT_ES_LINE_SLOPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30004u, VR.FL, "ELSCINTCT_ES_LINE_SLOPE");
        /// <summary>
        /// The PS block starts at 0x01F30011 and runs contiguously to 0x01F30019. Its VR.SQ head is
        /// followed by group fields using SS, FL, US and SH.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_PS_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30011u, VR.SQ, "ELSCINTCT_PS_SEQUENCE");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30012u, VR.SS, "ELSCINTCT_PS_GROUP_NUMBER");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_ORIGIN = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30013u, VR.FL, "ELSCINTCT_PS_GROUP_ORIGIN");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_SLOPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30014u, VR.FL, "ELSCINTCT_PS_GROUP_SLOPE");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_SIZE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30015u, VR.US, "ELSCINTCT_PS_GROUP_SIZE");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_SPACING = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30016u, VR.FL, "ELSCINTCT_PS_GROUP_SPACING");
        public readonly static IMetaTag ELSCINTCT_PS_SLICE_WIDTH = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30017u, VR.FL, "ELSCINTCT_PS_SLICE_WIDTH");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_COMMENT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30018u, VR.SH, "ELSCINTCT_PS_GROUP_COMMENT");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_WIDTH = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30019u, VR.FL, "ELSCINTCT_PS_GROUP_WIDTH");
        /// <summary>
        /// Three GRID entries at 0x01F30020 to 0x01F30022 come between PS-named entries. Two more
        /// PS group entries resume at 0x01F30023 and 0x01F30024, because value order places them
        /// after the grid entries.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_GRID_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30020u, VR.CS, "ELSCINTCT_GRID_TYPE");
        public readonly static IMetaTag ELSCINTCT_GRID_SPACING = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30021u, VR.FL, "ELSCINTCT_GRID_SPACING");
        public readonly static IMetaTag ELSCINTCT_GRID_RELATIVE_ORIGIN = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30022u, VR.FL, "ELSCINTCT_GRID_RELATIVE_ORIGIN");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_INCREMENT_SIZE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30023u, VR.US, "ELSCINTCT_PS_GROUP_INCREMENT_SIZE");
        public readonly static IMetaTag ELSCINTCT_PS_GROUP_FLAGS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F30024u, VR.IS, "ELSCINTCT_PS_GROUP_FLAGS");
        /// <summary>
        /// This run has 0x01F7 in its upper half. This first entry, at 0x0010, uses VR.OB. The run
        /// is contiguous up to 0x001F. From there to 0x01F70031 every entry uses VR.OW except
        /// ELSCINTCT_SOURCE_UID, which uses VR.UI.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_ALIGN_STRUCTURES = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70010u, VR.OB, "ELSCINTCT_ALIGN_STRUCTURES");
        public readonly static IMetaTag ELSCINTCT_SCAN_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70011u, VR.OW, "ELSCINTCT_SCAN_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_SCAN_SPECIAL_OPTIONS_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70012u, VR.OW, "ELSCINTCT_SCAN_SPECIAL_OPTIONS_STRUCT");
        public readonly static IMetaTag ELSCINTCT_VOISE_PARAMS_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70013u, VR.OW, "ELSCINTCT_VOISE_PARAMS_STRUCT");
        public readonly static IMetaTag ELSCINTCT_SCANNER_TECNICAL_DATA_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70014u, VR.OW, "ELSCINTCT_SCANNER_TECNICAL_DATA_STRUCT");
        public readonly static IMetaTag ELSCINTCT_DATA_DESCRIPTION = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70015u, VR.OW, "ELSCINTCT_DATA_DESCRIPTION");
        public readonly static IMetaTag ELSCINTCT_SCAN_DESCRIPTION_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70016u, VR.OW, "ELSCINTCT_SCAN_DESCRIPTION_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_RECON_DESCRIPTION_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70017u, VR.OW, "ELSCINTCT_RECON_DESCRIPTION_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_ACQ_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70018u, VR.OW, "ELSCINTCT_ACQ_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_RECON_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70019u, VR.OW, "ELSCINTCT_RECON_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_REBINNING_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7001Au, VR.OW, "ELSCINTCT_REBINNING_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_PREP_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7001Bu, VR.OW, "ELSCINTCT_PREP_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_IMAGE_BALANCE_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7001Cu, VR.OW, "ELSCINTCT_IMAGE_BALANCE_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_DIAGNOSTICS_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7001Du, VR.OW, "ELSCINTCT_DIAGNOSTICS_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_SEGMENTS_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7001Eu, VR.OW, "ELSCINTCT_SEGMENTS_STRUCT");
        public readonly static IMetaTag ELSCINTCT_SPIRAL_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7001Fu, VR.OW, "ELSCINTCT_SPIRAL_PARAM_STRUCT");
        /// <summary>
        /// The lower part skips 0x0020, going from 0x01F7001F to 0x01F70021. The run then continues
        /// without gaps through 0x01F70031.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_PATIENT_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70021u, VR.OW, "ELSCINTCT_PATIENT_PARAM_STRUCT");
        /// <summary>
        /// ELSCINTCT_SOURCE_UID is the one VR.UI entry in the 0x01F7 run.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_SOURCE_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70022u, VR.UI, "ELSCINTCT_SOURCE_UID");
        public readonly static IMetaTag ELSCINTCT_HOST_CONTEXT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70023u, VR.OW, "ELSCINTCT_HOST_CONTEXT");
        public readonly static IMetaTag ELSCINTCT_CFG_PARAMS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70024u, VR.OW, "ELSCINTCT_CFG_PARAMS");
        public readonly static IMetaTag ELSCINTCT_RECON_REQUEST_STUDY_ID = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70025u, VR.OW, "ELSCINTCT_RECON_REQUEST_STUDY_ID");
        public readonly static IMetaTag ELSCINTCT_LAST_RECON_PARAMS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70026u, VR.OW, "ELSCINTCT_LAST_RECON_PARAMS");
        public readonly static IMetaTag ELSCINTCT_IMAGE_DESCRIPTION_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70027u, VR.OW, "ELSCINTCT_IMAGE_DESCRIPTION_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_SLICE_NORM_RETURN_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70028u, VR.OW, "ELSCINTCT_SLICE_NORM_RETURN_STRUCT");
        public readonly static IMetaTag ELSCINTCT_FILTER_BP_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70029u, VR.OW, "ELSCINTCT_FILTER_BP_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_SOURCE_DEVICE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7002Au, VR.OW, "ELSCINTCT_SOURCE_DEVICE");
        public readonly static IMetaTag ELSCINTCT_SURVIEW_RECON_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7002Bu, VR.OW, "ELSCINTCT_SURVIEW_RECON_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_MCU_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7002Cu, VR.OW, "ELSCINTCT_MCU_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_TILT_AXES_CORR_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7002Du, VR.OW, "ELSCINTCT_TILT_AXES_CORR_STRUCT");
        public readonly static IMetaTag ELSCINTCT_IBC_PARAM_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7002Eu, VR.OW, "ELSCINTCT_IBC_PARAM_STRUCT");
        public readonly static IMetaTag ELSCINTCT_DIAG_SWITCHES_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7002Fu, VR.OW, "ELSCINTCT_DIAG_SWITCHES_STRUCT");
        public readonly static IMetaTag ELSCINTCT_TRIGGER_STRUCT = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70030u, VR.OW, "ELSCINTCT_TRIGGER_STRUCT");
        public readonly static IMetaTag ELSCINTCT_3DBP_PARAMETERS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70031u, VR.OW, "ELSCINTCT_3DBP_PARAMETERS");
        /// <summary>
        /// The table-named entries begin at 0x01F70050. Two values come first, then a contiguous
        /// stretch from 0x01F70055 to 0x01F7005C, all with VR.OW.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_AIR_BASE_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70050u, VR.OW, "ELSCINTCT_AIR_BASE_TABLE");
        public readonly static IMetaTag ELSCINTCT_AIR_DELTA_1_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70051u, VR.OW, "ELSCINTCT_AIR_DELTA_1_TABLE");
        public readonly static IMetaTag ELSCINTCT_CHANNEL_COR_LINEAR_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70055u, VR.OW, "ELSCINTCT_CHANNEL_COR_LINEAR_TABLE");
        public readonly static IMetaTag ELSCINTCT_CHANNEL_COR_QUADRIC_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70056u, VR.OW, "ELSCINTCT_CHANNEL_COR_QUADRIC_TABLE");
        public readonly static IMetaTag ELSCINTCT_CHANNEL_COR_CONSTANT_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70057u, VR.OW, "ELSCINTCT_CHANNEL_COR_CONSTANT_TABLE");
        public readonly static IMetaTag ELSCINTCT_WEDGE_VECTOR_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70058u, VR.OW, "ELSCINTCT_WEDGE_VECTOR_TABLE");
        public readonly static IMetaTag ELSCINTCT_BAD_DETECTORS_LIST = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70059u, VR.OW, "ELSCINTCT_BAD_DETECTORS_LIST");
        public readonly static IMetaTag ELSCINTCT_FILTER_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7005Au, VR.OW, "ELSCINTCT_FILTER_TABLE");
        public readonly static IMetaTag ELSCINTCT_RADIAL_REBINNING_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7005Bu, VR.OW, "ELSCINTCT_RADIAL_REBINNING_TABLE");
        public readonly static IMetaTag ELSCINTCT_DDC_TABLE = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F7005Cu, VR.OW, "ELSCINTCT_DDC_TABLE");
        /// <summary>
        /// The last three 0x01F7 entries sit at 0x0070, 0x0073 and 0x0074, all with VR.OW. They end
        /// the ELSCINTCT_-prefixed runs before the MRI-named entries.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_GANTRY_PARAMS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70070u, VR.OW, "ELSCINTCT_GANTRY_PARAMS");
        public readonly static IMetaTag ELSCINTCT_DOSE_RIGHT_DATA = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70073u, VR.OW, "ELSCINTCT_DOSE_RIGHT_DATA");
        public readonly static IMetaTag ELSCINTCT_DOSE_RIGHT_PARAMS = new DicomDictionaryBase.DictionaryTag(Instance, 0x1F70074u, VR.OW, "ELSCINTCT_DOSE_RIGHT_PARAMS");
        /// <summary>
        /// The MRI-named entries span four upper halves: 0x0201, 0x0205, 0x0207 and 0x0215. Most of
        /// them sit in 0x0207. Their VRs include LO, US, UL, FD and UI.
        /// </summary>
        public readonly static IMetaTag ELSCINTMRI_DOCUMENT_FILE_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0x2010010u, VR.LO, "ELSCINTMRI_DOCUMENT_FILE_NAME");
        public readonly static IMetaTag ELSCINTMRI_NUMBER_OF_ECHOES = new DicomDictionaryBase.DictionaryTag(Instance, 0x205001Eu, VR.US, "ELSCINTMRI_NUMBER_OF_ECHOES");
        public readonly static IMetaTag ELSCINTMRI_NUM_OF_VIEW_POINTS_SAMPLED = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070012u, VR.UL, "ELSCINTMRI_NUM_OF_VIEW_POINTS_SAMPLED");
        public readonly static IMetaTag ELSCINTMRI_EFFECTIVE_NUM_OF_VIEW_POINTS = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070013u, VR.UL, "ELSCINTMRI_EFFECTIVE_NUM_OF_VIEW_POINTS");
        public readonly static IMetaTag ELSCINTMRI_NUM_Z_PHASE_ENCODING_STEPS = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070014u, VR.US, "ELSCINTMRI_NUM_Z_PHASE_ENCODING_STEPS");
        public readonly static IMetaTag ELSCINTMRI_NUMBER_OF_EXCITATIONS = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070016u, VR.US, "ELSCINTMRI_NUMBER_OF_EXCITATIONS");
        /// <summary>
        /// Three VR.FD entries sit at 0x0207001B, 0x0207001C and 0x0207001F, the two diameter
        /// entries followed by the scaling factor.
        /// </summary>
        public readonly static IMetaTag ELSCINTMRI_VERTICAL_ACQ_DIAMETER = new DicomDictionaryBase.DictionaryTag(Instance, 0x207001Bu, VR.FD, "ELSCINTMRI_VERTICAL_ACQ_DIAMETER");
        public readonly static IMetaTag ELSCINTMRI_HORIZONTAL_ACQ_DIAMETER = new DicomDictionaryBase.DictionaryTag(Instance, 0x207001Cu, VR.FD, "ELSCINTMRI_HORIZONTAL_ACQ_DIAMETER");
        public readonly static IMetaTag ELSCINTMRI_SCALING_FACTOR = new DicomDictionaryBase.DictionaryTag(Instance, 0x207001Fu, VR.FD, "ELSCINTMRI_SCALING_FACTOR");
        public readonly static IMetaTag ELSCINTMRI_EFFECTIVE_NUM_OF_Y_ENCODINGS = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070023u, VR.UL, "ELSCINTMRI_EFFECTIVE_NUM_OF_Y_ENCODINGS");
        public readonly static IMetaTag ELSCINTMRI_INTERSLICE_GAP = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070026u, VR.FD, "ELSCINTMRI_INTERSLICE_GAP");
        public readonly static IMetaTag ELSCINTMRI_NUMBER_OF_SLICES = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070027u, VR.US, "ELSCINTMRI_NUMBER_OF_SLICES");
        public readonly static IMetaTag ELSCINTMRI_NUMBER_OF_FRAMES = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070028u, VR.US, "ELSCINTMRI_NUMBER_OF_FRAMES");
        /// <summary>
        /// This VR.UI entry sits at 0x02070060. After it come the VR.FD orientation and centre
        /// entries at 0x0070, 0x0072 and 0x0073, and the frame number at 0x0084.
        /// </summary>
        public readonly static IMetaTag ELSCINTMRI_PATIENT_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070060u, VR.UI, "ELSCINTMRI_PATIENT_UID");
        public readonly static IMetaTag ELSCINTMRI_IMAGE_ORIENTATION_EULER = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070070u, VR.FD, "ELSCINTMRI_IMAGE_ORIENTATION_EULER");
        public readonly static IMetaTag ELSCINTMRI_HORIZONTAL_IMAGE_CENTER = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070072u, VR.FD, "ELSCINTMRI_HORIZONTAL_IMAGE_CENTER");
        public readonly static IMetaTag ELSCINTMRI_VERTICAL_IMAGE_CENTER = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070073u, VR.FD, "ELSCINTMRI_VERTICAL_IMAGE_CENTER");
        public readonly static IMetaTag ELSCINTMRI_FRAME_NUMBER = new DicomDictionaryBase.DictionaryTag(Instance, 0x2070084u, VR.UL, "ELSCINTMRI_FRAME_NUMBER");
        /// <summary>
        /// This is the single MRI-named entry in the 0x0215 upper half, and the last MRI-named
        /// entry in the table.
        /// </summary>
        public readonly static IMetaTag ELSCINTMRI_NUMBER_OF_SLICES_PER_VOLUME = new DicomDictionaryBase.DictionaryTag(Instance, 0x2150046u, VR.US, "ELSCINTMRI_NUMBER_OF_SLICES_PER_VOLUME");
        /// <summary>
        /// This run has 0x07A1 in its upper half. It is contiguous from 0x0001 to 0x0016. Higher up
        /// it leaves 0x0017, 0x001B to 0x001F, 0x0027, 0x0028, 0x002C and 0x0031 untaken, and ends
        /// at 0x0039.
        /// </summary>
        public readonly static IMetaTag TAMAR_NUMBER_OF_SERIES_IN_STUDY = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10001u, VR.UL, "TAMAR_NUMBER_OF_SERIES_IN_STUDY");
        public readonly static IMetaTag TAMAR_NUMBER_OF_IMAGES_IN_SERIES = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10002u, VR.UL, "TAMAR_NUMBER_OF_IMAGES_IN_SERIES");
        public readonly static IMetaTag TAMAR_LAST_UPDATE_TIME = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10003u, VR.TM, "TAMAR_LAST_UPDATE_TIME");
        public readonly static IMetaTag TAMAR_LAST_UPDATE_DATE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10004u, VR.DA, "TAMAR_LAST_UPDATE_DATE");
        public readonly static IMetaTag TAMAR_FREE_SPACE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10005u, VR.UL, "TAMAR_FREE_SPACE");
        /// <summary>
        /// Here and in the compressed and graphics entries at 0x07A1000A and 0x07A1000B the VR is
        /// OB. Elsewhere in the run OW appears only for the list-volume entry at 0x07A10009.
        /// </summary>
        public readonly static IMetaTag TAMAR_ELSCINT_CT_IMAGE_HEADER = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10006u, VR.OB, "TAMAR_ELSCINT_CT_IMAGE_HEADER");
        public readonly static IMetaTag TAMAR_DIMENSIONS_OF_LIST_VOLUME = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10007u, VR.US, "TAMAR_DIMENSIONS_OF_LIST_VOLUME");
        public readonly static IMetaTag TAMAR_BOX_PARAMETERS = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10008u, VR.DS, "TAMAR_BOX_PARAMETERS");
        public readonly static IMetaTag TAMAR_LIST_VOLUME_DATA = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10009u, VR.OW, "TAMAR_LIST_VOLUME_DATA");
        public readonly static IMetaTag TAMAR_COMPRESSED_PIXEL_DATA = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1000Au, VR.OB, "TAMAR_COMPRESSED_PIXEL_DATA");
        public readonly static IMetaTag TAMAR_IMAGE_GRAPHICS_ELEMENTS = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1000Bu, VR.OB, "TAMAR_IMAGE_GRAPHICS_ELEMENTS");
        public readonly static IMetaTag TAMAR_TISSUE_COLOR = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1000Cu, VR.US, "TAMAR_TISSUE_COLOR");
        public readonly static IMetaTag TAMAR_INPUT_FILE_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1000Du, VR.ST, "TAMAR_INPUT_FILE_NAME");
        public readonly static IMetaTag TAMAR_FAKED_STUDY_DATE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1000Eu, VR.DA, "TAMAR_FAKED_STUDY_DATE");
        public readonly static IMetaTag TAMAR_FAKED_STUDY_TIME = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1000Fu, VR.TM, "TAMAR_FAKED_STUDY_TIME");
        public readonly static IMetaTag TAMAR_TAMAR_SOFTWARE_VERSION = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10010u, VR.LO, "TAMAR_TAMAR_SOFTWARE_VERSION");
        public readonly static IMetaTag TAMAR_COMPRESSION_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10011u, VR.CS, "TAMAR_COMPRESSION_TYPE");
        public readonly static IMetaTag TAMAR_VR_ITINERARY = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10012u, VR.FL, "TAMAR_VR_ITINERARY");
        public readonly static IMetaTag TAMAR_MSG_LENGTH = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10013u, VR.UL, "TAMAR_MSG_LENGTH");
        public readonly static IMetaTag TAMAR_PROTECTION_FLAG = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10014u, VR.CS, "TAMAR_PROTECTION_FLAG");
        public readonly static IMetaTag TAMAR_STUDY_STORAGE_DATE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10015u, VR.DA, "TAMAR_STUDY_STORAGE_DATE");
        public readonly static IMetaTag TAMAR_REG_TRANSFORM = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10016u, VR.FL, "TAMAR_REG_TRANSFORM");
        /// <summary>
        /// The enhance entries resume at 0x07A10018 after 0x07A10017, which no entry takes. The
        /// sequence entry is followed by two VR.FL entries.
        /// </summary>
        public readonly static IMetaTag TAMAR_ENHANCE_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10018u, VR.SQ, "TAMAR_ENHANCE_SEQUENCE");
        public readonly static IMetaTag TAMAR_ENHANCE_WEIGHT_FACTOR = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10019u, VR.FL, "TAMAR_ENHANCE_WEIGHT_FACTOR");
        public readonly static IMetaTag TAMAR_LAND_MARK = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1001Au, VR.FL, "TAMAR_LAND_MARK");
        public readonly static IMetaTag TAMAR_CUTTING_PLANE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10020u, VR.FL, "TAMAR_CUTTING_PLANE");
        public readonly static IMetaTag TAMAR_DEFINITION_CURVE_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10021u, VR.SQ, "TAMAR_DEFINITION_CURVE_SEQUENCE");
        public readonly static IMetaTag TAMAR_DEFINITION_CURVE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10022u, VR.FL, "TAMAR_DEFINITION_CURVE");
        public readonly static IMetaTag TAMAR_CURVES_COLORS = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10023u, VR.US, "TAMAR_CURVES_COLORS");
        public readonly static IMetaTag TAMAR_CURVES_NAMES = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10024u, VR.LO, "TAMAR_CURVES_NAMES");
        public readonly static IMetaTag TAMAR_IMAGE_ONLINE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10025u, VR.CS, "TAMAR_IMAGE_ONLINE");
        /// <summary>
        /// This UID-named entry is given VR.CS, as are the database and archive UID entries later
        /// in this run. UID-named entries elsewhere, such as ELSCINT1_REPRESENTATIVE_IMAGE_UID, use
        /// VR.UI. Each tag's VR comes only from this argument, never from its name.
        /// </summary>
        public readonly static IMetaTag TAMAR_RAW_IMAGE_DB_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10026u, VR.CS, "TAMAR_RAW_IMAGE_DB_UID");
        public readonly static IMetaTag TAMAR_RESULT_OF_SEVERAL_SERIES = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10029u, VR.US, "TAMAR_RESULT_OF_SEVERAL_SERIES");
        public readonly static IMetaTag TAMAR_STUDY_STATUS = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1002Au, VR.CS, "TAMAR_STUDY_STATUS");
        public readonly static IMetaTag TAMAR_KEY_IMAGE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1002Bu, VR.CS, "TAMAR_KEY_IMAGE");
        public readonly static IMetaTag TAMAR_TISSUE_HOLLOW = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1002Du, VR.US, "TAMAR_TISSUE_HOLLOW");
        public readonly static IMetaTag TAMAR_VR_CINE_TYPE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1002Eu, VR.US, "TAMAR_VR_CINE_TYPE");
        public readonly static IMetaTag TAMAR_VR_CINE_FILENAMES = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A1002Fu, VR.LO, "TAMAR_VR_CINE_FILENAMES");
        public readonly static IMetaTag TAMAR_STUDY_ONLINE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10030u, VR.CS, "TAMAR_STUDY_ONLINE");
        /// <summary>
        /// The three database-UID entries at 0x07A10032, 0x07A10033 and 0x07A10034 all use VR.CS
        /// and follow 0x07A10030. No entry takes 0x07A10031.
        /// </summary>
        public readonly static IMetaTag TAMAR_PATIENT_DB_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10032u, VR.CS, "TAMAR_PATIENT_DB_UID");
        public readonly static IMetaTag TAMAR_STUDY_DB_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10033u, VR.CS, "TAMAR_STUDY_DB_UID");
        public readonly static IMetaTag TAMAR_SERIES_DB_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10034u, VR.CS, "TAMAR_SERIES_DB_UID");
        public readonly static IMetaTag TAMAR_FILE_SYSTEM = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10035u, VR.SH, "TAMAR_FILE_SYSTEM");
        public readonly static IMetaTag TAMAR_SOURCE_AE = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10036u, VR.CS, "TAMAR_SOURCE_AE");
        public readonly static IMetaTag TAMAR_SOURCE_ID = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10037u, VR.IS, "TAMAR_SOURCE_ID");
        public readonly static IMetaTag TAMAR_ARCHIVE_UID = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10038u, VR.CS, "TAMAR_ARCHIVE_UID");
        public readonly static IMetaTag TAMAR_SEND_ITEM_LIST = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A10039u, VR.SQ, "TAMAR_SEND_ITEM_LIST");
        /// <summary>
        /// This is the only entry with 0x07A3 in its upper half. Its VR.LO matches the
        /// software-version entry at 0x07A10010.
        /// </summary>
        public readonly static IMetaTag TAMAR_TAMAR_EXE_SOFTWARE_VERSION = new DicomDictionaryBase.DictionaryTag(Instance, 0x7A30001u, VR.LO, "TAMAR_TAMAR_EXE_SOFTWARE_VERSION");
        /// <summary>
        /// ELSCINT1_-prefixed entries resume here at 0x5001, far from their main run at 0x00E1. A
        /// name prefix does not decide where an entry falls in value order.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_CURVE_COMPUTATION = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010020u, VR.CS, "ELSCINT1_CURVE_COMPUTATION");
        public readonly static IMetaTag ELSCINT1_CURVE_TEXT_POSITION = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010030u, VR.FL, "ELSCINT1_CURVE_TEXT_POSITION");
        public readonly static IMetaTag ELSCINT1_PROFILE_THICKNESS = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010040u, VR.FL, "ELSCINT1_PROFILE_THICKNESS");
        /// <summary>
        /// Three VR.SL entries at 0x50010041, 0x50010050 and 0x50010051 hold the profile and
        /// histogram ranges. The VR.SS entry at 0x50010060 follows them.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_PROFILE_RANGE = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010041u, VR.SL, "ELSCINT1_PROFILE_RANGE");
        public readonly static IMetaTag ELSCINT1_HISTOGRAM_X_RANGE = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010050u, VR.SL, "ELSCINT1_HISTOGRAM_X_RANGE");
        public readonly static IMetaTag ELSCINT1_HISTOGRAM_Y_RANGE = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010051u, VR.SL, "ELSCINT1_HISTOGRAM_Y_RANGE");
        public readonly static IMetaTag ELSCINT1_ROI_ACCUMULATION_SIGN = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010060u, VR.SS, "ELSCINT1_ROI_ACCUMULATION_SIGN");
        /// <summary>
        /// The CAR, CAC and LNA entries occupy 0x50010070 to 0x50010084. The two LNA sequences,
        /// 0x50010080 and 0x50010084, enclose the nodule name, voxel and parameter entries in value
        /// order.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_CAR_ROIS_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010070u, VR.SQ, "ELSCINT1_CAR_ROIS_SEQUENCE");
        public readonly static IMetaTag ELSCINT1_CAR_ORGAN_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010071u, VR.SH, "ELSCINT1_CAR_ORGAN_NAME");
        public readonly static IMetaTag ELSCINT1_CAC_THRESHOLD = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010072u, VR.IS, "ELSCINT1_CAC_THRESHOLD");
        public readonly static IMetaTag ELSCINT1_LNA_NODULES_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010080u, VR.SQ, "ELSCINT1_LNA_NODULES_SEQUENCE");
        public readonly static IMetaTag ELSCINT1_LNA_NODULE_NAME = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010081u, VR.SH, "ELSCINT1_LNA_NODULE_NAME");
        public readonly static IMetaTag ELSCINT1_LNA_NODULES_VOXELS = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010082u, VR.US, "ELSCINT1_LNA_NODULES_VOXELS");
        public readonly static IMetaTag ELSCINT1_LNA_NODULES_PARAMETERS = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010083u, VR.FL, "ELSCINT1_LNA_NODULES_PARAMETERS");
        public readonly static IMetaTag ELSCINT1_LNA_LISTVOL_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x50010084u, VR.SQ, "ELSCINT1_LNA_LISTVOL_SEQUENCE");
        /// <summary>
        /// The four text-overlay entries have 0x6001 in the upper half, with lower parts 0x0010,
        /// 0x0030, 0x0060 and 0x0090 rather than consecutive numbers.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_TEXT_OVERLAY_FLAG = new DicomDictionaryBase.DictionaryTag(Instance, 0x60010010u, VR.CS, "ELSCINT1_TEXT_OVERLAY_FLAG");
        public readonly static IMetaTag ELSCINT1_TEXT_OVERLAY_POSITION = new DicomDictionaryBase.DictionaryTag(Instance, 0x60010030u, VR.FL, "ELSCINT1_TEXT_OVERLAY_POSITION");
        public readonly static IMetaTag ELSCINT1_TEXT_OVERLAY_MOVABLE_FLAG = new DicomDictionaryBase.DictionaryTag(Instance, 0x60010060u, VR.CS, "ELSCINT1_TEXT_OVERLAY_MOVABLE_FLAG");
        public readonly static IMetaTag ELSCINT1_TEXT_OVERLAY_STRING = new DicomDictionaryBase.DictionaryTag(Instance, 0x60010090u, VR.LO, "ELSCINT1_TEXT_OVERLAY_STRING");
        /// <summary>
        /// This is the only PET_-prefixed entry, and the only one whose lower 16 bits are 0x1000.
        /// All other lower parts in the table are 0x00FF or smaller.
        /// </summary>
        public readonly static IMetaTag PET_SUV_SCALE_FACTOR = new DicomDictionaryBase.DictionaryTag(Instance, 0x70531000u, VR.DS, "PET_SUV_SCALE_FACTOR");
        /// <summary>
        /// This VR.SQ entry at 0x70FF0010 is the sequence counterpart by name of
        /// ELSCINT1_MULTI_FORMAT_TYPE and ELSCINT1_MULTI_FORMAT_GRID in the 0x00E1 run.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_MULTI_FORMAT_SEQUENCE = new DicomDictionaryBase.DictionaryTag(Instance, 0x70FF0010u, VR.SQ, "ELSCINT1_MULTI_FORMAT_SEQUENCE");
        /// <summary>
        /// The value 0x7FDF00FF has 0x00FF as its lower part. It is the single entry with 0x7FDF in
        /// its upper half.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_DATA_ALIGNMENT_FIELD = new DicomDictionaryBase.DictionaryTag(Instance, 0x7FDF00FFu, VR.SH, "ELSCINT1_DATA_ALIGNMENT_FIELD");
        /// <summary>
        /// This is a single VR.OB entry with 0x7FE1 in its upper half, placed between the 0x7FDF
        /// and 0x7FE3 entries by value.
        /// </summary>
        public readonly static IMetaTag ELSCINT1_PIXEL_DATA_PADDING = new DicomDictionaryBase.DictionaryTag(Instance, 0x7FE10001u, VR.OB, "ELSCINT1_PIXEL_DATA_PADDING");
        /// <summary>
        /// The last two entries share the upper half 0x7FE3 and take lower parts 0x00FE and 0x00FF.
        /// The next line's 0x7FE300FFu is the largest value in the table, so a new entry kept in
        /// ascending order would go after it only if its value is larger still.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_SEGMENTS_DATA = new DicomDictionaryBase.DictionaryTag(Instance, 0x7FE300FEu, VR.OW, "ELSCINTCT_SEGMENTS_DATA");
        /// <summary>
        /// Like every other tag here, this entry is created during type initialization, after
        /// Instance. It is reachable only through this static field, typed as IMetaTag.
        /// </summary>
        public readonly static IMetaTag ELSCINTCT_RAW_DATA = new DicomDictionaryBase.DictionaryTag(Instance, 0x7FE300FFu, VR.OW, "ELSCINTCT_RAW_DATA");
        #endregion
    }
}

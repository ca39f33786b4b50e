/*
 * Maps numeric tags to DictionaryTag entries held in a Hashtable. Each DictionaryTag registers
 * itself with its dictionary when it is constructed.
 */
using DORLELIO.CT.WELRADOR.Definition;
using System.Collections;


namespace DORLELIO.CT.WELRADOR.Dicom
{
	public abstract class DicomDictionaryBase : IMetaDictionary
	{
		public abstract string ImplementorID 
		{
			get;
		}

		protected class DictionaryTag : IMetaTag
		{

			private IMetaDictionary dictionary;
			public IMetaDictionary Dictionary { get { return dictionary; } }

			private uint tag;
			public uint Tag { get { return tag; } }

			private string name;
			public string Name { get { return name; } }

			private VR vr;
			public int VR { get { return (int)vr; } }

			public DictionaryTag(DicomDictionaryBase dictionary, uint tag, VR vr, string name)
			{
				this.dictionary = dictionary;
				this.tag = tag;
				this.vr = vr;
				this.name = name;

				// Hashtable.Add throws on a repeated tag value, so each tag can be built only once
				// per dictionary.
				dictionary.RegisterTag(this);
			}
		}

		private Hashtable tags = new Hashtable();

		private void RegisterTag(DictionaryTag tag)
		{
			tags.Add(tag.Tag, tag);
		}


		public virtual IMetaTag GetTag(uint tag) 
		{	
			// Clears bits 8 to 15, so 0x00191234 is looked up as 0x00190034. A missing key yields
			// null.
			if (ImplementorID != null)        //GroupBase
				tag &= 0xFFFF00FF;
			return tags[tag] as IMetaTag;
		}
		
	}

}

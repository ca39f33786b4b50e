/*
 * Stores tagged values in a SortedList keyed by 32-bit tags, each value an MDItem holding a VR
 * number and an object, and offers typed Get and Set overloads over it. A tag with bit 16 set also
 * needs an implementor string. That string is kept in a reserve entry keyed (group << 16) | slot,
 * and the slot, 0x10 to 0xFE, is written into bits 8-15 of the tag. Callers pass an IMetaTag, and
 * ActualTag with FindImplementor maps it to the stored key. Set paths create a missing reserve
 * entry, Get paths only look, and an actual tag of 0 means absent. Combine, CombineCopy and
 * GetRange remap slots when moving entries, since one implementor may sit in different slots in
 * each instance.
 */
using System;
using System.Security.Permissions;
using System.Globalization;
using System.Collections;

namespace DORLELIO.CT.WELRADOR.Definition
{
    /// <summary>
    /// Summary description for MetaData.
    /// </summary>
    [Serializable]
    public class MetaData : IEnumerable
    {
        #region Data Structures

        /// <summary>
        /// Keys are boxed uint tags kept in ascending numeric order, and values are MDItem. Reserve
        /// entries for implementor strings sit beside ordinary entries, so enumeration and the
        /// range calls see both.
        /// </summary>
        public SortedList items;
        #endregion

        #region Constructors

        public MetaData()
        {
            items = new SortedList();
        }
        #endregion

        #region Methods
        public void Clear ()
        {
            items.Clear();
        }

        /// <summary>
        /// Maps through ActualTag without creating, so a tag whose implementor is not registered
        /// removes nothing; the reserve entry itself is left in place.
        /// </summary>
        public void Clear (IMetaTag tag)
        {
            uint itag = this.ActualTag (tag,false);

            if (itag==0) return;

            items.Remove(itag);
        }

        /// <summary>
        /// Skips the source's reserve entries and lets CopyImplementor find or create a slot here
        /// with the same string, because slot numbers differ between instances. Values are shared
        /// with the source, and an existing key here is overwritten.
        /// </summary>
        public void Combine(MetaData source)
        {
            foreach (DictionaryEntry de in source.items)
            {
                uint val = (uint)de.Key;
                if (!TagIsImplementor(val))
                {
                    UInt32 newKey = CopyImplementor (source, (uint)de.Key);
                    items[newKey] = de.Value;
                }
            }
        }

        /// <summary>
        /// Same remapping as Combine, but each value goes through MDItem.Clone, so stored arrays
        /// are new copies rather than shared with the source.
        /// </summary>
        public void CombineCopy (MetaData source)
        {
            MDItem m;

            foreach (DictionaryEntry de in source.items)
            {
                m = (MDItem)de.Value;
                uint key = (uint)de.Key;
                if (!TagIsImplementor(key))
                {
                        UInt32 newKey = CopyImplementor (source, key);
                        items[newKey] = m.Clone();
                }
            }
        }

        /// <summary>
        /// Checks for the MDItem entry, not its content, so an entry whose value is null still
        /// counts as present.
        /// </summary>
        public bool HasValue(IMetaTag tag)
        {
            uint itag = this.ActualTag (tag,false);
            if (itag==0) return false;
            if (items[itag]==null) return false;
            return true;
        }

        /// <summary>
        /// Strips the slot byte with 0xffff00ff before comparing with the dictionary tag, then for
        /// implementor-bound tags requires a slot whose string matches the dictionary's ID.
        /// Example: stored 0x00091010, with slot 0x10 holding that ID, matches dictTag 0x00090010;
        /// stored 0x00090010 has no slot byte and gives false.
        /// </summary>
        public bool CompareActualTag (uint tag, IMetaTag dictTag)
        {
            if ((tag & 0xffff00ff)!=dictTag.Tag) return false;
            
            if (TagNeedsImplementor (tag))
            {
                if (!TagHasImplementor (tag)) return false;

                string impl = ImplementorOf (tag);

                if (impl==null)
                    return dictTag.Dictionary.ImplementorID==null;
                else
                    return impl.Equals(dictTag.Dictionary.ImplementorID);
            }
            
            return true;
        }

        //--- TAGGING / BITWISE STUFF ---

        public uint ActualTag (IMetaTag tag, bool create)
        {
            // Plain tags pass through unchanged. Example: Tag 0x00090010 on an empty store with
            // create=true claims slot 0x10, stores the ID at key 0x00090010 and returns
            // 0x00091010; with create=false it returns 0.
            if (!TagNeedsImplementor(tag.Tag)) return tag.Tag;
            
            return MakeTag ( FindImplementor(tag.Dictionary.ImplementorID, tag.Tag, create), tag.Tag);
        }

        public string ImplementorOf (uint tag)
        {
            // Null for plain tags and for implementor-bound tags with no slot byte, such as the
            // reserve entries themselves.
            if (!TagNeedsImplementor (tag) || !TagHasImplementor (tag))
                return null;

            // get implementor
            uint group = tag >> 16;
            uint tagpos = tag & 0xffff;
            uint impl = tagpos >> 8;

            // The reserve key is the group in the high half and the slot in the low byte: for
            // 0x00091010 that is 0x00090010.
            MDItem item = items[(group << 16) | (impl & 0xff)] as MDItem;
            return Implementor (item);
        }

        /// <summary>
        /// Copies entries with keys in [start, end] into a new instance. Ordinary entries go
        /// through ret.CopyImplementor, which registers their implementor in ret, possibly at
        /// another slot, even when the reserve entry lies outside the range. Reserve entries in
        /// range keep their own key.
        /// </summary>
        public MetaData GetRange (uint start, uint end)
        {
            MetaData ret;
            int idx;

            // start equal to end is allowed and selects at most one key.
            if (end<start)
                throw new ArgumentException ("Invalid range specified", "start / end");

            ret = new MetaData();

            if (items.Count==0) return ret;
            // The full range takes a shallow clone of the list, keeping slots unchanged and
            // sharing the MDItem objects.
            if (start==0 && end==0xffffffff)
            {
                ret.items = (SortedList) items.Clone();
                return ret;
            }

            // Exits early when every key lies above end or every key lies below start.
            if ((uint)items.GetKey(0)>end) return ret;
            if ((uint)items.GetKey(items.Count-1)<start) return ret;

            // IndexOfKey gives -1 unless start is itself a key, so the scan starts from 0 and
            // walks forward. The check above guarantees some key >= start exists.
            idx = items.IndexOfKey (start);
            if (idx<0) idx=0;

            while ((uint)items.GetKey (idx)<start) idx++;

            for (; idx<items.Count; idx++)
            {
                uint tag = (uint) items.GetKey (idx);
                // Keys ascend, so the first key above end finishes the copy.
                if (tag>end) return ret;

                if (!TagIsImplementor (tag))
                {
                    UInt32 newKey = ret.CopyImplementor (this, tag);
                    ret.items[newKey] = items.GetByIndex (idx);
                }
                else ret.items[tag] = items.GetByIndex (idx);
            }

            return ret;
        }

        /// <summary>
        /// Removes every key in [start, end], reserve entries included, with the same bounds checks
        /// and start search as GetRange.
        /// </summary>
        public void ClearRange (uint start, uint end)
        {
            if (end<start)
                throw new ArgumentException ("Invalid range specified", "start / end");

            if (items.Count==0) return;
            if ((uint)items.GetKey(0)>end) return;
            if ((uint)items.GetKey(items.Count-1)<start) return;

            int idx = items.IndexOfKey (start);
            if (idx<0) idx=0;

            while ((uint)items.GetKey (idx)<start) idx++;

            while (idx<items.Count)
            {
                uint tag = (uint) items.GetKey (idx);
                if (tag>end) return;
                
                // RemoveAt shifts the following entries down, so idx already points at the next
                // key and is not advanced.
                items.RemoveAt (idx);
            }
        }

        /// <summary>
        /// Looks up the raw key with no implementor mapping. For an absent key the cast yields null
        /// and the .Item access throws NullReferenceException.
        /// </summary>
        public object GetUnsafe (uint tag)
        {
            return ((MDItem)items[tag]).Item;
        }
        
        /// <summary>
        /// Also writes under the raw key and creates no reserve entry. A one-element array is
        /// stored as its single element, so new int[] {5} becomes a boxed 5, which the array Get
        /// overloads wrap back into an array.
        /// </summary>
        public void SetUnsafe (uint tag, object val, int vr)
        {
            if (val as Array != null && ((Array)val).Length == 1)
                val = ((Array)val).GetValue (0);
            items[tag] = new MDItem (vr, val);
        }

        //
        // Get functions
        //
        public object Get (IMetaTag tag)
        {
            // A 0 from ActualTag means the implementor is not registered here, so no entry can
            // exist under the tag.
            uint itag = this.ActualTag (tag,false);
            if (itag==0 || !items.ContainsKey (itag)) return null;
            return ((MDItem)items[itag]).Item;
        }
        
        public void Set (IMetaTag tag, MetaData[] val)
        {
            SetArrayInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out MetaData[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            // The array Get overloads cast the stored array to the requested type, so an array of
            // another element type throws InvalidCastException. A stored scalar comes back wrapped
            // in a one-element array.
            if (obj is Array)
                val = (MetaData[])obj;
            else
                val = new MetaData[] {(MetaData)obj};

            return true;
        }

        public void Set (IMetaTag tag, System.DateTime val)
        {
            SetInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out System.DateTime val)
        {
            // Out parameters must be assigned, so each Get first sets a default, and that default
            // is what a false return leaves.
            val = DateTime.MinValue;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            // The scalar Get overloads take element 0 of a stored array and return false for an
            // empty one.
            if (obj is Array)
            {
                if (((Array)obj).Length==0) return false;
                val = ((System.DateTime[])obj)[0];
            }
            else
                val = (System.DateTime)obj;

            return true;
        }

        
        public void Set (IMetaTag tag, System.DateTime[] val)
        {
            SetArrayInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag,out System.DateTime[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            if (obj is Array)
                val = (System.DateTime [])obj;
            else
                val = new System.DateTime[] {(System.DateTime)obj};

            return true;
        }
        
        public void Set (IMetaTag tag, string val)
        {
            SetInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out string val)
        {
            val = string.Empty;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            // Array values are joined with backslashes. For {"A","B"} the loop builds "\A\B", and
            // Substring(1) drops the leading separator to give "A\B". An empty array leaves val
            // empty and still returns true.
            if (obj is Array)
            {
                foreach (object o in (obj as Array))
                {
                    val = val + "\\" + o.ToString();
                }
                if (val.Length > 0)
                    val = val.Substring (1, val.Length-1);
            }
            else
                val = obj.ToString();

            return true;
        }

        public void Set (IMetaTag tag, string[] val)
        {
            SetArrayInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out string[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            if (obj is Array)
                val = (string[])obj;
            else
                val = new string[] {(string)obj};

            return true;
        }
        
        public void Set (IMetaTag tag, int val)
        {
            SetInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out int val)
        {
            val = 0;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            if (obj is Array)
            {
                if (((Array)obj).Length==0) return false;
                val = ((int[])obj)[0];
            }
            else
                val = (int)obj;

            return true;
        }
        
        public void Set (IMetaTag tag, int[] val)
        {
            SetArrayInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out int[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            if (obj is Array)
                val = (int[])obj;
            else
                val = new int[] {(int)obj};

            return true;
        }
        
        public void Set (IMetaTag tag, uint val)
        {
            SetInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out uint val)
        {
            val = 0;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            if (obj is Array)
            {
                if (((Array)obj).Length==0) return false;
                val = ((uint[])obj)[0];
            }
            else
                val = (uint)obj;

            return true;
        }
        
        public void Set (IMetaTag tag, uint[] val)
        {
            SetArrayInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out uint[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            if (obj is Array)
                val = (uint[])obj;
            else
                val = new uint[] {(uint)obj};

            return true;
        }
        
        public void Set (IMetaTag tag, double val)
        {
            SetInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out double val)
        {
            val = 0.0;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            if (obj is Array)
            {
                if (((Array)obj).Length==0) return false;
                // Stored numbers convert as they are and decimal strings parse with en-US culture,
                // so both read the same whatever the machine locale is.
                val = Convert.ToDouble ((obj as Array).GetValue(0), CultureInfo.CreateSpecificCulture("en-US"));
            }
            else
                val = Convert.ToDouble (obj, CultureInfo.CreateSpecificCulture("en-US"));

            return true;
        }
        
        public void Set (IMetaTag tag, double[] val)
        {
            SetArrayInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out double[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            // Each element is converted on its own, so stored int, uint or numeric string arrays
            // also read as double[]. For example, {"1.5", "2"} gives {1.5, 2.0}.
            if (obj is Array)
            {
                val = new double[(obj as Array).Length];
                for (int i=0; i<(obj as Array).Length; i++)
                    val[i] = Convert.ToDouble ((obj as Array).GetValue(i), CultureInfo.CreateSpecificCulture("en-US"));
            }
            else
            {
                val = new double[1];
                val[0] = Convert.ToDouble (obj, CultureInfo.CreateSpecificCulture("en-US"));
            }

            return true;
        }
        
        public void Set (IMetaTag tag, byte[] val)
        {
            SetInternal (tag, val);
        }
        
        public bool Get (IMetaTag tag, out byte[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;
            
            // Only a stored byte[] reads back here; other stored types throw InvalidCastException.
            val = (byte[])obj;

            return true;
        }

        /// <summary>
        /// Reads the stored bytes as consecutive 4-byte floats in the machine's byte order, the
        /// layout SetOther writes. Bytes past a multiple of four are ignored, so 10 bytes give 2
        /// floats.
        /// </summary>
        public bool GetOther (IMetaTag tag, out float[] val)
        {
            val = null;
            int idx = this.IndexOfItem (tag);
            if (idx<0) return false;

            object obj = ((MDItem)items.GetByIndex(idx)).Item;
            if (obj==null) return false;

            byte[] buf = (byte[])obj;
            int count = buf.Length/4;
            val = new float[count];

            for (int i=0; i<count; i++)
                val[i] = System.BitConverter.ToSingle (buf, i*4);

            return true;
        }

        /// <summary>
        /// Copies the raw memory of val, pinned by fixed during the copy, into 4 bytes per float.
        /// It stores the result through SetInternal, so the implementor is registered and the entry
        /// gets tag.VR.
        /// </summary>
        unsafe public void SetOther (IMetaTag tag, float[] val)
        {
            int siz = val.Length*4;
            byte[] buf = new byte[siz];

            fixed (float *p = val)
                System.Runtime.InteropServices.Marshal.Copy ((IntPtr)p, buf, 0, siz);

            this.SetInternal (tag, buf);
        }

        //
        //
        // GetEnumerator function required by IEnumerable
        //
        //
        public IEnumerator GetEnumerator()
        {
            // Yields DictionaryEntry pairs in ascending key order, with uint keys and MDItem
            // values, reserve entries included.
            return items.GetEnumerator();
        }
        #endregion

        #region Bitstuff/internal

        /// <summary>
        /// Reserve entry test: bit 16 set and slot byte zero. For example, 0x00090010 is a reserve
        /// entry and 0x00091010 is not.
        /// </summary>
        private bool TagIsImplementor (uint tag)
        {
            return ((tag & 0x00010000)!=0 && (tag & 0xff00)==0);
        }

        /// <summary>
        /// Bit 16 is the low bit of the group, so odd groups such as 0x0009 need an implementor.
        /// </summary>
        private bool TagNeedsImplementor (uint tag)
        {
            return ((tag & 0x00010000)!=0);
        }

        /// <summary>
        /// Any non-zero value in bits 8-15 counts as a slot, whatever the group.
        /// </summary>
        private bool TagHasImplementor (uint tag)
        {
            return ((tag & 0xff00)!=0);
        }

        /// <summary>
        /// A zero slot yields tag 0, which callers read as not found. Otherwise the slot replaces
        /// bits 8-15: slot 0x10 with tag 0x00090010 gives 0x00091010.
        /// </summary>
        private uint MakeTag (uint impl, uint tag)
        {
            if (impl==0) return 0;
            else return (tag & 0xffff00ff) | (impl<<8);
        }

        /// <summary>
        /// Returns the slot for implementor in this tag's group. It first accepts the slot already
        /// in the tag if that reserve entry holds the same string. Otherwise it scans slots 0x10 to
        /// 0xFE, stopping at a match and noting the first empty slot.
        /// </summary>
        private uint FindImplementor (string implementor, uint tag, bool create)
        {
            uint group = tag >> 16;
            uint tagpos = tag & 0xffff;
            uint impl = tagpos >> 8;

            MDItem item;
            string tmp;

            if (impl != 0)
            {
                item = items[(group << 16) | (impl & 0xff)] as MDItem;
                if (item != null)
                {
                    tmp = Implementor (item);
                    if (tmp != null && tmp.Equals (implementor)) return impl;
                }
            }
            
            uint firstFree = 0;
            for (impl=0x10; impl<0xff; impl++)
            {
                item = items[(group << 16) | (impl & 0xff)] as MDItem;
                if (item != null)
                {
                    tmp = Implementor (item);
                    // A reserve entry with no readable string is skipped but not counted as free,
                    // so it is never overwritten.
                    if (tmp == null) continue;
                    if (tmp.Equals (implementor)) break;
                }
                else if (firstFree == 0) firstFree = impl;
            }

            // When all 239 slots hold other strings it throws, even when create is false.
            if (impl == 0xff && firstFree == 0)
                throw new ApplicationException ("Unable to find place for implementor ID");

            // impl reaches 0xff only if no slot matched. Without create that returns 0; with
            // create the first free slot gets a new reserve entry with VR -1 holding the string.
            if (impl == 0xff)
            {
                if (!create) return 0;
                impl = firstFree;
                items[(group << 16) | (impl & 0xff)] = new MDItem (-1, implementor);
            }

            return impl;
        }

        /// <summary>
        /// Turns a key from source into the matching key here. For implementor-bound tags it reads
        /// the string from source's reserve entry and finds or creates a slot for it here. Tags
        /// with no registered implementor in source keep their key.
        /// </summary>
        private uint CopyImplementor (MetaData source, uint tag)
        {
            if (TagNeedsImplementor(tag))
            {
                string impl = source.ImplementorOf (tag);
                if (impl==null) return tag;
                return MakeTag (FindImplementor (impl, tag, true), tag);
            }
            return tag;
        }

        private void SetInternal (IMetaTag tag, Object val)
        {
            // create=true makes every typed Set register the implementor before storing, and the
            // entry's VR comes from the tag.
            UInt32 vTag = ActualTag(tag,true);
            items[vTag] = new MDItem (tag.VR, val);
        }

        /// <summary>
        /// Arrays are stored as given, without the single-element unwrapping that SetUnsafe
        /// applies.
        /// </summary>
        private void SetArrayInternal (IMetaTag tag, Object val)
        {
            SetInternal (tag, val);
        }

        /// <summary>
        /// Returns -1 both when the implementor is unregistered and when the key is absent, and the
        /// Get overloads turn either case into false.
        /// </summary>
        private int IndexOfItem (IMetaTag tag)
        {
            uint itag = this.ActualTag (tag,false);
            if (itag==0) return -1;
            return items.IndexOfKey (itag);
        }

        /// <summary>
        /// Reads a reserve entry's string: a plain string, or element 0 when stored as a string
        /// array. Any other value gives null.
        /// </summary>
        private string Implementor (MDItem item)
        {
            // handle NULL items first
            if (item == null) return null;
            if (item.Item == null) return null;

            if (item.Item is string)
                return item.Item as string;

            if (item.Item is Array)
                return ((string[]) item.Item)[0];

            return null;
        }

        #endregion

        #region Nested Types
        /// <summary>
        /// Summary description for MDItem.
        /// </summary>
        [Serializable]
        public class MDItem : ICloneable
        {
            public MDItem (int vr, object item)
            {
                this.vr = vr;
                this.item = item;
            }

            #region Data Structures
            /// <summary>
            /// Callers pass tag.VR for typed sets and -1 for reserve entries. Both fields are set
            /// only in the constructor, except that Clone replaces item.
            /// </summary>
            private int vr;
            private object item;
            #endregion
                    
            #region Accessors
            public int VR
            {
                get
                {
                    return vr;
                }
            }

            public object Item
            {
                get
                {
                    return item;
                }
            }
            #endregion

            #region ICloneable Members

            /// <summary>
            /// MemberwiseClone copies vr, then item is replaced by a copy where possible, so the
            /// clone does not share arrays with the original.
            /// </summary>
            public object Clone()
            {
                MDItem ret = (MDItem) this.MemberwiseClone();
                
                if (this.Item is Array)
                {
                    // clone array if we can
                    Array tmp = (Array) ((ICloneable)this.Item).Clone();
                    // Element 0 alone decides whether elements are cloned. String elements clone
                    // to themselves, and MetaData elements stay shared because MetaData does not
                    // implement ICloneable.
                    if (tmp.Length > 0 && tmp.GetValue(0) is ICloneable)
                    {
                        // clone elements
                        for (int i = 0; i<tmp.Length; i++)
                            tmp.SetValue (((ICloneable)tmp.GetValue(i)).Clone(), i);
                    }
                    ret.item = tmp;
                }
                else if (this.Item is ICloneable)
                    // clone it if we can
                    ret.item = ((ICloneable)this.Item).Clone();

                return ret;
            }

            #endregion
        }
        #endregion
    }
}

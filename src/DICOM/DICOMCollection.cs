/*
 * Keeps an ordered, index-addressable list of DICOMObject items by wrapping the untyped list that
 * CollectionBase supplies.
 */
using System;
using System.Collections.Generic;

namespace DORLELIO.CT.WELRADOR.DICOM
{
    public class DICOMCollection:System.Collections.CollectionBase
    {
        public DICOMObject Add(DICOMObject value)
        {
            this.List.Add(value);
            return value;
        }
        /// <summary>
        /// Adds items one at a time in array order, so if one Add throws, the earlier items stay in
        /// the collection.
        /// </summary>
        public void AddRange(DICOMObject[] values)
        {
            foreach (DICOMObject li in values)
            {
                this.Add(li);
            }
        }

        public void Remove(DICOMObject value)
        {
            this.List.Remove(value);
        }

        /// <summary>
        /// Entries at index and beyond shift up by one position.
        /// </summary>
        public void Insert(int index, DICOMObject value)
        {
            this.List.Insert(index, value);
        }
        public bool Contains(DICOMObject value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// The as cast yields null for any entry that is not a DICOMObject, rather than throwing.
        /// </summary>
        public DICOMObject this[int index]
        {
            get
            {
                return (List[index] as DICOMObject);
            }
        }
        public int IndexOf(DICOMObject value)
        {
            return List.IndexOf(value);
        }
    }
}

/*
 * A typed list of SeriesLevelStructure items built on CollectionBase, where each member forwards
 * to the inherited List so that add, insert, remove, search and read by index all act on one
 * shared store.
 */
using System;

namespace DORLELIO.CT.WELRADOR.Definition
{
    public class SeriesLevelStructureCollection : System.Collections.CollectionBase
    {

        public SeriesLevelStructure Add(SeriesLevelStructure value)
        {
            List.Add(value);
            // Returns the same instance it was given, so a caller can add and keep using the item
            // in one expression.
            return value;
        }

        public void AddRange(SeriesLevelStructure[] values)
        {
            // Items are appended one by one in array order; a null array throws when enumerated.
            foreach (SeriesLevelStructure item in values)
            {
                Add(item);
            }
        }

        public void Remove(SeriesLevelStructure value)
        {
            List.Remove(value);
        }

        public void Insert(int index, SeriesLevelStructure value)
        {
            List.Insert(index, value);
        }


        public bool Contains(SeriesLevelStructure value)
        {
            return List.Contains(value);
        }

        public SeriesLevelStructure this[int index]
        {
            // The as cast yields null rather than throwing if a stored element is not a
            // SeriesLevelStructure.
            get { return List[index] as SeriesLevelStructure; }
        }

        public int IndexOf(SeriesLevelStructure value)
        {
            return List.IndexOf(value);
        }
    }
}

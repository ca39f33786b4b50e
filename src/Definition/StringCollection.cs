/*
 * Typed list of strings built on CollectionBase, whose inner List does all storage, search and
 * removal.
 */
using System;
using System.Collections;

namespace DORLELIO.CT.WELRADOR.Definition
{
	/// <summary>
	/// Summary description for StringCollection.
	/// </summary>
	public class StringCollection: CollectionBase
	{
		/// <summary>
		/// Returns the added string itself rather than its index.
		/// </summary>
		public string Add (string value)
		{
			this.List.Add(value);
			return value;
		}

		public void AddRange (string [] values)
		{
			foreach (string value in values)
				this.Add (value);
		}

		public void Remove(string value)
		{
			this.List.Remove(value);
		}

		public void Insert(int index, string value)
		{
			this.List.Insert(index, value);
		}

		public bool Contains(string value)
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Read-only indexer; an index out of range throws from the inner list.
		/// </summary>
		public string this[int index]
		{
			get { return (this.List[index] as string); }
		}

		public int IndexOf(string value)
		{
			return this.List.IndexOf(value);
		}
    }
}

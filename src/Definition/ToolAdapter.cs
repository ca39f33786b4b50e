/*
 * Pairs a title, "Unknown" unless given, with an ArrayList of items that callers fill through the
 * Items getter.
 */
using System.Collections;

namespace DORLELIO.CT.WELRADOR.Definition
{
	/// <summary>
	/// Summary description for ToolAdapter.
	/// </summary>
	public class ToolAdapter
	{
		private string _title = "Unknown";
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

		private ArrayList _items = new ArrayList();
        public ArrayList Items
        {
            get { return _items; }
        }

		public ToolAdapter()
		{}

		public ToolAdapter( string title )
		{
			this._title = title;
		}

		public ToolAdapter( string title, ArrayList items )
		{
			this._title = title;
			// Keeps the caller's list itself rather than a copy, so later changes to it show
			// through Items.
			this._items = items;
		}

	}
}

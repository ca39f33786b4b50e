using System.Collections.Specialized;

namespace DORLELIO.CT.WELRADOR.IO
{
	/// <summary>
	/// The attributes of an ICS header, by name.
	/// </summary>
	public class ICSAttributeCollection : NameValueCollection
	{
	}
}

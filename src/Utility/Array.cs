namespace DORLELIO.CT.WELRADOR.Utility
{
	/// <summary>
	/// Array helpers. An array is given back new on every change; a null array counts as empty.
	/// </summary>
	public static class Array
	{
		public static T[] AppendToArray<T>(T[] array, T value)
		{
			return Insert(array, array == null ? 0 : array.Length, value);
		}

		/// <summary>
		/// Gives null when nothing is left, so callers loop while the array is not null.
		/// </summary>
		public static T[] RemoveFromArray<T>(T[] array, int index)
		{
			if (array == null || array.Length <= 1)
				return null;
			T[] ret = new T[array.Length - 1];
			System.Array.Copy(array, 0, ret, 0, index);
			System.Array.Copy(array, index + 1, ret, index, array.Length - index - 1);
			return ret;
		}

		public static T[] Insert<T>(T[] array, int index, T value)
		{
			int length = array == null ? 0 : array.Length;
			T[] ret = new T[length + 1];
			if (array != null)
			{
				System.Array.Copy(array, 0, ret, 0, index);
				System.Array.Copy(array, index, ret, index + 1, length - index);
			}
			ret[index] = value;
			return ret;
		}

		/// <summary>
		/// The indices that sort values ascending; equal values keep their order.
		/// </summary>
		public static int[] GetSortIndex(int[] values)
		{
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(Indgen(values.Length), i => values[i]));
		}

		/// <summary>
		/// The items taken in the order of index.
		/// </summary>
		public static string[] Sort(string[] items, int[] index)
		{
			string[] ret = new string[index.Length];
			for (int i = 0; i < index.Length; i++)
				ret[i] = items[index[i]];
			return ret;
		}

		/// <summary>
		/// 0, 1, ..., n-1.
		/// </summary>
		public static int[] Indgen(int n)
		{
			int[] ret = new int[n];
			for (int i = 0; i < n; i++)
				ret[i] = i;
			return ret;
		}

		public static int Total(int[] values)
		{
			int total = 0;
			foreach (int v in values)
				total += v;
			return total;
		}
	}

	public static class Math
	{
		/// <summary>
		/// Euclidean distance between (x1, y1) and (x2, y2).
		/// </summary>
		public static double Distance(double x1, double y1, double x2, double y2)
		{
			return System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
		}

		public static double DegreeToRadian(double degree)
		{
			return degree * System.Math.PI / 180.0;
		}
	}
}

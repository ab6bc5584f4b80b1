using System;
using System.Collections.Generic;

namespace Extension
{
	/// <summary>
	/// Lets any IEnumerable use ForEach, in enumeration order.
	/// </summary>
	public static class Extensions
	{
		// Calls _action on each element of _source.
		public static void ForEach<T>(this IEnumerable<T> _source, Action<T> _action)
		{
			foreach (T _element in _source)
				_action(_element);
		}
	}
}

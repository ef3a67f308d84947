using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace LorvoRia.Utilities
{
	/// <summary>
	/// Provides Utility methods for general working with Collections.
	/// </summary>
	public static class CollectionUtils
	{
		/// <summary>
		/// Performs a conditional filter on a collection.
		/// </summary>
		/// <typeparam name="E">Type of items being filtered.</typeparam>
		/// <param name="collection">Collection to filter.</param>
		/// <param name="keep">Condition under which to keep (true) or remove (false).</param>
		public static void Filter<E>(ICollection<E> collection, Predicate<E> keep)
		{
			List<E> toDelete = new List<E>();
			foreach (E item in collection)
			{
				if (!keep(item)) toDelete.Add(item);
			}
			foreach (E item in toDelete)
			{
				collection.Remove(item);
			}
		}

		/// <summary>
		/// Returns only those items from a collection that are kept by the filter.
		/// </summary>
		/// <typeparam name="E">Type of items being filtered.</typeparam>
		/// <param name="collection">Collection from which to create filtered list.</param>
		/// <param name="keep">Condition under which to keep (true) or remove (false).</param>
		/// <returns>List of filtered items.</returns>
		public static List<E> Filter<E>(IEnumerable collection, Predicate<E> keep)
		{
			List<E> filteredItems = new List<E>();
			foreach (E item in collection)
			{
				if (keep(item)) filteredItems.Add(item);
			}
			return filteredItems;
		}

		/// <summary>
		/// Returns only those items from a collection that are kept by the filter.
		/// </summary>
		/// <typeparam name="E">Type of items being filtered.</typeparam>
		/// <param name="collection">Collection from which to create filtered list.</param>
		/// <param name="keep">Condition under which to keep (true) or remove (false).</param>
		/// <returns>List of filtered items.</returns>
		public static List<E> Filter<E>(IEnumerable<E> collection, Predicate<E> keep)
		{
			return Filter<E>((IEnumerable)collection, keep);
		}

		/// <summary>
		/// Returns a string of items concatenated (separated by commas) from the collection provided.
		/// </summary>
		/// <typeparam name="ItemType">Type describing the items in the collection.</typeparam>
		/// <param name="collection">Collection to convert to a comma separated string.</param>
		/// <returns>A comma separated string of items from the collection provided.</returns>
		public static string ToCommaSeparatedString<ItemType>(ICollection<ItemType> collection)
		{
			if (collection.Count == 0) return string.Empty;
			StringBuilder sb = new StringBuilder(collection.Count * 2);
			foreach (ItemType item in collection)
			{
				sb.Append(item.ToString());
				sb.Append(',');
			}
			return sb.Remove(sb.Length - 1, 1).ToString();
		}

		/// <summary>
		/// Converts an array of one type to an array of another type.
		/// </summary>
		/// <typeparam name="T">Type of items in the original array.</typeparam>
		/// <typeparam name="E">Type of items in the converted array.</typeparam>
		/// <param name="array">Array of items1.</param>
		/// <param name="converter">Converter to convert items1 to items2.</param>
		/// <returns>An array of items2.</returns>
		public static ICollection<E> ArrayToCollection<T, E>(T[] array, Converter<T, E> converter)
		{
			List<E> list = new List<E>();
			foreach (T item in array)
			{
				list.Add(converter(item));
			}
			return list;
		}

		/// <summary>
		/// Converts a collection of one type to an array of another type.
		/// </summary>
		/// <typeparam name="T">Type of items in the original collection.</typeparam>
		/// <typeparam name="E">Type of items in the converted array.</typeparam>
		/// <param name="collection">Collection of items1.</param>
		/// <param name="converter">Converter to convert items1 to items2.</param>
		/// <returns>An array of items2.</returns>
		public static E[] CollectionToArray<T, E>(ICollection<T> collection, Converter<T, E> converter)
		{
			E[] array = new E[collection.Count];
			int i = 0;
			foreach (T item in collection)
			{
				array[i] = converter(item);
				i++;
			}
			return array;
		}

		/// <summary>
		/// Converts a string collection to an array of another type.
		/// </summary>
		/// <typeparam name="E">Type of items in the converted array.</typeparam>
		/// <param name="stringCollection">Collection of items1.</param>
		/// <param name="converter">Converter to convert items1 to items2.</param>
		/// <returns>An array of items2.</returns>
		public static E[] CollectionToArray<E>(StringCollection stringCollection, Converter<string, E> converter)
		{
			E[] array = new E[stringCollection.Count];
			int i = 0;
			foreach (string item in stringCollection)
			{
				array[i] = converter(item);
				i++;
			}
			return array;
		}

		/// <summary>
		/// Converts a collection to a generic array.
		/// </summary>
		/// <typeparam name="E">Type of objects within the collection.</typeparam>
		/// <param name="collection">Collection to convert.</param>
		/// <returns>Array of objects within the collection.</returns>
		public static E[] CollectionToArray<E>(ICollection<E> collection)
		{
			E[] array = new E[collection.Count];
			int i = 0;
			foreach (E item in collection)
			{
				array[i] = item;
				i++;
			}
			return array;
		}

		/// <summary>
		/// Converts a string collection to an array.
		/// </summary>
		/// <param name="stringCollection">String collection to convert.</param>
		/// <returns>Array of objects within the collection.</returns>
		public static string[] CollectionToArray(StringCollection stringCollection)
		{
			string[] array = new string[stringCollection.Count];
			int i = 0;
			foreach (string item in stringCollection)
			{
				array[i] = item;
				i++;
			}
			return array;
		}

		/// <summary>
		/// Converts an enumerable to an array.
		/// </summary>
		/// <typeparam name="E">Type of objects in the collection.</typeparam>
		/// <param name="enumerable">Enumerable to convert.</param>
		/// <returns>An array of objects contained within the enumerable.</returns>
		public static E[] CollectionToArray<E>(IEnumerable<E> enumerable)
		{
			int count = 0;
			foreach (E item in enumerable) count++;

			E[] array = new E[count];
			int i = 0;
			foreach (E item in enumerable)
			{
				array[i] = item;
				i++;
			}
			return array;
		}

		/// <summary>
		/// Indicates whether any elements of a List&lt;T&gt; match the conditions defined by the specified predicate.
		/// </summary>
		/// <typeparam name="T">Type of items held within the collection.</typeparam>
		/// <param name="collection">Collection to search.</param>
		/// <param name="match">Condition to search for.</param>
		/// <returns>true if any elements in the collection match the condition; otherwise, false.</returns>
		/// <remarks>This was done because Generics has removed the generic version of Exists from several collection types, some of which this library has a usage for.</remarks>
		public static bool Exists<T>(ICollection<T> collection, Predicate<T> match)
		{
			foreach (T item in collection)
			{
				if (match(item)) return true;
			}
			return false;
		}

		/// <summary>
		/// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire collection.
		/// </summary>
		/// <typeparam name="T">Type of items held within the collection.</typeparam>
		/// <param name="collection">Collection to search.</param>
		/// <param name="match">Condition to search for.</param>
		/// <returns>The first element that matches the conditions defined by the specified predicate, if found; otherwise, the default value for type T.</returns>
		/// <remarks>This was done because Generics has removed the generic version of Exists from several collection types, some of which this library has a usage for.</remarks>
		public static T Find<T>(ICollection<T> collection, Predicate<T> match)
		{
			foreach (T item in collection)
			{
				if (match(item)) return item;
			}
			return default(T);
		}
	}
}

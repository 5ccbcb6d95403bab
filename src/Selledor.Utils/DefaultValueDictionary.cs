using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selledor.Utils {
	/// <summary>
	/// This class provides a dictionary with a way to specify a 
	/// default value. That default value could be the same for every key, or 
	/// could be specified by calling a method with a key so the return value is 
	/// calculated for that specific key. This could be useful, for example, when 
	/// you want to return the first number not present in the key list, which 
	/// would provide the behaviour of vectors. This generic version stores the 
	/// keys in a hashtable and thus has the complexity the hashtable has.
	/// </summary>
	public class DefaultValueDictionary<K, V> : IDictionary<K, V> {
		/// <summary>
		/// Create an instance of a dictionary where accessing a nonexistant key would 
		/// return the default value.
		/// </summary>
		/// <param name="defaultValue">The value to return for nonexistent keys 
		/// when indexed.</param>
		public DefaultValueDictionary(V defaultValue) {
			dictionary = new Dictionary<K, V>();
			// Assigning through the property rather than the field also installs the method that
			// returns this value.
			DefaultValue = defaultValue;
		}

		/// <summary>
		/// Create an instance of a dictionary where accessing a nonexistant key would 
		/// return the result of applying the method given to get the default value.
		/// </summary>
		/// <param name="defaultValueMethod">The method to use to get the object when 
		/// indexed for a nonexistant key.</param>
		public DefaultValueDictionary(Converter<K, V> defaultValueMethod) {
			dictionary = new Dictionary<K, V>();
			// DefaultValue stays at default(V) here, so its getter does not describe what missing
			// keys return. A null method makes the indexer throw NullReferenceException on the
			// first missing key.
			DefaultValueMethod = defaultValueMethod;
		}

		/// <summary>
		/// The default value to return when calling non existent keys in the 
		/// dictionary.
		/// </summary>
		public V DefaultValue {
			get {
				return defaultValue;
			}
			set {
				defaultValue = value;
				// The delegate reads the field when it is called, not the value at assignment.
				// Setting DefaultValueMethod afterwards replaces it, while DefaultValue keeps
				// reporting the old value.
				DefaultValueMethod =  delegate(K key) {
					return defaultValue;
				};
			}
		}
		/// <summary>
		/// The method to use to retrieve the values for non existent keys when 
		/// indexing in the dictionary. Should return a value of type V.
		/// </summary>
		public Converter<K, V> DefaultValueMethod {
			get {
				return defaultValueMethod;
			}
			set {
				// The defaultValue field is left untouched here.
				defaultValueMethod = value;
			}
		}

		/// <summary>
		/// Adds the specified key and value to the dictionary.
		/// </summary>
		/// <param name="key">The key of the element to add.</param>
		/// <param name="value">The value of the element to add.</param>
		public void Add(K key, V value) {
			// Add throws ArgumentException on a duplicate key. The indexer setter overwrites
			// instead.
			dictionary.Add(key, value);
		}

		/// <summary>
		/// Determines whether the System.Collections.Generic.IDictionary`2 contains 
		/// an element with the specified key. This method doesn't consider the default 
		/// value.
		/// </summary>
		/// <param name="key">The key to locate in the System.Collections.Generic.IDictionary`2</param>
		/// <returns>true if the System.Collections.Generic.IDictionary`2 contains an element 
		/// with the key; otherwise, false.</returns>
		/// <exception cref="System.ArgumentNullException">key is null.</exception>
		/// <exception cref="System.NotSupportedException">The 
		/// System.Collections.Generic.IDictionary`2 is read-only.</exception>
		public bool ContainsKey(K key) {
			// This is the only way to tell a stored key from one answered by the default, because
			// the indexer and TryGetValue never report a miss.
			return dictionary.ContainsKey(key);
		}

		/// <summary>
		/// Gets an System.Collections.Generic.ICollection`1 containing the keys of 
		/// the System.Collections.Generic.IDictionary`2.
		/// </summary>
		/// <returns>An System.Collections.Generic.ICollection`1 containing the keys 
		/// of the object that implements System.Collections.Generic.IDictionary`2.</returns>
		public ICollection<K> Keys {
			get {
				return dictionary.Keys;
			}
		}

		/// <summary>
		/// Removes the element with the specified key from the System.Collections.Generic.IDictionary`2.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		/// <exception cref="System.ArgumentNullException">key is null.</exception>
		/// <exception cref="System.NotSupportedException">The 
		/// System.Collections.Generic.IDictionary`2 is read-only.</exception>
		public bool Remove(K key) {
			return dictionary.Remove(key);
		}

		/// <summary>
		/// Return the value associated with a specific key. If the key is not found, it does not return 
		/// false, but value will take the same result if the same key were to be indexed.
		/// </summary>
		public bool TryGetValue(K key, out V value) {
			// This always returns true, so callers using the usual TryGetValue pattern never see a
			// missing key. The computed value is not stored.
			value = this[key];
			return true;
		}

		/// <summary>
		/// Gets an System.Collections.Generic.ICollection`1 containing the values 
		/// in the System.Collections.Generic.IDictionary`2.
		/// </summary>
		/// <returns>An System.Collections.Generic.ICollection`1 containing the values 
		/// in the object that implements System.Collections.Generic.IDictionary`2.</returns>
		public ICollection<V> Values {
			get {
				return dictionary.Values;
			}
		}

		/// <summary>
		/// Gets or sets the element with the specified key. If the key does not exists, this calls 
		/// upon the default value method.
		/// </summary>
		/// <returns>The element with the specified key if it exists.</returns>
		/// <exception cref="System.ArgumentNullException">key is null.</exception>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">The property 
		/// is retrieved and key does not exist in the collection. No longer thrown, it invokes 
		/// the default value method.</exception>
		public V this[K key] {
			get {
				V value;
				if(! dictionary.TryGetValue(key, out value)) {
					// The default is computed on every read and never stored, so Count, Keys and
					// ContainsKey stay unchanged. With DefaultValue 0, reading d["x"] returns 0
					// with Count still 0. After d["x"] += 1, the value 1 is stored.
					value = defaultValueMethod(key);
				}
				return value;
			}
			set {
				dictionary[key] = value;
			}
		}

		/// <summary>
		/// Adds an item to the System.Collections.Generic.ICollection`1.
		/// </summary>
		/// <param name="item">The object to add to the System.Collections.Generic.ICollection`1.</param>
		/// <exception cref="System.NotSupportedException">The System.Collections.Generic.ICollection`1 
		/// is read-only.</exception>
		public void Add(KeyValuePair<K, V> item) {
			dictionary.Add(item.Key, item.Value);
		}

		/// <summary>
		/// Removes all items from the System.Collections.Generic.ICollection`1.
		/// </summary>
		/// <exception cref="System.NotSupportedException">The System.Collections.Generic.ICollection`1 
		/// is read-only.</exception>
		public void Clear() {
			dictionary.Clear();
		}

		/// <summary>
		/// Determines whether the System.Collections.Generic.ICollection`1 contains 
		/// a specific value.
		/// </summary>
		/// <param name="item">The object to locate in the System.Collections.Generic.ICollection`1.</param>
		/// <returns>true if item is found in the System.Collections.Generic.ICollection`1; 
		/// otherwise, false.</returns>
		public bool Contains(KeyValuePair<K, V> item) {
			// Dictionary implements the pair members of ICollection explicitly, so the cast is
			// needed. Only stored entries match; a missing key paired with its default value gives
			// false.
			return ((ICollection<KeyValuePair<K, V>>)dictionary).Contains(item);
		}

		/// <summary>
		/// Copies the elements of the System.Collections.Generic.ICollection`1 to 
		/// an System.Array, starting at a particular System.Array index.
		/// </summary>
		/// <param name="array">The one-dimensional System.Array that is the destination 
		/// of the elements copied from System.Collections.Generic.ICollection`1. 
		/// The System.Array must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying 
		/// begins.</param>
		/// <exception cref="System.ArgumentNullException">array is null.</exception>
		/// <exception cref="System.ArgumentException"> arrayIndex is less than 0.
		/// -or-array is multidimensional.
		/// -or-arrayIndex is equal to or greater than the length of array.
		/// -or-The number of elements in the source 
		/// System.Collections.Generic.ICollection`1 is greater than the 
		/// available space from arrayIndex to the end of the destination array.
		/// -or-Type T cannot be cast automatically to the type of the 
		/// destination array.</exception>
		public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) {
			((ICollection<KeyValuePair<K, V>>)dictionary).CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Gets the number of elements contained in the System.Collections.Generic.ICollection`1.
		/// </summary>
		/// <returns>The number of elements contained in the 
		/// System.Collections.Generic.ICollection`1.</returns>
		public int Count {
			get {
				return dictionary.Count;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the System.Collections.Generic.ICollection`1 
		/// is read-only.
		/// </summary>
		/// <returns>true if the System.Collections.Generic.ICollection`1 is read-only; 
		/// otherwise, false.</returns>
		public bool IsReadOnly {
			get {
				// Dictionary reports false here, so the mutating members never throw
				// NotSupportedException.
				return ((ICollection<KeyValuePair<K, V>>)dictionary).IsReadOnly;
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the System.Collections.Generic.ICollection`1.
		/// </summary>
		/// <param name="item">The object to remove from the 
		/// System.Collections.Generic.ICollection`1.</param>
		/// <returns>true if item was successfully removed from the 
		/// System.Collections.Generic.ICollection`1; otherwise, false. 
		/// This method also returns false if item is not found in the original 
		/// System.Collections.Generic.ICollection`1.</returns>
		/// <exception cref="System.NotSupportedException">The System.Collections.Generic.ICollection`1 
		/// is read-only.</exception>
		public bool Remove(KeyValuePair<K, V> item) {
			return ((ICollection<KeyValuePair<K, V>>)dictionary).Remove(item);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the System.Collections.Generic.IEnumerable.
		/// </summary>
		/// <returns>An enumerator that can be used to iterate through the collection.</returns>
		public IEnumerator<KeyValuePair<K, V>> GetEnumerator() {
			// Enumeration yields stored entries only, never computed defaults.
			return dictionary.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>An System.Collections.IEnumerator object that can be used to iterate through 
		/// the collection.</returns>
		IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return dictionary.GetEnumerator();
		}

		//dictionaries
		private Dictionary<K, V> dictionary;
		//default values
		private V defaultValue;
		private Converter<K, V> defaultValueMethod;
	}
}

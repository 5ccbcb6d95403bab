using System;
using System.Collections;
using System.Collections.Generic;

namespace Selledor.Utils {

	/// <summary>
	/// This class provides a cache with a limited number of entries. When the cache is full and a new 
	/// key is stored, the least recently used entry is discarded.
	/// </summary>
	public class Cache<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> {
		/// <summary>
		/// Create a cache that holds up to 100 entries.
		/// </summary>
		public Cache() : this(100) {
		}

		/// <summary>
		/// Create a cache that holds up to the given number of entries.
		/// </summary>
		/// <param name="size">The maximum number of entries. Must be greater than 0.</param>
		public Cache(int size) {
			// A size of zero or less is rejected because Count == Size is what triggers eviction,
			// so a non-positive size would leave no room for any entry.
			if (0 >= size) {
				throw new ArgumentException("Size must be greater than 0.");
			}
			_size = size;
			_counter = 0;
			_age = new Dictionary<TKey, int>();
			_cache = new Dictionary<TKey, TValue>();
		}

		/// <summary>
		/// The number of entries currently stored.
		/// </summary>
		public int Count {
			get {
				return _cache.Count;
			}
		}

		/// <summary>
		/// The maximum number of entries the cache holds.
		/// </summary>
		public int Size {
			get {
				return _size;
			}
		}

		/// <summary>
		/// Gets or sets the value of the given key. Reading or writing an entry marks it as recently used.
		/// </summary>
		public TValue this[TKey key] {
			get {
				TValue value = _cache[key];
				UpdateReadItemEntry(key);
				return value;
			}
			set {
				// Only a new key needs room. Overwriting a stored key leaves Count unchanged, so
				// nothing is evicted for it.
				if (!_cache.ContainsKey(key) && _cache.Count == _size) {
					RemoveOldestEntry();
				}
				UpdateSetItemEntry(key, value);
			}
		}

		/// <summary>
		/// The keys stored in the cache.
		/// </summary>
		public ICollection<TKey> Keys {
			get {
				return _cache.Keys;
			}
		}

		/// <summary>
		/// The values stored in the cache.
		/// </summary>
		public ICollection<TValue> Values {
			get {
				return _cache.Values;
			}
		}

		/// <summary>
		/// Adds a new entry, discarding the least recently used one if the cache is full.
		/// </summary>
		/// <param name="key">The key of the entry.</param>
		/// <param name="value">The value of the entry.</param>
		public void Add(TKey key, TValue value) {
			// Unlike the indexer setter, this does not check whether the key is already stored. A
			// key that is already present reaches Dictionary.Add, which throws ArgumentException.
			if (_cache.Count == _size) {
				RemoveOldestEntry();
			}
			UpdateAddEntry(key, value);
		}

		/// <summary>
		/// Removes all entries.
		/// </summary>
		public void Clear() {
			_age.Clear();
			_cache.Clear();
		}

		/// <summary>
		/// Determines whether the cache holds the given key.
		/// </summary>
		/// <param name="key">The key to look for.</param>
		/// <returns>True if the key is stored.</returns>
		public bool Contains(TKey key) {
			return _cache.ContainsKey(key);
		}

		/// <summary>
		/// Returns the value of the given key and marks it as recently used.
		/// </summary>
		/// <param name="key">The key to look for.</param>
		/// <returns>The stored value.</returns>
		public TValue Get(TKey key) {
			TValue value = _cache[key];
			UpdateReadItemEntry(key);
			return value;
		}

		/// <summary>
		/// Removes the entry with the given key.
		/// </summary>
		/// <param name="key">The key to remove.</param>
		/// <returns>True if the entry was removed.</returns>
		public bool Remove(TKey key) {
			// _age and _cache must always hold the same keys, so every removal touches both.
			_age.Remove(key);
			return _cache.Remove(key);
		}

		/// <summary>
		/// Changes the maximum number of entries. If there are more entries than the new size, only the 
		/// most recently used ones are kept.
		/// </summary>
		/// <param name="size">The new maximum number of entries.</param>
		public void Resize(int size) {
			// Only shrinking needs work. The entries are sorted newest first and the first size
			// entries are kept. For example, ages {a:3, b:7, c:5} resized to 2 keep b and c.
			if (_cache.Count > size) {
				Dictionary<TKey, TValue> kept = new Dictionary<TKey, TValue>();
				List<KeyValuePair<TKey, int>> newest = new List<KeyValuePair<TKey, int>>(_age);
				newest.Sort(delegate(KeyValuePair<TKey, int> x, KeyValuePair<TKey, int> y) {
					// Ages are never negative and stay below int.MaxValue, so this subtraction
					// cannot overflow.
					return y.Value - x.Value;
				});
				// This method does no positive-size check. A size of 0 empties the cache, and a
				// negative size makes RemoveRange throw ArgumentOutOfRangeException.
				newest.RemoveRange(size, newest.Count - size);
				foreach (KeyValuePair<TKey, int> entry in newest) {
					kept.Add(entry.Key, _cache[entry.Key]);
				}
				_age.Clear();
				_cache.Clear();
				foreach (KeyValuePair<TKey, int> entry in newest) {
					_age.Add(entry.Key, entry.Value);
					_cache.Add(entry.Key, kept[entry.Key]);
				}
			}
			_size = size;
		}

		/// <summary>
		/// Gets the value of the given key if it is stored, marking it as recently used.
		/// </summary>
		/// <param name="key">The key to look for.</param>
		/// <param name="value">The stored value, if found.</param>
		/// <returns>True if the key was found.</returns>
		public bool TryGetValue(TKey key, out TValue value) {
			bool found = _cache.TryGetValue(key, out value);
			if (found) {
				UpdateReadItemEntry(key);
			}
			return found;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return _cache.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the entries.
		/// </summary>
		/// <returns>An enumerator over the stored entries.</returns>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
			return _cache.GetEnumerator();
		}

		private void RemoveOldestEntry() {
			TKey oldest = GetOldestKey();
			_age.Remove(oldest);
			_cache.Remove(oldest);
		}

		/// <summary>
		/// The smallest counter marks the least recently used key. This is a linear scan over all
		/// keys on every eviction.
		/// </summary>
		private TKey GetOldestKey() {
			TKey oldest = GetFirstKey();
			foreach (TKey key in _age.Keys) {
				if (_age[oldest] > _age[key]) {
					oldest = key;
				}
			}
			return oldest;
		}

		private TKey GetFirstKey() {
			foreach (TKey key in _age.Keys) {
				return key;
			}
			// This is only reached when _age is empty. Callers evict only when Count equals a size
			// of at least 1.
			return default(TKey);
		}

		private void UpdateAddEntry(TKey key, TValue value) {
			_cache.Add(key, value);
			// The post-increment gives each touch a unique stamp that is larger than every earlier
			// one.
			_age[key] = _counter++;
			CheckCounter();
		}

		private void UpdateSetItemEntry(TKey key, TValue value) {
			_cache[key] = value;
			_age[key] = _counter++;
			CheckCounter();
		}

		private void UpdateReadItemEntry(TKey key) {
			_age[key] = _counter++;
			CheckCounter();
		}

		private void CheckCounter() {
			// The next increment past int.MaxValue would wrap to a negative number and break the
			// ordering. Ages are renumbered before that happens.
			if (int.MaxValue == _counter) {
				CompressAges();
			}
		}

		private void CompressAges() {
			List<KeyValuePair<TKey, int>> ages = new List<KeyValuePair<TKey, int>>(_age);
			ages.Sort(delegate(KeyValuePair<TKey, int> x, KeyValuePair<TKey, int> y) {
				// Sorting oldest first and renumbering from 0 keeps the relative order. For
				// example, {a:5, b:2147483640, c:2147483646} becomes {a:0, b:1, c:2}, with the
				// counter left at 3.
				return x.Value - y.Value;
			});
			_counter = 0;
			foreach (KeyValuePair<TKey, int> entry in ages) {
				_age[entry.Key] = _counter++;
			}
		}

		private int _size;
		private int _counter;
		private Dictionary<TKey, int> _age;
		private Dictionary<TKey, TValue> _cache;
	}
}

using System.Collections.Generic;

// Stores arbitrary edge data on edges between two nodes.
namespace Selledor.Utils.Graph
{
    /// <summary>
    /// One directed edge with its own string-keyed property bag.
    /// </summary>
    public class Edge<T>
    {
        private T source;
        private T target;
        private IDictionary<string, object> propertyMap;

        public Edge(T source, T target)
        {
            this.source = source;
            this.target = target;
            propertyMap = new Dictionary<string, object>();
        }

        /// <summary>
        /// The setters change only this object. Graph's node links and lookups do not follow the
        /// change.
        /// </summary>
        public T Source
        {
            get { return source; }
            set { this.source = value; }
        }

        public T Target
        {
            get { return target; }
            set { this.target = value; }
        }

        /// <summary>Saves an arbitrary key/value pair for this edge.</summary>
        /// <param name="key">The key used to retrieve the saved information.</param>
        /// <param name="value">The value to save for this edge under the given key.</param>
        public void SaveProperty(string key, object value)
        {
            // Add-or-replace. The indexer alone would do the same, since it overwrites existing
            // keys.
            if (propertyMap.ContainsKey(key))
                propertyMap[key] = value;
            else
                propertyMap.Add(key, value);
        }

        /// <summary>Retrieves a value from the properties established for this edge.</summary>
        /// <param name="key">The key for the value to retreive.</param>
        /// <returns>The value saved for the edge under the given key.</returns>
        public object GetPropertyValue(string key)
        {
            // Throws KeyNotFoundException when the key has never been saved. A null key throws
            // ArgumentNullException.
            return propertyMap[key];
        }

        /// <summary>Removes the key/value pair from the properties registry.</summary>
        /// <param name="key">The key of the property to remove.</param>
        public void RemoveProperty(string key)
        {
            // Removing a key that is not present returns false and does not throw.
            propertyMap.Remove(key);
        }
    }
}

/*
 * Buffers configuration writes in memory, one dictionary per value type plus flags for mandatory,
 * local and read-only status, then copies them to another configuration in one pass.
 * BeginTransaction must be called first, because it creates the dictionaries; any read or write
 * before that hits a null dictionary. CommitTransactionTo copies strings, longs, doubles, byte
 * arrays, booleans and then local status, skipping read-only keys. Rollback leaves the buffer
 * uncommitted. Reads see only values written through this object, and the parent-value methods
 * throw.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // Transaction Configuration (class TransactionConfiguration)
    //
    // Configuration Interface Implementation (Strategy Pattern) for a TXN that holds off all updates until
    // we are ready.  This is for performance and support of transaction style commit and rollback concepts.
    //
    // Note: Not implementing the parent value methods
    //
    // Note: ResetToDefault() is not implemented.
    //
    public class TransactionConfiguration : IHierarchicalConfiguration
    {
        /// <summary>
        /// Each value type has its own map, so one key may hold both a string and a long. A getter
        /// finds only values written through the matching setter.
        /// </summary>
        private Dictionary<string, string> dicStrings;
        private Dictionary<string, long> dicLongs;
        private Dictionary<string, double> dicDoubles;
        private Dictionary<string, byte[]> dicBytes;
        private Dictionary<string, bool> dicBools;
        /// <summary>
        /// A missing key means not mandatory, local, and not read-only respectively, as the Is...
        /// methods read them.
        /// </summary>
        private Dictionary<string, bool> dicMandatories;
        private Dictionary<string, bool> dicLocal;
        private Dictionary<string, bool> dicReadOnly;

        /// <summary>
        /// Replaces every map with a new empty one, which discards anything buffered earlier.
        /// </summary>
        private void InitializeDictionaries()
        {
            dicStrings = new Dictionary<string, string>();
            dicLongs = new Dictionary<string, long>();
            dicDoubles = new Dictionary<string, double>();
            dicBytes = new Dictionary<string, byte[]>();
            dicBools = new Dictionary<string, bool>();

            dicMandatories = new Dictionary<string, bool>();
            dicLocal = new Dictionary<string, bool>();
            dicReadOnly = new Dictionary<string, bool>();
        }

        public string StringValue(string key)
        {
            // Throws KeyNotFoundException when the key was not set in this transaction. There is
            // no fallback to a default or a parent.
            return dicStrings[key];
        }

        public long LongValue(string key)
        {
            return dicLongs[key];
        }

        public double DoubleValue(string key)
        {
            return dicDoubles[key];
        }

        public byte[] ByteArrayValue(string key)
        {
            return dicBytes[key];
        }

        public bool BooleanValue(string key)
        {
            return dicBools[key];
        }

        public void SetValue(string key, string value)
        {
            dicStrings[key] = value;
        }

        public void SetValue(string key, long value)
        {
            dicLongs[key] = value;
        }

        /// <summary>
        /// The int and float overloads widen into the long and double maps, so SetValue(key, 5) is
        /// read back through LongValue.
        /// </summary>
        public void SetValue(string key, int value)
        {
            dicLongs[key] = value;
        }

        public void SetValue(string key, double value)
        {
            dicDoubles[key] = value;
        }

        public void SetValue(string key, float value)
        {
            dicDoubles[key] = value;
        }

        public void SetValue(string key, byte[] value)
        {
            // The array is cloned so that later changes by the caller do not alter the buffered
            // copy. A null array throws here.
            dicBytes[key] = (byte[]) value.Clone();
        }

        public void SetValue(string key, bool value)
        {
            dicBools[key] = value;
        }

        // Used for string-only Value Setter.  Similar to a StringValue() getter.
        public string this[string key]
        {
            get
            {
                return StringValue(key);
            }

            set
            {
                SetValue(key, value);
            }
        }

        public void SetMandatoryStatus( string key, bool value )
        {
            dicMandatories[key] = value;
        }

        public void SetLocalStatus( string key, bool value )
        {
            dicLocal[key] = value;
        }

        public void ResetToDefault( string key )
        {
            throw new NotImplementedException(); // To set back to default, we don't have access to XML Analyzer
        }

        public bool IsMandatory( string key )
        {
            return dicMandatories.ContainsKey( key ) && dicMandatories[key];
        }

        public bool IsLocal( string key )
        {
            // Unlike the other flags, a key that was never given a local status counts as local.
            return !dicLocal.ContainsKey(key) || dicLocal[key];
        }

        public bool IsReadOnly( string key )
        {
            return dicReadOnly.ContainsKey( key ) && dicReadOnly[key];
        }

        public bool HasParent( string key )
        {
            throw new NotImplementedException();
        }

        public string StringParentValue( string key )
        {
            throw new NotImplementedException();
        }

        public long LongParentValue( string key )
        {
            throw new NotImplementedException();
        }

        public double DoubleParentValue( string key )
        {
            throw new NotImplementedException();
        }

        public byte[] ByteParentArrayValue( string key )
        {
            throw new NotImplementedException();
        }

        public bool BooleanParentValue( string key )
        {
            throw new NotImplementedException();
        }

        public void SetReadOnly( string key, bool value )
        {
            dicReadOnly[key] = value;
        }

        public void BeginTransaction()
        {
            InitializeDictionaries();
        }

        public void RollbackTransaction()
        {
            // Do nothing.
        }

        /// <summary>
        /// Writes go out in type order. A key present in two maps is sent once per type, with the
        /// later type reaching the target last.
        /// </summary>
        public void CommitTransactionTo(IHierarchicalConfiguration configuration)
        {
            foreach (KeyValuePair<string, string> kvp in dicStrings)
            {
                // Do not save the data for restricted values!!!
                if (!this.IsReadOnly(kvp.Key))
                {
                    configuration.SetValue(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<string, long> kvp in dicLongs)
            {
                // Do not save the data for restricted values!!!
                if (!IsReadOnly(kvp.Key))
                {
                    configuration.SetValue(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<string, double> kvp in dicDoubles)
            {
                // Do not save the data for restricted values!!!
                if (!IsReadOnly(kvp.Key))
                {
                    configuration.SetValue(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<string, byte[]> kvp in dicBytes)
            {
                // Do not save the data for restricted values!!!
                if (!IsReadOnly(kvp.Key))
                {
                    configuration.SetValue(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<string, bool> kvp in dicBools)
            {
                // Do not save the data for restricted values!!!
                if (!IsReadOnly(kvp.Key))
                {
                    configuration.SetValue(kvp.Key, kvp.Value);
                }
            }

            // Mandatory status is never committed on its own. Only a key whose local flag here is
            // true and which is flagged mandatory gets SetMandatoryStatus(true). Read-only flags
            // are not committed at all.
            foreach ( KeyValuePair<string, bool> kvp in dicLocal )
            {
                // Do not save the data for restricted values!!!
                if ( !IsReadOnly( kvp.Key ) )
                {
                    configuration.SetLocalStatus( kvp.Key, kvp.Value );

                    // For a key with local true and mandatory true, the target gets
                    // SetLocalStatus(key, true) and then SetMandatoryStatus(key, true). With local
                    // false it gets only SetLocalStatus(key, false).
                    if ( kvp.Value && IsMandatory( kvp.Key ) )
                    {
                        configuration.SetMandatoryStatus( kvp.Key, true ); // Cannot exist without parent...
                    }
                }
            }
        }
    }
}

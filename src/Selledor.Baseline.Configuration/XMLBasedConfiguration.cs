/*
 * Keeps a hierarchical configuration as a tree of sections and attributes, optionally checked
 * against a schema tree, and serves typed reads and writes addressed by dotted paths such as
 * "app.db.host", whose first segment is the root name. The CreateMap overloads flatten the data
 * and schema trees into path dictionaries, and lookups and status changes go through those
 * dictionaries. New nodes are added to the tree and to the map together, so the two stay in step.
 * A read returns the stored node's value, or its value_attr when value is null, and falls back to
 * the schema default only when no node exists. ApplyParentConfiguration layers a parent
 * configuration over the local one, recording parent values and locking what the parent marks
 * mandatory, while GetPurgedData and ConfigurationDataAsAllValuesLocal produce trimmed copies
 * holding only local and mandatory entries. Schema and data travel together through XML, binary
 * serialization and a Windows-1252 byte form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Text;
using System;
using System.Xml;
using System.Xml.Schema;
using Selledor.Baseline.Configuration.XML.Data;
using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Util;
using Attribute = Selledor.Baseline.Configuration.XML.Data.Attribute;
using Section = Selledor.Baseline.Configuration.XML.Data.Section;
using Selledor.Utils;

namespace Selledor.Baseline.Configuration
{
    /// <summary>
    /// Implements the configuration interfaces over one data tree and one optional schema; the
    /// three dictionaries below are derived from those trees and are rebuilt when a tree is
    /// replaced through a constructor, a property setter or ReadXml.
    /// </summary>
    [Serializable]
	public class XMLBasedConfiguration : IHierarchicalConfiguration, IConfiguration, IXmlSerializable, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// The data tree that map indexes; reads, writes and purges act on it, and CreateMap gives
		/// it a root section when its values are null.
		/// </summary>
		private ConfigurationData configuratinData;
        /// <summary>
        /// Optional schema; when null, SetAttrValue skips validation and GetValue has no defaults,
        /// so only values present in the data can be read.
        /// </summary>
        private ConfigurationSchema configuratinSchema;

        /// <summary>
        /// Counterpart of GetObjectData: rebuilds the instance from the strings stored under "data"
        /// and "schema", going through the two-argument constructor so the schema is in place
        /// before the data map is built.
        /// </summary>
        public XMLBasedConfiguration(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : this(Serialization.DeserializeFromString<ConfigurationData>(info.GetString("data")),
                   Serialization.DeserializeFromString<ConfigurationSchema>(info.GetString("schema")))
        { }
		/// <summary>
		/// Dotted path to data node, root segment included; CreateOrGetSection and AddAttribute add
		/// entries and ResetToDefault removes them, each alongside the matching change to the tree.
		/// </summary>
		private Dictionary<string,Item> map = new Dictionary<string,Item>();
		/// <summary>
		/// Parent value per local attribute node, filled by ApplyParentConfiguration and by
		/// CreateMap from attributes that already carry a parentValue; HasParent and GetParentValue
		/// read it.
		/// </summary>
		private Dictionary<Item,string> mapParentValues = new Dictionary<Item,string>();
        /// <summary>
        /// Dotted path to schema item, with the same key format as map; when a schema is set, a key
        /// missing here is treated as not existing at all.
        /// </summary>
        private Dictionary<string,ConfigurationItem> schemaItems = new Dictionary<string,ConfigurationItem>();

        /// <summary>
		/// Default constructor
		/// </summary>
		public XMLBasedConfiguration()
		{
		}

        /// <summary>
        /// The schema is assigned before the data map is built, so data with null values gets a
        /// root named after the schema root.
        /// </summary>
        public XMLBasedConfiguration(ConfigurationData data, ConfigurationSchema schema)
        {
            this.schemaItems = CreateMap(schema);
            this.configuratinSchema = schema;
            this.map = CreateMap(data);
            this.configuratinData = data;
        }

		/// <summary>
		/// With no schema, data.values must be non-null, because CreateMap names an empty root
		/// after the schema root.
		/// </summary>
		public XMLBasedConfiguration(ConfigurationData data)
		{
            this.map = CreateMap(data);
			this.configuratinData = data;
		}

        /// <summary>
        /// Starts from empty data that shares the schema's context; CreateMap then gives it an
        /// AS_PARENT root named after the schema root, so reads fall through to schema defaults
        /// until values are set.
        /// </summary>
        public XMLBasedConfiguration(ConfigurationSchema schema)
        {
            schemaItems = CreateMap(schema);
            this.configuratinSchema = schema;
            configuratinData = new ConfigurationData();
            configuratinData.context = schema.context;
            configuratinData.timestamp = DateTime.Now;
            configuratinData.version = "";
            map = CreateMap(configuratinData);
        }

        public ConfigurationData ConfigurationData
        {
            get { return configuratinData; }
            // mapParentValues is reset before the rebuild because CreateMap refills it from the
            // new tree's parentValue fields; a null value leaves an empty map instead of calling
            // CreateMap.
            set { configuratinData = value; mapParentValues = new Dictionary<Item,string>(); map = value == null ? new Dictionary<string,Item>() : CreateMap(value); }
        }

        public ConfigurationSchema ConfigurationSchema
        {
            get { return configuratinSchema; }
            // A null schema empties schemaItems, which together with the null field turns off
            // validation and defaults.
            set { configuratinSchema = value; schemaItems = value == null ? new Dictionary<string,ConfigurationItem>() : CreateMap(value); }
        }
        
        //Purges the values that are not local or mandatory from the received configuring data
        private void PurgeConfigurationData(ConfigurationData data)
        {
            //Stack used to control the iterative process
            Stack<Pair<Item, Section>> stack = new Stack<Pair<Item, Section>>();

            //Sections already visited
            ISet<Section> processedSections = new HashSet<Section>();

            // Post-order walk with an explicit stack of (node, parent section): a section is
            // pushed back under its children so it is popped again after they are handled, and
            // processedSections tells the second visit from the first. Example: root{a LOCAL, s{b
            // DEFAULT}} drops b, then finds s empty and drops it, keeping a.
            stack.Push(new Pair<Item, Section>(data.values, null));
            while (stack.Count > 0)
            {
                Pair<Item, Section> tuple = stack.Pop();
                if (tuple.A is Attribute)
                {
                    XML.Data.Attribute attr = tuple.A as XML.Data.Attribute;
                    switch (attr.status)
                    {
                        case Status.LOCAL:
                        case Status.MANDATORY:
                            continue; //continue with the next iteration
                        default:
                            // Any other status, such as DEFAULT, AS_PARENT or READ_ONLY, is
                            // dropped; tuple.B is set here because attributes are only pushed as
                            // children of a section.
                            tuple.B.items.Remove(attr as Item);
                            continue; //continue with the next iteration
                    }
                }

                //We're here because its a section
                Section section = tuple.A as Section;
                if (processedSections.Contains(section))
                {
                    // On the second visit the children have been handled, so a section left empty
                    // is removed; the root, which has no parent, stays.
                    if (section.items.Count == 0 && tuple.B != null)
                        tuple.B.items.Remove(section);
                    continue;
                }

                processedSections.Add(section);

                // A MANDATORY section is marked processed but never re-pushed or descended, so its
                // whole subtree survives, non-local attributes included. Other sections are kept
                // or dropped by their contents alone, whatever their own status.
                if (section.status != Status.MANDATORY)
                {
                    stack.Push(new Pair<Item, Section>(section, tuple.B));

                    // All children are pushed before any of them is popped, so the removals above
                    // never change section.items while this loop enumerates it.
                    foreach (var item in section.items)
                    {
                        stack.Push(new Pair<Item, Section>(item, section));
                    }
                }
            }
        }

        /// <summary>
        /// Purges the object built by the ConfigurationData copy constructor rather than
        /// configuratinData, then stamps it with the current time.
        /// </summary>
        public ConfigurationData GetPurgedData()
        {
            ConfigurationData retValue = new ConfigurationData(configuratinData);
            PurgeConfigurationData(retValue);
            retValue.timestamp = DateTime.Now;
            return retValue;
        }

        /// <summary>
        /// Afterwards HasParent is false for every key and the parent-value getters throw, while
        /// values copied from a parent keep their READ_ONLY or AS_PARENT status.
        /// </summary>
        internal void RemoveParentConfigurationInformation()
        {
            foreach (KeyValuePair<string, Item> keyValuePair in map)
            {
                if (keyValuePair.Value is XML.Data.Attribute)
                    ((XML.Data.Attribute)keyValuePair.Value).parentValue = null;
            }
            mapParentValues.Clear();
        }

        public void ApplyParentConfiguration(ConfigurationData data)
        {
            // Flattening the parent also copies any parentValue already on its attributes into
            // mapParentValues, and gives the parent a root if its values are null.
            Dictionary<string, Selledor.Baseline.Configuration.XML.Data.Item> parentMap = CreateMap(data);

            //A list of paths containing fixed ancestor sections to see if an ancestor is fixed
            var fixedItemsList = new List<string>();
            // Fixed sections are collected before the main loop, so the ancestor test below does
            // not depend on dictionary order.
            foreach (var pair in parentMap)
            {
                if (pair.Value is XML.Data.Section && pair.Value.status == Status.MANDATORY)
                {
                    fixedItemsList.Add(pair.Key);
                }
            }

            foreach (KeyValuePair<string,XML.Data.Item> keyValuePair in parentMap)
            {
                string itemName = keyValuePair.Key;
				
                Predicate<string> findAncestor = delegate(string v) {
                    // Whole-segment prefix test, so "a.b" is an ancestor of "a.b.c" but not of "a.bc".
                    return v == itemName || itemName.StartsWith(v + ".", StringComparison.Ordinal);
                };
                //If an ancestor is fixed the item becomes MANDATORY
                if (fixedItemsList.FindIndex(findAncestor) != -1)
                {
                    // This changes the status in the parent's own tree, so the branches below lock
                    // attributes and sections under a fixed section even when they were not
                    // mandatory themselves.
                    keyValuePair.Value.status = Status.MANDATORY;
                }

                if (keyValuePair.Value is Selledor.Baseline.Configuration.XML.Data.Attribute)
                {
                    Selledor.Baseline.Configuration.XML.Data.Attribute attribute = keyValuePair.Value as Selledor.Baseline.Configuration.XML.Data.Attribute;

                    Selledor.Baseline.Configuration.XML.Data.Attribute localAttribute = CreateOrGetAttr(keyValuePair.Key) as Selledor.Baseline.Configuration.XML.Data.Attribute;

                    // A node that already has an entry, whether from an earlier call or from a
                    // stored parentValue, keeps it; only the first recorded parent value is kept.
                    if (!mapParentValues.ContainsKey(localAttribute))
                    {
                        string v = attribute.value == null ? attribute.value_attr : attribute.value;
                        mapParentValues[localAttribute] = v;
                        localAttribute.parentValue = v;
                    }

                    // A mandatory parent value overrides the local one and becomes READ_ONLY,
                    // which ValidatePermission then refuses to overwrite. Otherwise a non-default
                    // parent value fills only a local node still at DEFAULT, such as one just
                    // created by CreateOrGetAttr, and marks it AS_PARENT, so a LOCAL value stays.
                    if (attribute.status == Status.MANDATORY)
                    {
                        localAttribute.value = attribute.value;
                        localAttribute.value_attr = attribute.value_attr;
                        localAttribute.status = Status.READ_ONLY;
                    }
                    else if (attribute.status != Status.DEFAULT && localAttribute.status == Status.DEFAULT)
                    {
                        localAttribute.value_attr = attribute.value_attr;
                        localAttribute.value = attribute.value;
                        localAttribute.status = Status.AS_PARENT;
                    }
                }
                else
                {
                    /*
                     The section is created to preserve the structure of data to store.
                    */
                    if (keyValuePair.Value.status == Status.MANDATORY)
                    {
                        // READ_ONLY blocks changes to the section's own path; its attributes are
                        // already locked through the ancestor check above.
                        Section localSection = CreateOrGetSection(keyValuePair.Key);
                        localSection.status = Status.READ_ONLY;
                    }
                }
            }
        }

        //Creates a map from a ConfigurationData object to ease all data acces operations
        private Dictionary<string, Item> CreateMap(ConfigurationData data)
        {
            var retValue = new Dictionary<string, Item>();

            var stack = new Stack<Pair<Item, string>>(); // (item, path)

            // Empty data gets a root section named after the schema root, so this path needs
            // configuratinSchema; the returned map then holds only that root.
            if (data.values == null)
            {
                data.values = new Section() { 
                    items = new List<Item>(),
                    name = configuratinSchema.root.name,
                    status = Status.AS_PARENT
                };
                retValue[configuratinSchema.root.name] = data.values;
                return retValue;
            }

            // Depth-first walk that carries each node's parent path, with the empty string marking
            // the root, which gets no prefix. Example: root "app" holding section "db" with
            // attribute "host" yields "app", "app.db" and "app.db.host".
            stack.Push(new Pair<Item,string>(data.values,""));
            while (stack.Count > 0)
            {
                Pair<Item, string> tuple = stack.Pop();
            
                string itemName;
                if (tuple.B != "")
                    itemName = tuple.B + "." + tuple.A.name;
                else
                    itemName = tuple.A.name;

                // Siblings with the same name share a key, and the one written last wins; because
                // the stack pops in reverse, that is the earlier sibling.
                retValue[itemName] = tuple.A;
                if (tuple.A is XML.Data.Section)
                {
                    XML.Data.Section section = tuple.A as XML.Data.Section;
                    foreach (Item item in section.items)
                    {
                        stack.Push(new Pair<Item,string>(item, itemName));
                    }
                }
				
                // Attributes loaded with a stored parentValue regain their entry here, so
                // HasParent reports them.
                if(tuple.A is XML.Data.Attribute && (tuple.A as XML.Data.Attribute).parentValue != null){
                	mapParentValues[tuple.A as XML.Data.Attribute] = (tuple.A as XML.Data.Attribute).parentValue;
                }
            }
            
            return retValue;
        }

        //Creates a map from a ConfigurationSchema with the same structure
        private Dictionary<string, ConfigurationItem> CreateMap(ConfigurationSchema schema)
        {
            var retValue = new Dictionary<string, ConfigurationItem>();

            var stack = new Stack<Pair<ConfigurationItem, string>>(); // (item, path)

            // Same walk and key format as the data overload, so a path is the same string in both
            // dictionaries; schema.root must be non-null.
            stack.Push(new Pair<ConfigurationItem, string>(schema.root, ""));
            while (stack.Count > 0)
            {
                Pair<ConfigurationItem, string> tuple = stack.Pop();
                string itemName;
                if (tuple.B != "")
                    itemName = tuple.B + "." + tuple.A.name;
                else
                    itemName = tuple.A.name;
                retValue[itemName] = tuple.A;
                if (tuple.A is Selledor.Baseline.Configuration.XML.Schema.Section)
                {
                    Selledor.Baseline.Configuration.XML.Schema.Section section = tuple.A as Selledor.Baseline.Configuration.XML.Schema.Section;
                    foreach (ConfigurationItem item in section.items)
                    {
                        stack.Push(new Pair<ConfigurationItem, string>(item, itemName));
                    }
                }
            }

            return retValue;
        }
        
        private void SetAttrValue(string itemName, string value)
        {
            if (this.configuratinSchema != null)
            {
                // With a schema, the key must name a schema attribute that is not READ_ONLY, and
                // the value must pass that attribute's type check; without one, any path is
                // accepted and nodes are created as needed.
                ValidateAsItem(itemName);
                ValidatePermission(itemName);
                ValidateValue(itemName, value);
            }
            // Only value is written, so it shadows any value_attr loaded from XML; LOCAL status
            // keeps the node through purges and stops a later parent from replacing it unless the
            // parent marks it mandatory.
            Selledor.Baseline.Configuration.XML.Data.Attribute attribute = CreateOrGetAttr(itemName);
            attribute.value = value;
            attribute.status = Status.LOCAL;
        }

        private Attribute CreateOrGetAttr(string itemName)
        {
            // New attributes start at DEFAULT; the as-cast yields null when the path names a
            // section.
            if (!map.ContainsKey(itemName))
            {
                AddAttribute(itemName);
                
            }
            return map[itemName] as Attribute;
        }
        private string GetParentValue(string itemName)
        {   
            // The dictionary indexers throw KeyNotFoundException when the key is missing from map
            // or the node has no recorded parent value; HasParent checks both.
            return mapParentValues[map[itemName]];
        }
        private string GetValue(string itemName)
        {
            string defaultValue = null;
            if (this.configuratinSchema != null)
            {
                // With a schema, the key must exist there even when the data holds it; the default
                // found here is only used as the last resort.
                if (schemaItems.ContainsKey(itemName))
                {
                    defaultValue = (schemaItems[itemName] as XML.Schema.Attribute).@default;
                }
                else
                {
                    throw new ConfigurationValueNotFoundException("This configuration does not contain a valid value for the item or the given item doesn't exist: " + itemName);
                }
            }
            if (map.ContainsKey(itemName))
            {
            	Attribute attribute = map[itemName] as Attribute;
            	// A stored node ends the lookup: when both value and value_attr are null, this
            	// returns null instead of the default.
            	if(attribute.value == null){
            		return attribute.value_attr;
            	}else{
                	return attribute.value;
            	}
            }
            // Reached only when no node exists; without a schema, or with no default, a missing
            // key throws.
            if (defaultValue != null)
                return defaultValue;
            else
                throw new ConfigurationValueNotFoundException("This configuration does not contain a valid value for the item or the given item doesn't exist: " + itemName);
        }
        
        private void ValidateValue(string itemName, string value)
        {
            if (schemaItems.ContainsKey(itemName))
            {
            	XML.Schema.Attribute attribute = schemaItems[itemName] as XML.Schema.Attribute;
                if (attribute == null)
                {
                    throw new ConfigurationValueNotFoundException("There is no value with the given name: " + itemName);
                }
                bool isValid = false;
                // Types not listed here leave isValid false and are rejected; INT values are
                // checked as long, matching LongValue.
                switch (attribute.type)
                {
                    case XML.Schema.AttributeType.STRING:
                    case XML.Schema.AttributeType.ENCRYPTED_STRING:
                        isValid = Validator.IsValidString(value);
                        break;
                    case XML.Schema.AttributeType.BOOLEAN:
                        isValid = Validator.IsValidBoolean(value);
                        break;
                    case XML.Schema.AttributeType.DOUBLE:
                        isValid = Validator.IsValidDouble(value);
                        break;
                    case XML.Schema.AttributeType.ENUM:
                        isValid = Validator.IsValidEnum(value, attribute.EnumerationsValues);
                        break;
                    case XML.Schema.AttributeType.INT:
                        isValid = Validator.IsValidLong(value);
                        break;
                }
                if (!isValid)
                {
                    throw new ConfigurationTypeException(String.Format("The value '{0}' is invalida in type {1}", value, attribute.type.ToString()));
                }
            }
            else
            {
                throw new ConfigurationValueNotFoundException("There is no value with the given name: " + itemName);
            }
        }
        
        private void ValidatePermission(string itemName)
        {
            if (!schemaItems.ContainsKey(itemName))
            {
                throw new ConfigurationValueNotFoundException("There is no value with the given name: " + itemName);
            }
            // Only READ_ONLY, set by ApplyParentConfiguration, blocks changes; a locally MANDATORY
            // attribute can still be written, which resets it to LOCAL.
            if (map.ContainsKey(itemName) && map[itemName].status == Status.READ_ONLY)
            {
                throw new ConfigurationPermissionException("The item is currenly fixed by an ancestor: " + itemName);
            }
        }
        
        private void ValidateAsItem(string itemName){
        	if (!schemaItems.ContainsKey(itemName))
            {
                throw new ConfigurationValueNotFoundException("There is no value with the given name: " + itemName);
            }
            if (schemaItems[itemName] is XML.Schema.Section)
            {
                throw new ConfigurationValueNotFoundException("The given name is not an Attribute: " + itemName);
            }
        }
        
        private void AddAttribute(string newItemName)
        {
        	// The last segment is the attribute name and the rest is its section path:
        	// "app.db.host" puts "host" under "app.db", creating "db" if it is missing. The key
        	// needs at least one dot.
        	string[] itemPath = newItemName.Split('.');
			Section parentSection = CreateOrGetSection(String.Join(".", itemPath, 0, itemPath.Length - 1));
			
			Item item = new XML.Data.Attribute();
			item.name = itemPath[itemPath.Length-1];
			item.status = Selledor.Baseline.Configuration.XML.Data.Status.DEFAULT;
			parentSection.items.Add(item);
			
			map[newItemName] = item;
        }
        
        private Section CreateOrGetSection(string sectionName){
			string[] sectionPath = sectionName.Split('.');
			// The first segment must already be in map as the root; each longer prefix that is
			// missing is added as a DEFAULT section under the previous one, so with only "app"
			// present, "app.a.b" creates "app.a" and then "app.a.b".
			string currentPath = sectionPath[0];
			//We start from 1 because Data always has a schema root 
			for(int i = 1; i < sectionPath.Length; i++){
				string newPath = currentPath + "." + sectionPath[i];
				if(!map.ContainsKey(newPath)){
					Section parentSection = map[currentPath] as Section;
					Section newSection = new Section();
					newSection.name = sectionPath[i];
					newSection.status = Status.DEFAULT;
					parentSection.items.Add(newSection);
					map[newPath] = newSection;
				}
				currentPath = newPath;
			}
			return map[currentPath] as Section;
        }
        
        //Serialize the Configuration object
        public static byte[] SerializeToWindowsAscii(XMLBasedConfiguration config) 
        {
            // The XML text is produced for the Windows-1252 encoding and turned into bytes with
            // that same code page; DeserializeFromWindowsAscii decodes with it again.
            return System.Text.Encoding.GetEncoding("Windows-1252").GetBytes(Serialization.SerializeToString(config, System.Text.Encoding.GetEncoding("Windows-1252")));
        }

        //Deserialize the Configuration object
        public static XMLBasedConfiguration DeserializeFromWindowsAscii(byte[] serialized)
        {
            return Serialization.DeserializeFromString<XMLBasedConfiguration>(System.Text.Encoding.GetEncoding("Windows-1252").GetString(serialized));
        }
        
        #region IConfiguration implementation
        /// <summary>
        /// Every typed read goes through GetValue, so all share its lookup order and exceptions and
        /// differ only in the Converter call.
        /// </summary>
        public string StringValue(string key)
        {
        	return GetValue(key);
        }
        
        public long LongValue(string key)
        {
            return Converter.ToLong(GetValue(key));
        }
        
        public double DoubleValue(string key)
        {
            return Converter.ToDouble(GetValue(key));
        }
        
        public byte[] ByteArrayValue(string key)
        {
        	return Converter.ToByteArray(GetValue(key));
        }
        
        public bool BooleanValue(string key)
        {
        	return Converter.ToBoolean(GetValue(key));
        }
        
        /// <summary>
        /// Every typed write turns the value into a string with Converter and then takes the same
        /// path through SetAttrValue, so the schema type check applies to that string form.
        /// </summary>
        public void SetValue(string key, string value)
        {
            SetAttrValue(key, value);
        }
        
        public void SetValue(string key, long value)
        {
        	SetAttrValue(key, Converter.ToString(value));
        }
        
        public void SetValue(string key, int value)
        {
            SetAttrValue(key, Converter.ToString(value));
        }

        public void SetValue(string key, double value)
        {
        	SetAttrValue(key, Converter.ToString(value));
        }

        public void SetValue(string key, float value)
        {
        	SetAttrValue(key, Converter.ToString(value));
        }

        public void SetValue(string key, byte[] value)
        {
        	SetAttrValue(key, Converter.ToString(value));
        }

		public void SetValue(string key, bool value)
		{
			SetAttrValue(key, Converter.ToString(value));
		}

		/// <summary>
		/// Indexer
		/// </summary>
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
        
        #endregion

        public void SetMandatoryStatus(string key, bool value)
        {
            if (value)
            {
                SetMandatory(key);
            }
            else
            {
                UnsetMandatory(key);
            }
        }
        public void SetLocalStatus(string key, bool value)
        {
            // Needs a schema, because ValidatePermission rejects any key absent from schemaItems,
            // which is empty when no schema is set.
            ValidatePermission(key);
            // An item the data doesn't hold reads as local and takes a parent's value when one is
            // applied, so it has no status to change.
            if (!map.ContainsKey(key))
                return;
            if (value)
            {
                map[key].status = Status.LOCAL;
            }
            else
            {
            	// LOCAL and AS_PARENT differ in purges: GetPurgedData keeps a LOCAL attribute and
            	// drops an AS_PARENT one.
            	map[key].status = Status.AS_PARENT;
            }
        }
        public void ResetToDefault(string key)
        {
            ValidatePermission(key);
            ValidateAsItem(key);
            // A value never set is at its default already.
            if (!map.ContainsKey(key))
                return;
            // The node is taken out of its section and the map; the next set through
            // CreateOrGetAttr appends a fresh node with the same name.
            map[key].status = Status.DEFAULT;
            (map[key.Substring(0, key.LastIndexOf('.'))] as Section).items.Remove(map[key]);
            // Afterwards GetValue returns the schema default and IsLocal reports true, because the
            // key is gone from map.
            map.Remove(key);
        }
        
        public virtual bool IsMandatory(string key)
        {
            // Keys missing from map count as neither mandatory nor read-only, while IsLocal below
            // treats them as local.
            return map.ContainsKey(key) && (map[key].status == Status.MANDATORY);
        }
        
        public virtual bool IsReadOnly(string key)
        {
            return map.ContainsKey(key) && (map[key].status == Status.READ_ONLY);
        }
        
        public virtual bool IsLocal(string key)
        {
            return !map.ContainsKey(key) || (map[key].status == Status.LOCAL);
        }
        
        public virtual bool HasParent(string key)
        {
            // Check this before calling the parent-value getters, which throw when it is false.
            return map.ContainsKey(key) && mapParentValues.ContainsKey(map[key]);
        }
        
        public virtual string StringParentValue(string key)
        {
            return GetParentValue(key);
        }
        
        public virtual long LongParentValue(string key)
        {
            return Converter.ToLong(GetParentValue(key));
        }
        
        public virtual double DoubleParentValue(string key)
        {
            return Converter.ToDouble(GetParentValue(key));
        }
        
        public virtual byte[] ByteParentArrayValue(string key)
        {
            return Converter.ToByteArray(GetParentValue(key));
        }
        
        public virtual bool BooleanParentValue(string key)
        {
            return Converter.ToBoolean(GetParentValue(key));
        }

        private void SetMandatory(string key)
		{
            ValidatePermission(key);
            // An item the data doesn't hold gets its node first: an attribute with the value it
            // reads now, its default.
            if (!map.ContainsKey(key))
            {
                // schemaItems[key] cannot be missing once ValidatePermission has passed. For an
                // attribute, GetValue throws when there is no schema default, and otherwise
                // SetAttrValue stores the default as LOCAL before the line below replaces that
                // status.
                if (schemaItems[key] is XML.Schema.Section)
                    CreateOrGetSection(key);
                else
                    SetAttrValue(key, GetValue(key));
            }
			// Parsing the name gives the same value as Status.MANDATORY.
			map[key].status = (Selledor.Baseline.Configuration.XML.Data.Status) Enum.Parse(typeof(Selledor.Baseline.Configuration.XML.Data.Status), "MANDATORY");
		}

        private void UnsetMandatory(string key)
        {
            ValidatePermission(key);
            // An item the data doesn't hold is not mandatory.
            if (!map.ContainsKey(key))
                return;
			// Unmarking sets LOCAL, not the status the item held before SetMandatory.
			map[key].status = (Selledor.Baseline.Configuration.XML.Data.Status) Enum.Parse(typeof(Selledor.Baseline.Configuration.XML.Data.Status), "LOCAL");
		}

        public XmlSchema GetSchema()
        {
            // no implementation (on purpose)
            return (null);
        }
        public void ReadXml(XmlReader reader)
        {
            XmlSerializer schemaSerializer = new XmlSerializer(typeof(ConfigurationSchema));
            XmlSerializer dataSerializer = new XmlSerializer(typeof(ConfigurationData));

            // MoveToContent lands on the wrapper element and Read steps inside it, so the reader
            // expects the schema element and then the data element, in the order WriteXml writes
            // them, followed by the wrapper's end tag.
            reader.MoveToContent();
            reader.Read();

            this.configuratinSchema = (ConfigurationSchema)schemaSerializer.Deserialize(reader);
            this.configuratinData = (ConfigurationData)dataSerializer.Deserialize(reader);
            // The schema is read and indexed before map is built, because CreateMap on data
            // without values names the root after the schema root.
            this.schemaItems = CreateMap(this.configuratinSchema);
            this.map = CreateMap(this.configuratinData);

            reader.ReadEndElement();
        }
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer schemaSerializer = new XmlSerializer(typeof(ConfigurationSchema));
            XmlSerializer dataSerializer = new XmlSerializer(typeof(ConfigurationData));

            // The serializer that calls this method writes the wrapper element, so only the two
            // children are written here, schema first.
            schemaSerializer.Serialize(writer, this.configuratinSchema);
            dataSerializer.Serialize(writer, this.configuratinData);
        }
		
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // These key names must match the ones read by the deserialization constructor.
            info.AddValue("schema", Serialization.SerializeToString<ConfigurationSchema>(this.configuratinSchema));
            info.AddValue("data", Serialization.SerializeToString<ConfigurationData>(this.configuratinData));
        }

        public ConfigurationData ConfigurationDataAsAllValuesLocal
        {
            get
            {
                // A schema is required because the result is built from schema paths and defaults.
                if (this.configuratinSchema == null)
                {
                    throw new ArgumentException();
                }
        
                // A fresh configuration over the same schema, so each copied value is validated
                // again and lands in a new tree with no parent values.
                XMLBasedConfiguration localConfig = new XMLBasedConfiguration(this.configuratinSchema);
        
                foreach (KeyValuePair<string, ConfigurationItem> pair in this.schemaItems)
                {
                    // Each schema attribute with a stored node or a default is written as LOCAL
                    // with the value this instance reads for it, so READ_ONLY and AS_PARENT values
                    // also come out local.
                    if (pair.Value is Selledor.Baseline.Configuration.XML.Schema.Attribute
                        && (map.ContainsKey(pair.Key) || (pair.Value as XML.Schema.Attribute).@default != null))
                    {
                        // A schema attribute with no value and no default has nothing to flatten
                        // and is skipped.
                        localConfig.SetValue(pair.Key, GetValue(pair.Key));
                        
                        // Mandatory status is carried over so the copy keeps the flag.
                        if(IsMandatory(pair.Key))
                        {
                            localConfig.SetMandatory(pair.Key);
                        }
                    }
                }
                
                // Every value set above is LOCAL or MANDATORY, so all of them survive the purge.
                return localConfig.GetPurgedData();
            }
        }
	}
}

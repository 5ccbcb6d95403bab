/*
 * Holds string properties as a dictionary and serializes them through IXmlSerializable. WriteXml
 * emits one prop element per entry carrying name and value attributes, and ReadXml reads those
 * elements back into the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Selledor.Baseline.Portfolio
{
	[XmlSchemaProvider("GetSchema")]
	[Serializable]
	public class ProjectLinkProperties : Dictionary<string, string>, IXmlSerializable
	{
		private const string XMLNS = "http://resources.selledor.com/xml/Portfolio.xsd";
		
		public ProjectLinkProperties()
		{
		}
		
		public ProjectLinkProperties(IDictionary<string, string> src)
			: base(src)
		{
		}
		
		public ProjectLinkProperties(IDictionary<string, string> dict, IEqualityComparer<string> comp)
			: base(dict, comp)
		{
		}
		
		public ProjectLinkProperties(int capacity, IEqualityComparer<string> comparar)
			: base(capacity, comparar)
		{
		}
		
		public ProjectLinkProperties(IEqualityComparer<string> comparer)
			: base(comparer)
		{
		}
		
		public ProjectLinkProperties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		
		public static XmlSchemaComplexType GetSchema(XmlSchemaSet schemas)
		{
			return null;
		}
		
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			// A self-closing element holds no properties, so the reader moves past it and the
			// dictionary is left as it was.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			int depth = reader.Depth;
			reader.Read();
			// After one Read, a node at the start tag's own depth is its end tag, so there are no
			// children to read.
			if (depth == reader.Depth)
			{
				return;
			}
			bool flag = false;
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				// Each child supplies a key and a value from its attributes; a repeated name
				// overwrites the earlier entry through the indexer.
				this[reader.GetAttribute("name")] = reader.GetAttribute("value");
				reader.Read();
				flag = true;
			}
			// The flag is set only once at least one child has been read, and in that case this
			// Read consumes the closing tag.
			if (flag)
			{
				reader.Read();
			}
		}
		
		public void WriteXml(XmlWriter writer)
		{
			foreach (string copyOfKey in Keys)
			{
				writer.WriteStartElement("", "prop", XMLNS);
				writer.WriteAttributeString("name", copyOfKey);
				writer.WriteAttributeString("value", this[copyOfKey]);
				writer.WriteEndElement();
			}
		}
		
		public XmlSchema GetSchema()
		{
			return null;
		}

	}


    public class ProjectLinkPropertiesConstants
    {
        public const string NEXT_EXTERNAL_RISK_COLOR_INDEX = "NextExtRiskColorIndex";
    }


}

using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Selledor.Utils
{
  [Serializable()]
  public class SerializableDictionary<KT,VT> : Dictionary<KT,VT> , IXmlSerializable
  {
    #region Constructors
    public SerializableDictionary() : base() 
    {
    }

    public SerializableDictionary(IDictionary<KT, VT> src) : base(src) 
    {
    }

    public SerializableDictionary(IDictionary<KT, VT> dict, IEqualityComparer<KT> comp) : base(dict, comp)
    {
    }

    public SerializableDictionary(int capacity, IEqualityComparer<KT> comparar) : base(capacity, comparar)
    {
    }

    public SerializableDictionary(IEqualityComparer<KT> comparer) : base(comparer)
    {
    }

    /// <summary>
    /// Dictionary implements ISerializable, so binary deserialization of this subclass needs this
    /// constructor.
    /// </summary>
    public SerializableDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context)
    {

    }
    #endregion

    #region IXmlSerializable Members
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(System.Xml.XmlReader reader)
    {
      // The serializers used for the types.
      XmlSerializer keyser = new XmlSerializer(typeof(KT));
      XmlSerializer valueser = new XmlSerializer(typeof(VT));

      // You must read the start just as you must write what you 
      // plan to read.  Just like with proto-buffers.
      reader.MoveToContent();
      // An empty element has no end tag, so it is stepped over and nothing is read.
      bool wasEmpty = reader.IsEmptyElement;
      reader.Read();
      if (wasEmpty)
        return;

      // Each pass follows the node layout WriteXml emits. Names are not checked, so an extra or
      // missing node throws off the fixed Read calls.
      while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    // Read in the key.
                    reader.Read();
                    reader.Read();
                    KT key = (KT)keyser.Deserialize(reader);
                    reader.Read();
                    reader.Read();

                    // Read in the value.
                    VT value = (VT)valueser.Deserialize(reader);
                    // Steps past the value end tag. A repeated key overwrites the earlier value
                    // instead of throwing.
                    reader.Read();

                    // Insert the pair.
                    this[key] = value;
                    // Lands on the next pair or on the enclosing end tag.
                    reader.Read();
                }
      reader.ReadEndElement();
    }

    /// <summary>
    /// The caller writes the enclosing element.
    /// </summary>
    public void WriteXml(System.Xml.XmlWriter writer)
    {
      // The serializers used for the types.
      XmlSerializer keyser = new XmlSerializer(typeof(KT));
      XmlSerializer valueser = new XmlSerializer(typeof(VT));

      // Write each of the keys in the dictionary out.
      foreach (KeyValuePair<KT,VT> pair in this) 
      {
        // Write the pair start.
        writer.WriteStartElement("key_value_pair");
        writer.WriteStartElement("key");
        // Write the key out.
        keyser.Serialize(writer, pair.Key);
        writer.WriteEndElement();
        writer.WriteStartElement("value");
        // Write the value out.
        valueser.Serialize(writer, pair.Value);
        writer.WriteEndElement();
        writer.WriteEndElement();
      }
    }
    #endregion
  }
}

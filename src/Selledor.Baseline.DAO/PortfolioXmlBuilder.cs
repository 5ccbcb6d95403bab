/*
 * Rebuilds a portfolio XML document by streaming it through an XmlReader into an XmlWriter. Along
 * the way it injects stored fragments into each "child" or "root" element whose id attribute
 * matches a key in PortfolioXmlFragments. Matching elements get their start tag and attributes
 * written directly, followed by their fragments. Every other node is copied singly by
 * WriteShallowNode. The output is written as indented UTF-8 into a memory stream, which is then
 * read back and returned as a string.
 */
using System.Xml;
using System.IO;
using System;

namespace Selledor.Baseline.DAO
{
    public static class PortfolioXmlBuilder
    {
        //section: static functions

        private static void WriteShallowNode(XmlReader reader, XmlWriter writer)
        {
            // Copies only the reader's current node and never moves the reader. An element's start
            // and its end arrive as separate nodes, so the caller rebuilds the nesting simply by
            // reading on.
            if (reader == null)
            {
                throw new System.ArgumentNullException("reader");
            }

            if (writer == null)
            {
                throw new System.ArgumentNullException("writer");
            }

            // Node types with no case here, such as EndEntity, produce no output.
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:  // The node is an element.
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);

                    writer.WriteAttributes(reader, true);  // Write the attributes.
                    // An empty element such as <a/> yields no EndElement node from the reader, so
                    // it has to be closed here. Other elements are closed when their EndElement
                    // node reaches the last case.
                    if (reader.IsEmptyElement)  // Write close tag for an empty element.
                    {
                        writer.WriteEndElement();
                    }

                    break;
                case XmlNodeType.Text:  // The node is text content.
                    writer.WriteString(reader.Value);

                    break;
                case XmlNodeType.Whitespace:  // The node is whitespace content.
                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);

                    break;
                case XmlNodeType.CDATA:  // The node is a CDATA section.
                    writer.WriteCData(reader.Value);

                    break;
                case XmlNodeType.EntityReference:  // The node is an entity reference.
                    writer.WriteEntityRef(reader.Name);

                    break;
                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    // The XML declaration has no writer method of its own, so it is passed on as a
                    // processing instruction under the reader's node name.
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);

                    break;
                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);

                    break;
                case XmlNodeType.Comment:  // The node is a comment.
                    writer.WriteComment(reader.Value);

                    break;
                case XmlNodeType.EndElement:  // The node is an end element.
                    // WriteFullEndElement always writes a separate closing tag, so <a></a> stays
                    // as two tags instead of becoming <a/>.
                    writer.WriteFullEndElement();

                    break;
            }
        }

        public static string BuildPortfolioXml(string strPortfolioXml, PortfolioXmlFragments xmlFragments)
        {
            TextReader portfolioTextReader = new StringReader(strPortfolioXml);
            // 2048 is only the starting capacity; the stream grows as the writer needs.
            MemoryStream memoryStream = new MemoryStream(2048);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = System.Text.Encoding.UTF8;
            settings.Indent = true;

            using (XmlReader xmlPortfolioReader = XmlReader.Create(portfolioTextReader))
            {

                using (XmlWriter xmlFinal = XmlWriter.Create(memoryStream, settings))
                {
                    while (xmlPortfolioReader.Read())
                    {
                        // IsStartElement first calls MoveToContent and tests the qualified name.
                        // When the reader sits on whitespace, a comment or a declaration, it first
                        // moves on to the next content node, and that node is what the branch
                        // below or WriteShallowNode then handles.
                        if (xmlPortfolioReader.IsStartElement("child") || xmlPortfolioReader.IsStartElement("root"))
                        {
                            string idString = xmlPortfolioReader.GetAttribute("id");
                            // A missing id makes the Guid constructor throw ArgumentNullException
                            // and a malformed one throw FormatException, which aborts the whole
                            // build.
                            Guid piId = new Guid(idString);

                            xmlFinal.WriteStartElement(xmlPortfolioReader.Prefix, xmlPortfolioReader.LocalName, xmlPortfolioReader.NamespaceURI);
                            xmlFinal.WriteAttributes(xmlPortfolioReader, true);

                            // Fragments are written right after the start tag, so they come before
                            // the element's own children in the output.
                            if (xmlFragments.ContainsKey(piId))
                            {
                                xmlFragments[piId].WriteFragmentsToXmlWriter(xmlFinal);
                            }

                            // Same rule as in WriteShallowNode: only empty elements are closed
                            // here; a non-empty one is closed later by its EndElement node.
                            if (xmlPortfolioReader.IsEmptyElement) 
                            {
                                xmlFinal.WriteEndElement();
                            }
                        }
                        else
                        {
                            WriteShallowNode(xmlPortfolioReader, xmlFinal);
                        }
                    }
                }
            }

            // Disposing the XmlWriter flushed it but left the memory stream open by default, so it
            // can be rewound here and read from the start.
            memoryStream.Seek(0, SeekOrigin.Begin);

            // Encoding.UTF8 writes a byte order mark; StreamReader detects and drops it, so the
            // returned string starts at the XML declaration.
            using (StreamReader streamReader = new StreamReader(memoryStream))
            {
                string result = streamReader.ReadToEnd();
                return result;
            }
        }
    }
}

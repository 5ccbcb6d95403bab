/*
 * Collects raw XML fragment strings for one portfolio item and later writes them into an XmlWriter
 * in the order they were added.
 */
using System.Collections.Generic;
using System.Xml;

namespace Selledor.Baseline.DAO
{
    public class PortfolioItemXmlFragments
    {
        List<string> fragments;

        public PortfolioItemXmlFragments()
        {
            fragments = new List<string>();
        }

        public void AddFragment(string xmlFragment)
        {
            fragments.Add(xmlFragment);
        }

        public void WriteFragmentsToXmlWriter(XmlWriter xmlWriter)
        {
            foreach (string fragment in fragments)
            {
                // WriteRaw inserts the text without escaping or checking it, so each fragment must
                // already be well-formed XML at the point where it lands.
                xmlWriter.WriteRaw(fragment);
            }
        }
    }
}

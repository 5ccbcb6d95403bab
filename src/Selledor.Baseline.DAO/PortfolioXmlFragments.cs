/*
 * Maps portfolio item ids to their fragment lists, and fills that map from a SQL result set whose
 * column 0 is the item id and column 1 is an XML value. Rows sharing an id are appended in row
 * order to one PortfolioItemXmlFragments, and rows whose XML is null are skipped. The filled map
 * is what PortfolioXmlBuilder looks fragments up in.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.DAO
{
    public class PortfolioXmlFragments : Dictionary<Guid, PortfolioItemXmlFragments>
    {
    }

    public class SqlPortfolioItemXmlFragmentsBuilder
    {
        public PortfolioXmlFragments BuildEmptyPortfolioItemXmlFragments()
            {
                return new PortfolioXmlFragments();
            }

        public void FillPortfolioItemXmlFragmentsFromSqlDataReader(System.Data.SqlClient.SqlDataReader resultSet, PortfolioXmlFragments fragmentsForPortfolioItems)
        {
            // Reads until the current result set is exhausted; it neither closes the reader nor
            // moves to a further result set.
            while (resultSet.Read())
            {
                // A null XML column skips the row, so an id gets an entry only if at least one of
                // its rows has XML.
                if (!resultSet.IsDBNull(1)) 
                {
                    Guid portfolioItemId = resultSet.GetGuid(0);
                    string xmlFragment = resultSet.GetSqlXml(1).Value;

                    if (!fragmentsForPortfolioItems.ContainsKey(portfolioItemId))
                    {
                        fragmentsForPortfolioItems[portfolioItemId] = new PortfolioItemXmlFragments();
                    }

                    fragmentsForPortfolioItems[portfolioItemId].AddFragment(xmlFragment);
                }
            }
        }
    }
}

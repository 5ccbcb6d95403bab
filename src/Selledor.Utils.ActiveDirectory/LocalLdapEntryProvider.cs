/*
 * Works against the local machine's domain: the constructor reads its base name once, and every
 * lookup except GetEntry appends that name to build its LDAP path.
 */
using System;
using System.DirectoryServices;
using System.Security.Principal;

namespace Selledor.Utils.ActiveDirectory
{
    public class LocalLdapEntryProvider : ILdapEntryProvider
    {
        private String localServerDN;

        public LocalLdapEntryProvider()
        {
            // The rootDSE entry's defaultNamingContext holds the domain's base distinguished name,
            // such as DC=a,DC=b.
            DirectoryEntry de = new DirectoryEntry("LDAP://rootDSE");
            localServerDN = (String)de.Properties["defaultNamingContext"].Value;
            de.Close();
        }

        public DirectoryEntry GetRootEntry()
        {
            return new DirectoryEntry("LDAP://" + localServerDN);
        }

        public DirectoryEntry GetEntry(string distinguishedName)
        {
            return new DirectoryEntry("LDAP://" + distinguishedName);
        }

        public DirectoryEntry GetSubEntry(string partialDn)
        {
            // No comma is added here, so partialDn must end with one, as in "CN=Users,".
            return new DirectoryEntry("LDAP://" + partialDn + localServerDN);
        }

        public DirectoryEntry SearchOne(string searchFilter)
        {
            return SearchOne("", searchFilter, SearchScope.Subtree);
        }

        public DirectoryEntry SearchOne(string subTree, string searchFilter)
        {
            return SearchOne(subTree, searchFilter, SearchScope.Subtree);
        }

        public DirectoryEntry SearchOne(string subTree, string searchFilter, SearchScope scope)
        {
            DirectoryEntry rootEntry = new DirectoryEntry("LDAP://" + (String.IsNullOrEmpty(subTree) ? "" : subTree + ",") + localServerDN);
            DirectorySearcher searcher = new DirectorySearcher(rootEntry, searchFilter);
            searcher.SearchScope = scope;
            // FindOne returns null when nothing matches, so the next line then throws; Group.fill
            // and User.fill rethrow that as ActiveDirectoryException.
            SearchResult foundResult = searcher.FindOne();
            return foundResult.GetDirectoryEntry();
        }  
    }
}

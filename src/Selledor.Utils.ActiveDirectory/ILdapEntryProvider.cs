/*
 * Supplies DirectoryEntry objects: the directory root, an entry by full or root-relative
 * distinguished name, or the first entry matching a search filter.
 */
using System;
using System.DirectoryServices;
using System.Security.Principal;

namespace Selledor.Utils.ActiveDirectory
{
    public interface ILdapEntryProvider
    {
        DirectoryEntry GetRootEntry();

        DirectoryEntry GetEntry(String distinguishedName);

        DirectoryEntry GetSubEntry(String partialDn);

        DirectoryEntry SearchOne(String searchFilter);

        DirectoryEntry SearchOne(String subTree, String searchFilter);

        DirectoryEntry SearchOne(String subTree, String searchFilter, SearchScope scope);
    }
}

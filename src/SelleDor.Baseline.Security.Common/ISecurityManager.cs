/*
 * Declares one test of whether a principal counts as a valid user.
 */
using System.Security.Principal;

namespace SelleDor.Baseline.Security.Common
{   
    public interface ISecurityManager
    {
        bool IsValidUser(IPrincipal principal);
    }
}

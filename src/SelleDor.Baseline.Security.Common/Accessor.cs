/*
 * Holds a User together with a list of Grant values, as plain read-write properties with no
 * checks; Grants stays null until set.
 */
using System.Collections.Generic;

namespace SelleDor.Baseline.Security.Common
{
    public class Accessor
    {
        private User user;  

        private IList<Grant> grants;

        public User User
        {
            get { return user; }
            set { user = value; }
        }

        public IList<Grant> Grants
        {
            get { return grants; }
            set { grants = value; }
        }     
    }

}

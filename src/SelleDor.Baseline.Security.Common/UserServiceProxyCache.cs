/*
 * Wraps another IUserService and keeps some of its answers in memory, sending every other call
 * straight to it. The server user is fetched once and then kept. The baseline user and
 * administrator lists are each stored with the time they were fetched and are refetched once older
 * than five minutes. Per-user data sits in a Cache keyed by SecurityIdentifier, which is seeded
 * from the baseline user list while it is empty and grows on each miss.
 */
using System.Collections.Generic;
using System.Security.Principal;
using Selledor.Utils;

namespace SelleDor.Baseline.Security.Common
{
    public class UserServiceProxyCache : IUserService
    {
        private IUserService proxiedUserService;
        /// <summary>
        /// This class only adds to this cache and never removes from it, so entries outlive the
        /// five-minute list refresh.
        /// </summary>
        private readonly Cache<SecurityIdentifier, User> usersCahce;
        private User serverUser;
        private IList<User> baselineUsers;
        readonly System.TimeSpan elementTimeToLive = new System.TimeSpan(0, 5, 0); // 5 minutes.
        private IList<User> baselineAdmins;
        /// <summary>
        /// Before the first fetch these timestamps hold DateTime.MinValue, but they are not read
        /// then, because the null test runs first and short-circuits.
        /// </summary>
        private System.DateTime baselineUsersListAge;
        private System.DateTime baselineAdminsListAge;

        public UserServiceProxyCache(IUserService proxiedService)
        {
            this.proxiedUserService = proxiedService;
            usersCahce = new Cache<SecurityIdentifier, User>();
        }        

        public User GetServerUser()
        {
            // The cast to object makes this a reference null test, bypassing any == overload on
            // User; a null answer from the wrapped service is simply asked for again on the next
            // call.
            if (null == (object)serverUser)
                serverUser = proxiedUserService.GetServerUser();
            return serverUser;
        }

        public User GetUserData(User user)
        {
            User foundUser;

            // Seeding runs only while the cache holds no entries, so once it is filled, later
            // refreshes of the baseline list do not update it.
            if (0 == usersCahce.Count)
            {
                foreach (User u in GetBaselineUsers())
                    usersCahce[u.Sid] = u;
            }

            // On a miss, the wrapped service is asked and its answer is stored under the requested
            // Sid, so a repeated request for the same user skips the wrapped service.
            if (!usersCahce.TryGetValue(user.Sid, out foundUser))
            {
                foundUser = proxiedUserService.GetUserData(user);
                usersCahce.Add(user.Sid, foundUser);
            }
            return foundUser;
        }

        /// <summary>
        /// Not cached: each call goes to the wrapped service, as do the active-user and
        /// under-current-user queries below.
        /// </summary>
        public User GetCurrentUser()
        {
            return proxiedUserService.GetCurrentUser();
        }

        public IList<User> GetActiveUsers()
        {
            return proxiedUserService.GetActiveUsers();
        }

        public IList<User> GetActiveUsers(bool includesBbs)
        {
            return proxiedUserService.GetActiveUsers(includesBbs);
        }

        public IList<User> GetActiveUsers(System.Guid projectId)
        {
            return proxiedUserService.GetActiveUsers(projectId);
        }

        public IList<User> GetActiveUsers(System.Guid? projectId, bool includeBbs)
        {
            return proxiedUserService.GetActiveUsers(projectId, includeBbs);
        }

        public IList<User> GetUsersUnderCurrentUser()
        {
            return proxiedUserService.GetUsersUnderCurrentUser();
        }

        public IList<User> GetUsersUnderCurrentUser(bool includeBbs)
        {
            return proxiedUserService.GetUsersUnderCurrentUser(includeBbs);
        }

        public IList<User> GetUsersUnderCurrentUser(System.Guid projectId)
        {
            return proxiedUserService.GetUsersUnderCurrentUser(projectId);
        }

        public IList<User> GetUsersUnderCurrentUser(System.Guid? projectId, bool includeBbs)
        {
            return proxiedUserService.GetUsersUnderCurrentUser(projectId, includeBbs);
        }

        /// <summary>
        /// Example of the expiry test: a list fetched at 10:00:00 is still returned at 10:05:00,
        /// since the age must be strictly greater than five minutes, and is refetched at 10:05:01.
        /// </summary>
        public IList<User> GetBaselineUsers()
        {
            // The cached copy is missing or too old.
            if (null == baselineUsers || System.DateTime.Now - baselineUsersListAge > elementTimeToLive)
            {
                // If is the case refresh the user list from the provider.
                baselineUsers = proxiedUserService.GetBaselineUsers();
                // The timestamp is taken after the fetch returns, so the five minutes count from
                // when the list arrived.
                baselineUsersListAge = System.DateTime.Now;
            }

            // return the current user list.
            return baselineUsers;
        }

        /// <summary>
        /// Same five-minute rule as GetBaselineUsers, but with its own timestamp, so the two lists
        /// expire independently.
        /// </summary>
        public IList<User> GetBaselineAdministrators()
        {
            if (null == baselineAdmins || System.DateTime.Now - baselineAdminsListAge > elementTimeToLive)
            {
                baselineAdmins = proxiedUserService.GetBaselineAdministrators();
                baselineAdminsListAge = System.DateTime.Now;
            }

            return baselineAdmins;
        }

        /// <summary>
        /// Answered by the wrapped service, not checked against the cached baseline list.
        /// </summary>
        public bool IsBaselineUser(User user)
        {
            return proxiedUserService.IsBaselineUser(user);
        }

        public bool IsBaselineAdministrator(User user)
        {
            return proxiedUserService.IsBaselineAdministrator(user);
        }
    }
}

/*
 * Declares lookups that return users as strings, either all active users or those under a given
 * user SID, optionally narrowed by project and by an includeBbs flag.
 */
using System;

namespace Selledor.Baseline.DAO
{
	public interface IUserDao
	{
		string[] GetActiveUsers();

		string[] GetActiveUsers(bool includeBbs);

		string[] GetActiveUsers(Guid projectId);

		string[] GetActiveUsers(Guid? projectId, bool includeBbs);

		string[] GetUsersUnderUser(string userSid);

		string[] GetUsersUnderUser(string userSid, bool includeBbs);

		string[] GetUsersUnderUser(string userSid, Guid projectId);

		string[] GetUsersUnderUser(string userSid, Guid? projectId, bool includeBbs);
	}
}

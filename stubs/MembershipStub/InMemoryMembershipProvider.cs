// Stand-in for the SQL Server user store that the account pages were written for
// (System.Web's SqlMembershipProvider), which can't run on these machines. It keeps the accounts
// in memory while the site runs; members that the account pages don't call are not supported.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Security;

namespace MembershipStub
{
    public class InMemoryMembershipProvider : MembershipProvider
    {
        private readonly Dictionary<string, MembershipUser> users = new Dictionary<string, MembershipUser>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private int minRequiredPasswordLength;
        private int minRequiredNonAlphanumericCharacters;
        private bool requiresQuestionAndAnswer;
        private bool requiresUniqueEmail;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            // A key missing from config makes Parse throw here, where SqlMembershipProvider falls
            // back to defaults.
            minRequiredPasswordLength = int.Parse(config["minRequiredPasswordLength"]);
            minRequiredNonAlphanumericCharacters = int.Parse(config["minRequiredNonalphanumericCharacters"]);
            requiresQuestionAndAnswer = bool.Parse(config["requiresQuestionAndAnswer"]);
            requiresUniqueEmail = bool.Parse(config["requiresUniqueEmail"]);
        }

        public override int MinRequiredPasswordLength { get { return minRequiredPasswordLength; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return minRequiredNonAlphanumericCharacters; } }
        public override bool RequiresQuestionAndAnswer { get { return requiresQuestionAndAnswer; } }
        public override bool RequiresUniqueEmail { get { return requiresUniqueEmail; } }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            lock (users)
            {
                // Only the length and a duplicate name are checked here. SqlMembershipProvider
                // also rejects too few non-alphanumeric characters, a missing question or answer
                // when those are required, and a duplicate email when unique emails are required.
                if (password.Length < minRequiredPasswordLength)
                {
                    status = MembershipCreateStatus.InvalidPassword;
                    return null;
                }
                if (users.ContainsKey(username))
                {
                    status = MembershipCreateStatus.DuplicateUserName;
                    return null;
                }
                DateTime now = DateTime.Now;
                MembershipUser user = new MembershipUser(Name, username, username, email, passwordQuestion, null, isApproved, false, now, now, now, now, DateTime.MinValue);
                users.Add(username, user);
                passwords.Add(username, password);
                status = MembershipCreateStatus.Success;
                return user;
            }
        }

        public override bool ValidateUser(string username, string password)
        {
            lock (users)
            {
                string stored;
                // This ignores whether the user is approved or locked out and counts no failed
                // attempts, unlike SqlMembershipProvider.
                return passwords.TryGetValue(username, out stored) && stored == password;
            }
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            lock (users)
            {
                // A new password that is too short gives false here, where SqlMembershipProvider
                // throws ArgumentException.
                if (!ValidateUser(username, oldPassword) || newPassword.Length < minRequiredPasswordLength)
                {
                    return false;
                }
                passwords[username] = newPassword;
                return true;
            }
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            lock (users)
            {
                MembershipUser user;
                return users.TryGetValue(username, out user) ? user : null;
            }
        }

        public override string ApplicationName { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override bool EnablePasswordReset { get { throw new NotSupportedException(); } }
        public override bool EnablePasswordRetrieval { get { throw new NotSupportedException(); } }
        public override int MaxInvalidPasswordAttempts { get { throw new NotSupportedException(); } }
        public override int PasswordAttemptWindow { get { throw new NotSupportedException(); } }
        public override MembershipPasswordFormat PasswordFormat { get { throw new NotSupportedException(); } }
        public override string PasswordStrengthRegularExpression { get { throw new NotSupportedException(); } }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
    }
}

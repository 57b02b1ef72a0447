/*
 * Tests Users against the in-process LmsServer of the shared fixture: account creation, listing,
 * catalog, details, activation, auto-login, logout, lookup by email or by login and password,
 * updates and refusals. Tests that change an account make a fresh one with LmsFixture.NewUser, and
 * the others read accounts the server loaded, such as 5619 (jsmith) and 5620 (mjones). The last
 * test rewrites LMSKey in the config file and must put it back, because the adapter's later calls
 * read the key from there.
 */
using System;
using System.Configuration;
using System.Linq;
using Xunit;

namespace LMSAdapter.Tests
{
    [Collection("LMS")]
    public class UsersTests
    {
        readonly Users users = new Users();

        [Fact]
        public void HandshakeIsAnswered()
        {
            // PerformHandshake returns the raw JSON text of the server's answer.
            Assert.Contains("\"success\":true", users.PerformHandshake());
        }

        [Fact]
        public void AddUserAndAddNewUserCreateAccountsThatAreListed()
        {
            // AddUser returns the raw reply text and AddNewUser returns the parsed envelope. Both
            // fixed logins must not already exist on the server, or the create is refused with
            // 409.
            string raw = users.AddUser(new LMSCreateUser { login = "rawlogin", name = "Raw", surname = "Reply", email = "raw@example.com", password = "pw" });
            Assert.Contains("\"login\":\"rawlogin\"", raw);

            // The non-ASCII name checks that text survives the round trip through create and list
            // unchanged.
            var created = users.AddNewUser(new LMSCreateUser { login = "parsedlogin", name = "Renée", surname = "Reply", email = "parsed@example.com", password = "pw" });
            Assert.True(created.success);
            Assert.Equal("parsed@example.com", created.email);
            Assert.Equal("parsedlogin", created.data.login);
            Assert.Contains(users.GetAllUser(), u => u.id == created.data.id.ToString() && u.email == "parsed@example.com" && u.name == "Renée");
        }

        [Fact]
        public void GetAllUserListsEveryAccount()
        {
            var all = users.GetAllUser();
            Assert.Contains(all, u => u.id == "5619" && u.login == "jsmith" && u.active == "1");
            // Inactive accounts are listed as well.
            Assert.Contains(all, u => u.id == "5621" && u.active == "0");
        }

        [Fact]
        public void CatalogShowsWhatTheUserHas()
        {
            var catalog = users.GetCatelogList(5620);
            // Course entries always have has_curriculum false, while 5620 is enrolled in course
            // 1013 and holds curriculum 7.
            Assert.True(catalog.Single(c => c.type == "course" && c.id == "1013").has_course);
            Assert.False(catalog.Single(c => c.type == "course" && c.id == "1012").has_curriculum);
            Assert.True(catalog.Single(c => c.type == "curriculum" && c.id == "7").has_curriculum);
            // 1014 is absent because the catalog keeps only entries whose show_catalog is "1".
            Assert.DoesNotContain(catalog, c => c.id == "1014");
        }

        [Fact]
        public void UserDetailsCarryTheCourses()
        {
            UserInfoResponse details = users.GetUserDetailsByUserId(5620);
            Assert.Equal(5620, details.user_id);
            Assert.Equal("mjones", details.data.login);
            Assert.Equal(2, details.data.courses.count);
            CourseInfo done = details.data.courses.list.Single(c => c.id == "1013");
            // is_completed is true exactly when the enrolment's status is "completed".
            Assert.True(done.is_completed);
            Assert.Equal("92", done.score);
        }

        [Fact]
        public void ActivateOrDeactivateSetsActive()
        {
            int id = LmsFixture.NewUser().data.id;
            Assert.True(users.ActivateORDeactivateUser(id, 0).success);
            Assert.Equal("0", users.GetUserDetailsByUserId(id).data.active);
            Assert.True(users.ActivateORDeactivateUser(id, 1).success);
            Assert.Equal("1", users.GetUserDetailsByUserId(id).data.active);
            // Only 0 and 1 are accepted, so 2 gives null.
            Assert.Null(users.ActivateORDeactivateUser(id, 2));
        }

        [Fact]
        public void AutoLoginUrlIsMadeAbsoluteAgainstTheConfiguredAddress()
        {
            foreach (string login in new[] { LmsFixture.NewUser().data.login, LmsFixture.NewUser("/sales").data.login })
            {
                AutoLoginURLResponse reply = users.GetAutoLoginURL(login);
                Assert.Equal(login, reply.login_name);
                // The server answers with a relative "autologin/<login>?token=..." path, and the
                // adapter must join it to LMSBaseURL.
                Assert.StartsWith(ConfigurationManager.AppSettings["LMSBaseURL"] + "autologin/" + login + "?token=", reply.data);
            }
        }

        [Fact]
        public void LogoutUserEndsTheSession()
        {
            string login = LmsFixture.NewUser().data.login;
            users.GetAutoLoginURL(login);
            Assert.True(users.LogoutUser(login).success);
            // Logout needs no earlier auto-login, since the server clears the token either way.
            Assert.True(users.LogoutUser(LmsFixture.NewUser("/sales").data.login).success);
        }

        [Fact]
        public void UserListByEmailHoldsEveryAccountWithThatEmail()
        {
            var found = users.GetUserListByEmailID("jones.family@example.com").data;
            // OrderBy makes the check independent of the server's list order for the two accounts
            // that share this email.
            Assert.Equal(new[] { "mjones", "pjones" }, found.Select(u => u.login).OrderBy(l => l));
            Assert.Equal("completed", found.Single(u => u.login == "mjones").courses.list.Single(c => c.id == "1013").status);
        }

        [Fact]
        public void AccountInfoFindsOnlyTheMatchingPair()
        {
            AccountInfo match = users.GetAccountInfo("jsmith", "Spring#2021");
            Assert.True(match.found);
            Assert.Equal(5619, match.userId);
            // The password comparison is case-sensitive. A wrong pair still gives success true,
            // with found false.
            AccountInfo wrong = users.GetAccountInfo("jsmith", "spring#2021");
            Assert.True(wrong.success);
            Assert.False(wrong.found);
        }

        [Fact]
        public void UpdateUserInfoSetsTheFieldsSent()
        {
            LMSResponse created = LmsFixture.NewUser();
            AutoLoginURLResponse reply = users.UpdateUserInfo(new UserDetails { id = created.data.id.ToString(), surname = "Renamed", email = "renamed@example.com", nmls_id = "555" });
            Assert.True(reply.success);
            Assert.Equal(created.data.id, reply.user_id);
            UserInfo info = users.GetUserDetailsByUserId(created.data.id).data;
            // name keeps "Test" from NewUser because only the fields that are sent change.
            Assert.Equal(("Test", "Renamed", "renamed@example.com", "555"), (info.name, info.surname, info.email, info.nmls_id));
        }

        [Fact]
        public void UpdateUserInfoWithANonNumericIdGivesNull()
        {
            Assert.Null(users.UpdateUserInfo(new UserDetails { id = "abc", surname = "X" }));
        }

        [Fact]
        public void RefusalsComeBackAsTheEnvelopeOrAsNull()
        {
            LMSResponse taken = users.AddNewUser(new LMSCreateUser { login = "jsmith", email = "other@example.com" });
            Assert.False(taken.success);
            Assert.Equal(409, taken.error.code);
            // The refused envelope still carries the email that was sent, just as user_id is kept
            // in the next case.
            Assert.Equal("other@example.com", taken.email);

            UserInfoResponse unknown = users.GetUserDetailsByUserId(999999);
            Assert.False(unknown.success);
            Assert.Equal(404, unknown.error.code);
            Assert.Equal(999999, unknown.user_id);

            // LogoutUser gives null when the server finds no such login.
            Assert.Null(users.LogoutUser("nobody"));
        }

        [Fact]
        public void AWrongKeyGivesNoUserList()
        {
            // Opens the test host's own config file. The test relies on the adapter reading LMSKey
            // from it on each call.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            string key = config.AppSettings.Settings["LMSKey"].Value;
            try
            {
                SetKey(config, "wrong-key");
                // The server keeps the key it was built with, so the wrong key is refused with 401
                // and GetAllUser gives null.
                Assert.Null(users.GetAllUser());
            }
            finally
            {
                // Restoring the key in finally keeps the other tests working even if the assertion
                // fails, and the NotNull check below confirms the restore.
                SetKey(config, key);
            }
            Assert.NotNull(users.GetAllUser());
        }

        static void SetKey(Configuration config, string key)
        {
            // Save writes the file, and RefreshSection makes the next AppSettings read load it
            // again rather than use the cached values.
            config.AppSettings.Settings["LMSKey"].Value = key;
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}

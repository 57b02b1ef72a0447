using System;
using System.Configuration;
using LmsStandIn;
using Xunit;

namespace LMSAdapter.Tests
{
    /// <summary>Runs the LMS stand-in in-process at the configured LMSBaseURL, once for all the tests.</summary>
    public class LmsFixture : IDisposable
    {
        readonly LmsServer server = new LmsServer(Constants.BASE_URL, ConfigurationManager.AppSettings["LMSKey"]);

        public LmsFixture() => server.Start();

        public void Dispose() => server.Stop();

        /// <summary>A new account of the test's own, for a test that changes one.</summary>
        public static LMSResponse NewUser(string loginEnd = "")
        {
            string login = "t" + Guid.NewGuid().ToString("N").Substring(0, 8) + loginEnd;
            return new Users().AddNewUser(new LMSCreateUser { login = login, name = "Test", surname = "User", email = login + "@example.com", password = "pw" });
        }
    }

    [CollectionDefinition("LMS")]
    public class LmsCollection : ICollectionFixture<LmsFixture> { }
}

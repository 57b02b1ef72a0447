/*
 * Tests Plugins.GetContentInfo, which treats a zero course id or lesson id as not given.
 */
using System.Linq;
using Xunit;

namespace LMSAdapter.Tests
{
    [Collection("LMS")]
    public class PluginsTests
    {
        static string[] Ids(ContentInfoResponse reply) => reply.result.data.Select(c => c.id).ToArray();

        [Fact]
        public void ContentInfoListsTheLessonsContent()
        {
            Assert.Equal(new[] { "9003", "9004" }, Ids(new Plugins().GetContentInfo(1012, 302)));
        }

        [Fact]
        public void ContentInfoLeavesOutAZeroId()
        {
            // Course 1012 with no lesson gives the items of both its lessons, 301 and 302, while
            // lesson 303 with no course is searched across all courses.
            Assert.Equal(new[] { "9001", "9002", "9003", "9004" }, Ids(new Plugins().GetContentInfo(1012, 0)));
            Assert.Equal(new[] { "9005", "9006" }, Ids(new Plugins().GetContentInfo(0, 303)));
            // With neither id given, the server refuses with 400, so null is expected.
            Assert.Null(new Plugins().GetContentInfo(0, 0));
        }
    }
}
